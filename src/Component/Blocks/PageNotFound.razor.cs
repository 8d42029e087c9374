/*
 * Code-behind for a Blazor not-found block that gets its title, rich-text ingress and content, and
 * a link from the parent.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks
{
    public partial class PageNotFound
    {
        /// <summary>
        /// These parameters have no defaults, so any the parent omits stay null.
        /// </summary>
        [Parameter]
        public string Title { get; set; }
        
        [Parameter]
        public List<RichTextItem> Ingress { get; set; }

        [Parameter]
        public List<RichTextItem> Content { get; set; }

        [Parameter]
        public LinkItem Link { get; set; }
    }
}
