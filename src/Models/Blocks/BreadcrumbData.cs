/*
 * Breadcrumb data that starts as an empty trail and empty page name, shown unless ShowBreadcrumb
 * is set false.
 */
using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    public class BreadcrumbData
    {
        public List<LinkItem> Ancestors { get; set; } = new List<LinkItem>();
        public string CurrentPage { get; set; } = string.Empty;
        public bool ShowBreadcrumb { get; set; } = true;
    }
}
