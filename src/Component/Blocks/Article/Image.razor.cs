/*
 * Renders a content image inside a container div, with an optional small-paragraph caption below
 * it. The src and alt come from the ImageObject parameter, which defaults to an empty instance. A
 * non-empty ImageText both adds the "with-text" class to the img and emits the caption.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.Article
{
    public class Image : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "container-content-image");
            __builder.OpenElement(2, "img");
            __builder.AddAttribute(3, "class", "content-image " + (!string.IsNullOrEmpty(ImageText) ? "with-text" : ""));
            // ImageObject must not be null here, because the default instance only applies when
            // the parameter is omitted, not when null is passed explicitly.
            __builder.AddAttribute(4, "src", ImageObject.ImageUrl);
            __builder.AddAttribute(5, "alt", ImageObject.ImageAltTag);
            __builder.AddAttribute(6, "aria-label", "Content-Image");
            __builder.CloseElement();
            if (!string.IsNullOrEmpty(ImageText))
            {
                __builder.OpenComponent<FontType>(7);
                __builder.AddAttribute(8, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(FontStyle.paragraphSmall));
                __builder.AddAttribute(9, "ChildContent", new RenderFragment((RenderTreeBuilder __builder2) =>
                {
                    // The caption is added as plain content, so it is HTML-encoded rather than
                    // rendered as markup.
                    __builder2.AddContent(10, ImageText);
                }));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }

        [Parameter] public ImageObject ImageObject { get; set; } = new ImageObject();
        [Parameter] public string ImageText { get; set; } = "";
    }
}
