/*
 * Renders one customer review as a card inside a white Container whose class list starts with
 * "rating-card". The card has a top row with the stars and the creation date, a middle block with
 * the title and text, and a bottom row with the reviewer's display name and an optional
 * verified-buyer tag. A reply block follows only when the review has a Comment. RatingPage changes
 * only the font styles: it picks larger type when true (RatingList passes true) and compact type
 * when left false (as in RatingLarge's carousel).
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using static Components.Prinoria.Models.Reviews.Reviews;

namespace Components.Prinoria.Component.Ratings
{
    public class RatingCard : ComponentBase
    {
        /// <summary>
        /// Must be non-null at render time, as must its User, because Score, CreatedAt, Title,
        /// Content and User.DisplayName are read without null checks; Comment is the only part that
        /// is checked before use.
        /// </summary>
        [Parameter]
        public Review Review { get; set; }

        /// <summary>
        /// Appended after "rating-card " with a space, so "wide" yields class "rating-card wide"; a
        /// null value leaves just "rating-card " because string concatenation treats null as empty.
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; }

        /// <summary>
        /// Each of the four FontType blocks below picks one of two styles from this flag; the
        /// verified tag and the reply keep fixed styles either way.
        /// </summary>
        [Parameter]
        public bool RatingPage { get; set; } = false;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The integers passed to the builder are fixed sequence numbers that Blazor uses to
            // match frames between renders. Keep them unique and increasing within this method.
            // The conditional blocks keep their own numbers so that diffing lines up whether or
            // not they render.
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, "ContainerBackgroundColorStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BackgroundColor>(BackgroundColor.white));
            __builder.AddAttribute(2, "UserClasses", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("rating-card " + UserClasses));
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(4, "div");
                __builder2.AddAttribute(5, "class", "rating-card-top");
                __builder2.OpenComponent<Stars>(6);
                // Stars takes a double, so the review's score is converted before being passed.
                __builder2.AddAttribute(7, "Score", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<double>((double)Review.Score));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(8, "\r\n        ");
                __builder2.OpenComponent<FontType>(9);
                __builder2.AddAttribute(10, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(RatingPage ? FontStyle.paragraphSmall : FontStyle.errorBlack));
                __builder2.AddAttribute(11, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    // The "/" in a custom date pattern is replaced by the current culture's date
                    // separator, so the printed separator depends on culture, while the
                    // year-month-day order is fixed.
                    __builder3.AddContent(12, Review.CreatedAt.ToString("yyyy/MM/dd"));
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(13, "\r\n    ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "rating-card-content");
                __builder2.OpenComponent<FontType>(16);
                __builder2.AddAttribute(17, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(RatingPage ? FontStyle.h2s : FontStyle.paragraph700));
                __builder2.AddAttribute(18, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(19, Review.Title);
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\r\n        ");
                __builder2.OpenComponent<FontType>(21);
                __builder2.AddAttribute(22, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(RatingPage ? FontStyle.paragraph : FontStyle.paragraphSmall));
                __builder2.AddAttribute(23, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(24, Review.Content);
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(25, "\r\n    ");
                __builder2.OpenElement(26, "div");
                __builder2.AddAttribute(27, "class", "rating-card-bottom");
                __builder2.OpenComponent<FontType>(28);
                __builder2.AddAttribute(29, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(RatingPage ? FontStyle.paragraph500 : FontStyle.paragraphSmall400));
                __builder2.AddAttribute(30, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(31, Review.User.DisplayName);
                }));
                __builder2.CloseComponent();
                // This tag is nested inside the bottom row, next to the display name, because that
                // row's div closes only after this block.
                if (Review.VerifiedBuyer)
                {
                    __builder2.OpenElement(32, "div");
                    __builder2.AddAttribute(33, "class", "verified");
                    __builder2.OpenComponent<FontType>(34);
                    __builder2.AddAttribute(35, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.mini));
                    __builder2.AddAttribute(36, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        // Fixed Swedish label text, with the second word wrapped in its own span
                        // so CSS can style it separately.
                        __builder3.AddMarkupContent(37, "\r\n                    Verifierad ");
                        __builder3.AddMarkupContent(38, "<span class=\"verified-phone\">kund</span>");
                    }));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                // A null Comment means there is no reply, so the whole rating-reply block is left
                // out rather than rendered empty.
                if (Review.Comment != null)
                {
                    __builder2.OpenElement(39, "div");
                    __builder2.AddAttribute(40, "class", "rating-reply");
                    __builder2.OpenComponent<FontType>(41);
                    __builder2.AddAttribute(42, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.paragraph700));
                    __builder2.AddAttribute(43, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.AddMarkupContent(44, "<span class=\"rating-reply-icon\"></span> Svar från Prinoria");
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(45, "\r\n            ");
                    __builder2.OpenComponent<FontType>(46);
                    __builder2.AddAttribute(47, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.paragraphSmall));
                    __builder2.AddAttribute(48, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        // Only the reply's Content is shown; the heading above is fixed text with
                        // an icon span.
                        __builder3.AddContent(49, Review.Comment.Content);
                    }));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
            }));
            __builder.CloseComponent();
        }
    }
}
