/*
 * Renders a single anchor whose href and class come from Linkhref and UserClasses and whose
 * content is the text render fragment; without text the anchor is empty.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class Link : ComponentBase
    {


        [Parameter]
        public RenderFragment text { get; set; }

        [Parameter]
        public string Linkhref { get; set; } = "";
        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", Linkhref);
            builder.AddAttribute(2, "class", UserClasses);
            builder.AddContent(3, text);
            builder.CloseElement();
        }

    }
}
