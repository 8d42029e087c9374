/*
 * Lays out a rating summary: the title and score fragments come first, followed by a right-hand
 * block that holds a Stars component and the rating text. StarScore is passed on unchanged as the
 * Score parameter of Stars, so any scale or rounding is up to Stars.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Ratings
{
    public class AverageScore : ComponentBase
    {
        [Parameter]
        public double StarScore { get; set; } = 0;
        [Parameter]
        public RenderFragment RatingTitle { get; set; }
        [Parameter]
        public RenderFragment RatingText { get; set; }
        [Parameter]
        public RenderFragment RatingScore { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "average-score");
            // An unset fragment adds no content, so the wrapper and spacing still render around
            // it.
            builder.AddContent(2, RatingTitle);
            builder.AddMarkupContent(3, "\r\n\r\n    ");
            builder.AddContent(4, RatingScore);
            builder.AddMarkupContent(5, "\r\n\r\n    ");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "right-wrap");

            builder.OpenComponent<Stars>(8);
            builder.AddAttribute(9, "Score", StarScore);
            builder.CloseComponent();

            builder.AddMarkupContent(10, "\r\n\r\n        ");
            builder.AddContent(11, RatingText);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
