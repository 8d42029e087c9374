/*
 * Renders its child content inside a span styled as a circular button, with the caller's classes
 * appended after button-circle.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component
{
    public class ArrowNav : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string UserClasses { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "span");
            // When UserClasses is null the class becomes "button-circle " with a trailing space.
            __builder.AddAttribute(1, "class", "button-circle " + UserClasses);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement();
        }
    }
}
