/*
 * Lays out up to three optional content fragments as side-by-side columns inside a Container.
 * Size, Color and UserClasses are merged into one class string and passed as the Container's
 * UserClasses, so the Container puts its own "container" class in front of it. Each column
 * fragment that is set gets its own div with class "column", and unset ones produce no element, so
 * the number of columns on the page follows how many fragments the caller supplies.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public class Block : ComponentBase
    {
        public enum BlockSize { Default, Large, ExtraLarge }
        public enum BlockColor { white, grey, blue }

        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public RenderFragment Column1Content { get; set; }

        [Parameter]
        public RenderFragment Column2Content { get; set; }

        [Parameter]
        public RenderFragment Column3Content { get; set; }

        [Parameter]
        public BlockSize Size { get; set; } = BlockSize.Default;

        [Parameter]
        public BlockColor Color { get; set; } = BlockColor.white;

        /// <summary>
        /// Enum names are written exactly as declared: Size Large, Color blue and UserClasses "x"
        /// give " twoColumns container-Large blue x". A null UserClasses leaves a trailing space.
        /// </summary>
        private string ContainerClassString => " twoColumns " + $"container-{Size} {Color} {UserClasses}";

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, nameof(Container.UserClasses), ContainerClassString);
             // The columns form the Container's ChildContent fragment, so they render inside the
             // Container's div and not directly in this component.
             __builder.AddAttribute(2, nameof(Container.ChildContent), (RenderFragment)((__builder2) =>
            {
                if (Column1Content != null)
                {
                    __builder2.OpenElement(3, "div");
                    __builder2.AddAttribute(4, "class", "column");
                    __builder2.AddContent(5, Column1Content);
                    __builder2.CloseElement();
                }
                if (Column2Content != null)
                {
                    __builder2.OpenElement(6, "div");
                    __builder2.AddAttribute(7, "class", "column");
                    __builder2.AddContent(8,Column2Content);
                    __builder2.CloseElement();
                }
                if (Column3Content != null)
                {
                    __builder2.OpenElement(9, "div");
                    __builder2.AddAttribute(10, "class", "column");
                    __builder2.AddContent(11,Column3Content);
                    __builder2.CloseElement();
                }
            }));
            __builder.CloseComponent();
        }
    }
}
