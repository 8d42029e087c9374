/*
 * Turns a list of rich-text items into FontType elements, picking a typographic style from each
 * item's HtmlTag. An h2 maps to h2m and an h3 to h2s, while p, ul and ol share the paragraph
 * style. Each item's ContentAsMarkup is rendered inside its element. Items with any other tag
 * produce nothing. Output follows list order, with no wrapping element around it.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.Article
{
    public class Text : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // RichTextItems has no default, so a missing parameter makes this foreach throw, while
            // an empty list renders nothing.
            foreach (var item in RichTextItems)
            {
                // Tag matching is exact and case-sensitive, so an item tagged "H2" or "h4" falls
                // through every case and is silently dropped.
                switch (item.HtmlTag)
                {
                    case "h2":
                        __builder.OpenComponent<FontType>(0);
                        __builder.AddAttribute(1, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(FontStyle.h2m));
                        __builder.AddAttribute(2, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
                        {
                            __builder2.AddContent(3, item.ContentAsMarkup);
                        }));
                        __builder.CloseComponent();
                        break;
                    // An h3 item is given FontStyle.h2s rather than a style of its own.
                    case "h3":
                        __builder.OpenComponent<FontType>(4);
                        __builder.AddAttribute(5, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(FontStyle.h2s));
                        __builder.AddAttribute(6, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
                        {
                            __builder2.AddContent(7, item.ContentAsMarkup);
                        }));
                        __builder.CloseComponent();
                        break;
                    // Paragraphs and both list kinds share one case and one set of sequence
                    // numbers, so they differ only in the content passed in.
                    case "p":
                    case "ul":
                    case "ol":
                        __builder.OpenComponent<FontType>(8);
                        __builder.AddAttribute(9, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(FontStyle.paragraph));
                        __builder.AddAttribute(10, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
                        {
                            __builder2.AddContent(11, item.ContentAsMarkup);
                        }));
                        __builder.CloseComponent();
                        break;
                }
            }
        }

        string ContainerClassString => " container-" + BlockSize.Default.ToString() + " " + BackgroundColor.transparent.ToString();

        [Parameter] public List<RichTextItem> RichTextItems { get; set; }
    }
}
