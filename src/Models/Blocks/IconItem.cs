/*
 * Extends ContentItem with a link target, which starts null, and an icon image URL and alt text.
 */
namespace Components.Prinoria.Models.Blocks
{
    public class IconItem : ContentItem
    {
        public string Target { get; set; }
        public string IconImageUrl { get; set; } = "";
        public string IconImageAltText { get; set; } = "";
    }
}
