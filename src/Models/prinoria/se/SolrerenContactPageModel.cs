/*
 * Contact page model with a title, upper and lower rich-text ingress, an icon and two buttons.
 */
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Models.prinoria.se
{
    public class SolrerenContactPageModel
    {
        public string Title { get; set; }
        public List<RichTextItem> UpperIngress { get; set; }
        public IconItem Icon { get; set; }
        public List<RichTextItem> LowerIngress { get; set; }
        public LinkItem UpperButton { get; set; }
        public LinkItem LowerButton { get; set; }

        /// <summary>
        /// Assigns each argument to its property as given, with no null checks.
        /// </summary>
        public SolrerenContactPageModel(string title, List<RichTextItem> upperIngress, IconItem icon, List<RichTextItem> lowerIngress, LinkItem upperButton, LinkItem lowerButton)
        {
            Title = title;
            UpperIngress = upperIngress;
            Icon = icon;
            LowerIngress = lowerIngress;
            UpperButton = upperButton;
            LowerButton = lowerButton;
        }

        /// <summary>
        /// Leaves every property null, and callers fill them through the setters.
        /// </summary>
        public SolrerenContactPageModel()
        {
        }
    }
}
