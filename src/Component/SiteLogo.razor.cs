/*
 * Renders the site logo as a link that opens in the top-level browsing context. The link wraps a
 * div holding the logo image and a legend span, and every value comes from parameters. CssClass is
 * appended to the fixed logo class.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class SiteLogo : ComponentBase
    {
        [Parameter] public string LogoImg { get; set; }
        [Parameter] public string LogoImgAltText { get; set; }
        [Parameter] public Uri NavigationUri { get; set; }
        [Parameter] public string Legend { get; set; }
        [Parameter] public string CssClass { get; set; }

        [Inject] NavigationManager _navigation { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", NavigationUri?.ToString());
            // _top makes the link replace the whole window, even when the component sits inside a
            // frame.
            builder.AddAttribute(2, "target", "_top");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "logo " + CssClass);

            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "src", LogoImg);
            builder.AddAttribute(7, "alt", LogoImgAltText);
            builder.CloseElement();

            builder.AddMarkupContent(8, "\r\n        ");

            builder.OpenElement(9, "span");
            builder.AddAttribute(10, "class", "logo--legend");
            builder.AddContent(11, Legend);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
