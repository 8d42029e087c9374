/*
 * Renders an icon-container div holding either an img, when ImgUrl is non-empty, or a span styled
 * by IconStyle; ImgUrl wins when both are set, and with neither the container is empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class Icon : ComponentBase
    {

        [Parameter]
        public string IconStyle { get; set; } = string.Empty;
        [Parameter]
        public string ImgUrl { get; set; } = "";
        [Parameter]
        public string ImgAltTag { get; set; } = "";
        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "icon-container");
            if (!string.IsNullOrEmpty(ImgUrl))
            {
                builder.OpenElement(2, "img");
                builder.AddAttribute(3, "src", ImgUrl);
                builder.AddAttribute(4, "alt", ImgAltTag);
                // UserClasses reaches only the img; the container and the span never receive it.
                builder.AddAttribute(5, "class", UserClasses);
                builder.CloseElement();
            }
            else if (IconStyle != "")
            {
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "class", "icon " + IconStyle);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
