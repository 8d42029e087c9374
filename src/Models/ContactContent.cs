/*
 * Holds a contact block's title and its rich-text ingress items.
 */
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Models
{
    public class ContactContent
    {
        public string Title { get; set; }
        public List<RichTextItem> Ingress { get; set; }
    }
}
