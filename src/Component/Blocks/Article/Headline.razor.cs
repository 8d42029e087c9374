/*
 * Renders an article headline as a div that holds an optional red Piller tag followed by the
 * headline text inside a FontType element. A non-empty PillerText adds the "piller" class to the
 * div and emits the Piller component. Otherwise only the FontType part appears. The headline text
 * is passed through as raw markup.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.Article
{
    public class Headline : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // With no PillerText the class becomes "article-title " with a trailing space, which
            // browsers ignore.
            __builder.AddAttribute(1, "class", "article-title " + (!string.IsNullOrEmpty(PillerText) ? "piller" : ""));
            if (!string.IsNullOrEmpty(PillerText))
            {
                __builder.OpenComponent<Piller>(2);
                __builder.AddAttribute(3, "PillColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PillColour.red));
                __builder.AddAttribute(4, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
                {
                    __builder2.AddContent(5, PillerText);
                }));
                __builder.CloseComponent();
            }
            __builder.OpenComponent<FontType>(6);
            __builder.AddAttribute(7, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(HeaderStyle));
            __builder.AddAttribute(8, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
            {
                // Casting to MarkupString inserts HeadlineText as HTML without encoding, so any
                // tags in it render as real elements.
                __builder2.AddContent(9, (MarkupString)HeadlineText);
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        [Parameter] public string? PillerText { get; set; }
        [Parameter] public string HeadlineText { get; set; }
        [Parameter] public FontStyle HeaderStyle { get; set; }
    }
}
