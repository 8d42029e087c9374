/*
 * Renders a Blazor panel as nested divs: an outer div whose inline background color comes from
 * BackgroundColor, a heading div holding an h1 whose inline font size comes from GetHeadingStyle,
 * and a body div holding the caller's ChildContent.
 */
namespace Components.Prinoria.Component
{
    using Microsoft.AspNetCore.Components;

    public class MiniPanel : ComponentBase
    {
        [Parameter]
        public HeadingStyles HeadingStyle { get; set; } = HeadingStyles.H1;
        [Parameter]
        public string HeadingText { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public Color BackgroundColor { get; set; } = Color.White;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Sequence numbers are fixed constants so Blazor's diffing can match each node across
            // renders.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "panel");
            // The enum name is written as it stands, e.g. Color.DarkGray gives "background-color:
            // DarkGray".
            __builder.AddAttribute(2, "style", "background-color: " + BackgroundColor.ToString());

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "panel-heading");
            __builder.AddAttribute(5, "style", GetHeadingStyle());
            // The tag stays h1 for every HeadingStyle; only the inline font size changes.
            __builder.OpenElement(6, "h1");
            __builder.AddContent(7, HeadingText);
            __builder.CloseElement(); // h1
            __builder.CloseElement(); // div
            __builder.AddMarkupContent(8, "\r\n    ");

            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "panel-body");
            __builder.AddContent(11, ChildContent);
            __builder.CloseElement(); // div

            __builder.CloseElement(); // div
        }

        private string GetHeadingStyle()
        {
            // Maps H1 through H6 to sizes from 2.5rem down to 1rem; any other value, such as a
            // cast integer outside the enum, gives an empty style.
            return HeadingStyle switch
            {
                HeadingStyles.H1 => "font-size: 2.5rem;",
                HeadingStyles.H2 => "font-size: 2rem;",
                HeadingStyles.H3 => "font-size: 1.75rem;",
                HeadingStyles.H4 => "font-size: 1.5rem;",
                HeadingStyles.H5 => "font-size: 1.25rem;",
                HeadingStyles.H6 => "font-size: 1rem;",
                _ => string.Empty,
            };
        }

        public enum Color
        {
            White,
            Black,
            Red,
            Green,
            Blue,
            Yellow,
            Magenta,
            Cyan,
            Gray,
            DarkGray,
            LightGray,
        }

        public enum HeadingStyles
        {
            H1,
            H2,
            H3,
            H4,
            H5,
            H6
        }
    }
}
