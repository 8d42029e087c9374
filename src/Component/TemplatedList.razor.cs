/*
 * Renders an optional header, then each item of List through ItemTemplate, either directly or
 * through the framework's Virtualize component, then FooterTemplate. Each position uses a fixed
 * sequence number, so the render diff stays stable across renders.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Usage: Using TemplatedList itemTemplate takes an item of type T and creates a set of compoenents based on the item.
    /// </summary>
    public class TemplatedList<TItem> : ComponentBase
    {
        [Parameter]
        public ICollection<TItem> List { get; set; }

        [Parameter]
        public RenderFragment HeaderTemplate { get; set; }

        [Parameter]
        public RenderFragment<TItem> ItemTemplate { get; set; }

        [Parameter]
        public RenderFragment FooterTemplate { get; set; }
        
        [Parameter] public bool Virtualize { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (HeaderTemplate != null)
                builder.AddContent(0, HeaderTemplate);

            if (Virtualize)
            {
                builder.OpenComponent<Microsoft.AspNetCore.Components.Web.Virtualization.Virtualize<TItem>>(1);

                // Virtualize receives the collection as Items and renders only the items in view;
                // ItemTemplate is wrapped to fit its ItemContent parameter.
                builder.AddAttribute(2, "Items", List);

                builder.AddAttribute(3, "ItemContent", new RenderFragment<TItem>(context => __builder => 
                    __builder.AddContent(4, ItemTemplate(context))));
                
                builder.CloseComponent();
            }
            else
            {
                // List must not be null here; every item is rendered at once, all sharing sequence
                // number 5.
                foreach (TItem item in List)
                    builder.AddContent(5, ItemTemplate(item));
            }

            // Adding a null footer fragment adds nothing, so no check is needed here.
            builder.AddContent(6, FooterTemplate);
        }
    }
}
