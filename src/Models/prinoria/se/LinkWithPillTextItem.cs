/*
 * A LinkItem extended with an extra PillText string.
 */
namespace Components.Prinoria.Models.prinoria.se
{
    public class LinkWithPillTextItem: LinkItem
    {
        public string PillText { get; set; }
    }
}
