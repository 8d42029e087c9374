/*
 * Renders one div around the child content, with a width class taken from the Width enum followed
 * by any caller classes.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public class Column : ComponentBase
    {
        public enum ColumnWidths
        {
            col25 = 25,
            col35 = 35,
            col40 = 40,
            col45 = 45,
            col50 = 50,
            col60 = 60,
            col70 = 70,
            col80 = 80,
            col100 = 100
        }

        [Parameter]
        public ColumnWidths Width { get; set; } = ColumnWidths.col50;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        /// <summary>
        /// UserClasses defaults to empty, so with no extra classes the default result is "col-50 "
        /// with a trailing space.
        /// </summary>
        protected string CssClasses => $"{ColumnWidthClass} {UserClasses}";

        /// <summary>
        /// The cast writes the number, not the member name: the default col50 gives "col-50" and
        /// col35 gives "col-35".
        /// </summary>
        protected string ColumnWidthClass => $"col-{(int)Width}";

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CssClasses);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement();
        }
    }
}
