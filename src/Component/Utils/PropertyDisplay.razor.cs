/*
 * Shows a read-only label and value pair. The value is written as its string form, so null gives
 * an empty span.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Utils
{
    public class PropertyDisplay : ComponentBase
    {
        [Parameter]
        public string DisplayName { get; set; }
        [Parameter]
        public object Value { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenElement(1, "label");
            builder.AddContent(2, DisplayName);
            builder.CloseElement();

            builder.AddMarkupContent(3, "\r\n    ");

            builder.OpenElement(4, "span");
            // Object content is added as escaped text, not parsed as markup.
            builder.AddContent(5, Value);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
