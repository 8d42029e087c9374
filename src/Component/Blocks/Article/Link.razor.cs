/*
 * Renders an article link as a Button styled LinkPrimary with no positioning. The whole LinkItem
 * goes to the button as ButtonHrefLink, and the item's Title is the visible text.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using static Components.Prinoria.Component.Button;

namespace Components.Prinoria.Component.Blocks.Article
{
    public class Link : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Button>(0);
            // The generic TypeCheck calls only fix the argument types for the Button parameters,
            // and the values pass through unchanged.
            __builder.AddAttribute(1, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonType> (ButtonType.LinkPrimary));
            __builder.AddAttribute(2, "ButtonHrefLink", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.LinkItem>(this.LinkItem));
            __builder.AddAttribute(3, "positionButton", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonPosition> (ButtonPosition.none));
            __builder.AddAttribute(4, "ChildContent", new RenderFragment((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
            {
                // LinkItem has no default, so it must be supplied, and a null item makes this
                // Title lookup throw when the child content renders.
                __builder2.AddContent(5, this.LinkItem.Title);
            }));
            __builder.CloseComponent();
        }

        [Parameter] public LinkItem LinkItem { get; set; }
        [Inject] private IJSRuntime _jsRuntime { get; set; }
    }
}
