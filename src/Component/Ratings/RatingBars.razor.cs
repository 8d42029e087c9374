/*
 * Draws a five-row star breakdown inside a Container, from 5 stars down to 1. Each row shows the
 * star count, a unit label, a bar whose width is that count's share of all reviews, and the raw
 * count in parentheses. All of these come from BottomLine's StarDistribution, looked up by the
 * star string.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Ratings
{
    public class RatingBars : ComponentBase
    {
        [Parameter]
        public Components.Prinoria.Models.Reviews.Reviews.Bottomline BottomLine { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            builder.AddAttribute(1, "UserClasses", "rating-bar");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Each call gets its own outer sequence number, and RenderBar wraps its frames in
                // a region, so the inner numbers 0 to 18 can repeat across the five rows without
                // confusing the diff.
                RenderBar(content, 3, "5", "stjärnor");
                content.AddMarkupContent(4, "\r\n    ");
                RenderBar(content, 5, "4", "stjärnor");
                content.AddMarkupContent(6, "\r\n    ");
                RenderBar(content, 7, "3", "stjärnor");
                content.AddMarkupContent(8, "\r\n    ");
                RenderBar(content, 9, "2", "stjärnor");
                content.AddMarkupContent(10, "\r\n    ");
                // Only the one-star row passes a different unit string.
                RenderBar(content, 11, "1", "stjärna");
            }));
            builder.CloseComponent();
        }

        private void RenderBar(RenderTreeBuilder builder, int sequence, string stars, string unit)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"rating-bar-{stars}");

            builder.OpenComponent<FontType>(2);
            builder.AddAttribute(3, "Style", FontStyle.paragraphSmall400);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(label => label.AddContent(0, stars)));
            builder.CloseComponent();

            builder.AddMarkupContent(5, "\r\n        ");

            builder.OpenComponent<FontType>(6);
            builder.AddAttribute(7, "Style", FontStyle.mini);
            // The unit is added as markup rather than text, so it is not HTML-escaped.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(label => label.AddMarkupContent(0, unit)));
            builder.CloseComponent();

            builder.AddMarkupContent(9, "\r\n        ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", $"percent-bar {stars}");
            builder.OpenElement(12, "span");
            // The "0" format rounds the row's share to a whole percent: 12 of 48 reviews gives
            // 25%, and 1 of 3 gives 33.33, shown as 33%.
            builder.AddAttribute(13, "style",
                $"width: {CalculatePercentage(BottomLine.StarDistribution[stars], BottomLine.TotalReview):0}%;");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(14, "\r\n        ");

            builder.OpenComponent<FontType>(15);
            builder.AddAttribute(16, "UserClasses", "total");
            builder.AddAttribute(17, "Style", FontStyle.paragraphSmall400);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(total =>
            {
                total.AddContent(0, "(");
                total.AddContent(1, BottomLine?.StarDistribution[stars].ToString());
                total.AddContent(2, ")");
            }));
            builder.CloseComponent();

            builder.CloseElement();

            builder.CloseRegion();
        }

        private double CalculatePercentage(int starCount, int total)
        {
            // With no reviews every bar is 0% wide, instead of the infinity or NaN that a double
            // division by zero would give.
            if (total == 0)
                return 0;

            return ((double)starCount / total) * 100;
        }
    }
}
