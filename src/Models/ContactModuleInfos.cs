/*
 * Two contact block shapes share an icon and a ContactContent. ContactBlockItem adds a rich-text
 * footnote and a button link, and ContactEmailBlock carries form markup as an HTML string.
 */
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Models
{
    public class ContactBlockItem
    {
        public IconItem Icon { get; set; }
        public ContactContent Content { get; set; }
        public List<RichTextItem> Footnote { get; set; }
        public LinkItem ButtonLink { get; set; }
    }

    public class ContactEmailBlock
    {
        public IconItem Icon { get; set; }
        public ContactContent Content { get; set; }
        public string FormHtml { get; set; }
    }
}
