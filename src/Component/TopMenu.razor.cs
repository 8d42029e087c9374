/*
 * Lays out a page header: an outer div with the header classes plus any UserClasses holds a
 * header-items div. That div places the Left, Middle and Right fragments in that order. No logic
 * runs beyond building this fixed markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class TopMenu : ComponentBase
    {
        [Inject]
        NavigationManager _navigation { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = "";

        [Parameter]
        public RenderFragment Left { get; set; }

        [Parameter]
        public RenderFragment Middle { get; set; }

        [Parameter]
        public RenderFragment Right { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // UserClasses defaults to empty, so with no extra classes the class string simply ends
            // with a trailing space.
            __builder.AddAttribute(1, "class", "header header-bg--primary " + UserClasses);
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "header-items");
            __builder.AddContent(4, Left);
            __builder.AddMarkupContent(5, "\r\n        ");
            __builder.AddContent(6, Middle);
            __builder.AddMarkupContent(7, "\r\n        ");
            __builder.AddContent(8, Right);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
