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

        protected override void BuildRenderTree(RenderTreeBuilder seq)
        {
            if (HeaderTemplate != null)
                seq.AddContent(0, HeaderTemplate);

            if (Virtualize)
            {
                // The built-in Virtualize component renders only the rows currently in view, which
                // is why List must be an ICollection.
                seq.OpenComponent<Microsoft.AspNetCore.Components.Web.Virtualization.Virtualize<TItem>>(1);

                seq.AddAttribute(2, "Items", List);

                // Wraps ItemTemplate so Virtualize can call it per row; sequence 4 belongs to this
                // inner builder, not the outer one.
                seq.AddAttribute(3, "ItemContent", new RenderFragment<TItem>(context => __builder => 
                    __builder.AddContent(4, ItemTemplate(context))));
                
                seq.CloseComponent();
            }
            else
            {
                // Throws if List is null; an empty List renders only header and footer.
                foreach (TItem item in List)
                    seq.AddContent(5, ItemTemplate(item));
            }

            // Unlike the header, no null check: a null FooterTemplate adds nothing.
            seq.AddContent(6, FooterTemplate);
        }
    }
}
