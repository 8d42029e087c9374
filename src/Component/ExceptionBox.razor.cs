/*
 * Renders a div with class exception-box that holds a heading line and a body line, each wrapped
 * in a FontType component with a small paragraph style. Both strings are parameters with default
 * text, which is used whenever the parent passes no value.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class ExceptionBox : ComponentBase
    {
        [Parameter]
        public string ExceptionHeader { get; set; } = "Undantag för Reklambyråverksamhet";
        [Parameter]
        public string ExceptionText { get; set; } =
            "Handel med djur, alkoholhaltiga drycker, tobak, kläder av skinn eller päls, äkta mattor, flygfarkoster, båtar och motorfordon, datorer.";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "exception-box");

            builder.OpenComponent<FontType>(2);
            builder.AddAttribute(3, "Style", FontStyle.paragraphSmall400);
            // The header and the text are added as plain content, so the renderer escapes them
            // instead of treating them as HTML.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(headerBuilder =>
                headerBuilder.AddContent(5, ExceptionHeader)));
            builder.CloseComponent();

            // Whitespace markup separates the two FontType outputs in the rendered HTML.
            builder.AddMarkupContent(6, "\r\n    ");

            builder.OpenComponent<FontType>(7);
            builder.AddAttribute(8, "Style", FontStyle.paragraphSmall);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(10, ExceptionText)));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
