/*
 * A headed group of category links, each pairing an icon URL and alt text with a LinkItem; both
 * lists start null.
 */
using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    public class CategoryBlockSection
    {
        public string Header { get; set; }
        public List<CategoryBlockLink> Links { get; set; }
    }

    public class CategoryBlockLink
    {
        public string IconUrl { get; set; }
        public string IconAltText { get; set; }
        public LinkItem LinkItem { get; set; }
    }
}
