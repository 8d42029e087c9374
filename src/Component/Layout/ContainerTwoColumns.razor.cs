/*
 * Builds a two-column section inside a Container, with an optional heading row above a left and a
 * right column. The heading div appears only when a heading fragment is given. Both column divs
 * are always emitted and stay empty when their fragment is null. The background, the mobile flag
 * and the caller's classes are merged into the Container's UserClasses, and the size goes to the
 * Container's size parameter.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public class ContainerTwoColumns : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; }
        [Parameter]
        public RenderFragment ContainerHeading { get; set; }
        [Parameter]
        public RenderFragment Column1Content { get; set; }
        [Parameter]
        public RenderFragment Column2Content { get; set; }
        [Parameter]
        public bool TwoColumnMobile { get; set; } = false;
        [Parameter]
        public BackgroundColor ContainerBackgroundColorStyle { get; set; } = BackgroundColor.transparent;

        [Parameter]
        public ContainerSize ContainerSizeStyle { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Container>(0);
            // TwoColumnMobile only adds the "twoColumnMobile" class. When it is false a trailing
            // space is left.
            __builder.AddAttribute(1, "UserClasses", (ClassString + " " + (TwoColumnMobile ? "twoColumnMobile" : "")));
            __builder.AddAttribute(2, nameof(Container.ContainerSizeStyle), ContainerSizeStyle);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                if (ContainerHeading != null)
                {
                    __builder2.OpenElement(4, "div");
                    __builder2.AddAttribute(5, "class", "container-heading");
                    __builder2.AddContent(6, ContainerHeading);
                    __builder2.CloseElement();
                }
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "column column-left");
                if (Column1Content != null)
                {
                    __builder2.AddContent(9, Column1Content);
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(10, "\r\n\r\n        ");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "column column-right");
                if (Column2Content != null)
                {
                    __builder2.AddContent(13, Column2Content);
                }
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }

        private string ContainerClassString => " twoColumns " + UserClasses;

        /// <summary>
        /// The background name is always written twice, plain and with a "bg-" prefix, even for
        /// none. The default transparent with UserClasses "x" gives " twoColumns x transparent
        /// bg-transparent".
        /// </summary>
        private string ClassString => ContainerClassString + " " + ContainerBackgroundColorStyle.ToString() + " bg-" + ContainerBackgroundColorStyle.ToString();
    }
}
