/*
 * Builds a three-column section inside a Container, with a heading row above the columns. The
 * heading div and the left, middle and right column divs are always emitted, even when their
 * fragments are null. The column structure therefore stays fixed, and an empty column renders as
 * an empty div. The background choice becomes a plain class name added to the caller's classes and
 * passed as the Container's UserClasses, while the size goes to the Container's own size
 * parameter.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public class ContainerThreeColumns : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; }
        [Parameter]
        public RenderFragment ContainerHeading { get; set; }
        [Parameter]
        public RenderFragment ColumnLeftContent { get; set; }
        [Parameter]
        public RenderFragment ColumnMiddleContent { get; set; }
        [Parameter]
        public RenderFragment ColumnRightContent { get; set; }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value. Only BackgroundColor.none is
        /// filtered out of the class string.
        /// </summary>
        [Parameter]
        public BackgroundColor ContainerBackgroundColorStyle { get; set; }

        [Parameter]
        public ContainerSize ContainerSizeStyle { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Container>(0);
            // The background reaches the Container only through this class string and not through
            // its ContainerBackgroundColorStyle parameter, so the Container adds no "bg-" class
            // here.
            __builder.AddAttribute(1, "UserClasses", (ClassString));
            __builder.AddAttribute(2, nameof(Container.ContainerSizeStyle), ContainerSizeStyle);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(4, "div");
                __builder2.AddAttribute(5, "class", "container-heading");
                __builder2.AddContent(6, ContainerHeading);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(7, "\r\n        ");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "column column-left");
                if (ColumnLeftContent != null)
                {
                    __builder2.AddContent(10, ColumnLeftContent);
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(11, "\r\n        ");
                __builder2.OpenElement(12, "div");
                __builder2.AddAttribute(13, "class", "column column-middle");
                if (ColumnMiddleContent != null)
                {
                    __builder2.AddContent(14, ColumnMiddleContent);
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(15, "\r\n        ");
                __builder2.OpenElement(16, "div");
                __builder2.AddAttribute(17, "class", "column column-right");
                if (ColumnRightContent != null)
                {
                    __builder2.AddContent(18, ColumnRightContent);
                }
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }

        private string ContainerClassString => " ThreeColumns " + UserClasses;

        /// <summary>
        /// No "bg-" prefix is added. UserClasses "x" with background transparent gives "
        /// ThreeColumns x transparent", and with none gives " ThreeColumns x ".
        /// </summary>
        private string ClassString => ContainerClassString + " " + (ContainerBackgroundColorStyle != BackgroundColor.none ? ContainerBackgroundColorStyle.ToString() : "");
    }
}
