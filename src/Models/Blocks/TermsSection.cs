using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    /// <summary>
    /// Holds a titled list of term links. LinkItemList may be null.
    /// </summary>
    public class TermsSection
    {
        public string Title { get; set; }
        public List<LinkItem> LinkItemList { get; set; }
    }
}
