/*
 * Shows a full-width grey panel about customer reviews. Its header holds a heading given as
 * markup, a fixed explanatory text, and an average-score block fed from Reviews.Bottomline; its
 * body holds a carousel of review cards and an optional link button. OnParametersSet rebuilds
 * DistinctReviews from Reviews each time parameters arrive, so the carousel always gets the
 * filtered, de-duplicated list for the current parameters. ReviewEqualityComparer decides which
 * reviews count as duplicates. Each carousel item is a RatingCard with RatingPage left at false.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections;
using static Components.Prinoria.Models.Reviews.Reviews;
using System.Linq;


namespace Components.Prinoria.Component.Ratings
{
    public class RatingLarge : ComponentBase
    {
        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private ILogger<RatingLarge> logger { get; set; }

        [Inject]
        private NavigationManager nav { get; set; }

        /// <summary>
        /// Rendered in the header through a MarkupString cast, so any HTML it contains is emitted
        /// as markup instead of being encoded as text.
        /// </summary>
        [Parameter]
        public string Rubrik { get; set; }
        /// <summary>
        /// Handed to the Panel as its splash image; it defaults to an empty ImageObject instead of
        /// null.
        /// </summary>
        [Parameter]
        public ImageObject Medalj { get; set; } = new ImageObject();
        /// <summary>
        /// The button at the end renders only when Title is non-null. The property itself is
        /// dereferenced, so a parent must not set it to null.
        /// </summary>
        [Parameter]
        public LinkItem LinkButton { get; set; } = new LinkItem();

        /// <summary>
        /// May be null; both OnParametersSet and the header read it with null-conditional access,
        /// and the header then shows no score or count.
        /// </summary>
        [Parameter]
        public ResponseContent Reviews { get; set; } = null;

        /// <summary>
        /// Holds the list the carousel receives. OnParametersSet replaces it on each parameter
        /// update and never leaves it null.
        /// </summary>
        private List<Review> DistinctReviews { get; set; }
        protected override void OnParametersSet()
        {
            // Keeps reviews whose Content is 25 to 150 characters long, inclusive, and then drops
            // those with the same Title and Content. A null Reviews or Reviews.Reviews gives an
            // empty list; a null Content throws here. Review order is kept, and the first of each
            // duplicate wins.
            DistinctReviews = (Reviews?.Reviews ?? Enumerable.Empty<Review>())
                     .Where(review => review.Content.Length >= 25 && review.Content.Length <= 150)
                    .ToList()
                    .Distinct(new ReviewEqualityComparer())
                    .ToList();
            // The base call comes after DistinctReviews is assigned, so the list is ready before
            // the render that follows.
            base.OnParametersSet();
        }

        /// <summary>
        /// Two reviews match when both Title and Content are equal under ordinal, case-sensitive
        /// string comparison. Distinct first groups candidates by GetHashCode and then confirms
        /// each match with Equals.
        /// </summary>
        public class ReviewEqualityComparer : IEqualityComparer<Review>
        {
            public bool Equals(Review x, Review y)
            {
                // The same instance, or two nulls, count as equal; exactly one null counts as
                // unequal.
                if (ReferenceEquals(x, y)) return true;
                if (x is null || y is null) return false;
                return x.Title == y.Title && x.Content == y.Content;
            }

            public int GetHashCode(Review review)
            {
                if (review is null) return 0;

                int titleHash = review.Title == null ? 0 : review.Title.GetHashCode();
                int contentHash = review.Content == null ? 0 : review.Content.GetHashCode();

                // Equal reviews have equal titles and contents and therefore equal hashes, which
                // Distinct relies on. A null field counts as 0, so Title "A" with a null Content
                // hashes to the hash of "A".
                return titleHash ^ contentHash;
            }
        }
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Panel>(0);
            __builder.AddAttribute(1, "SplashImageObj", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ImageObject>(this.Medalj));
            __builder.AddAttribute(2, "UserClasses", "rating-large block-margin");
            __builder.AddAttribute(3, "PanelBackgroundColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BackgroundColor>(BackgroundColor.grey));
            __builder.AddAttribute(4, "PanelSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Panel.PanelSizeStyle>(Panel.PanelSizeStyle.full));
            __builder.AddAttribute(5, "panelHeaderStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Panel.PanelHeaderStyle>(Panel.PanelHeaderStyle.Centered));
           __builder.AddAttribute(6, "PanelHeaderContent", (RenderFragment)((__builder2) =>
           {
               __builder2.OpenComponent<FontType>(7);
               __builder2.AddAttribute(8, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.h2l));
               __builder2.AddAttribute(9, "MarginBottom", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MarginBottomStyle>(MarginBottomStyle.M));
               __builder2.AddAttribute(10, "ChildContent", (RenderFragment)((__builder3) =>
               {
                   // The cast makes Blazor insert Rubrik as raw markup rather than as escaped
                   // text.
                   __builder3.AddContent(11, (MarkupString)this.Rubrik);
               }));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(12, "\r\n\r\n        ");
               __builder2.OpenComponent<Container>(13);
               __builder2.AddAttribute(14, "ChildContent", (RenderFragment)((__builder3) =>
               {
                   __builder3.OpenComponent<FontType>(15);
                   __builder3.AddAttribute(16, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.errorBlack));
                   __builder3.AddAttribute(17, "ChildContent", (RenderFragment)((__builder4) =>
                   {
                       // Fixed Swedish text explaining how reviews are handled; it does not depend
                       // on any parameter.
                       __builder4.AddMarkupContent(18, "\r\n                Vi är stolta över våra höga betyg på kundnöjdhet! Så här hanterar vi kundomdömen: Alla kunder som haft en skada får ranka oss och ge ett omdöme vilka märks med ”verifierad kund”. Omärkta omdömen har lämnats direkt på webben och behöver inte vara gjorda av kunder. Samtliga omdömen granskas innan publicering och stötande eller kränkande innehåll tas bort, men antalet stjärnor behålls.\r\n            ");
                   }));
                   __builder3.CloseComponent();
               }));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(19, "\r\n\r\n        ");
               __builder2.OpenElement(20, "div");
               __builder2.AddAttribute(21, "class", "rating-info");
               __builder2.OpenComponent<AverageScore>(22);
               // StarScore is set only when Bottomline is present, like the score text below.
               if (Reviews?.Bottomline != null)
               {
                   // When this attribute is left out, AverageScore keeps its own default for
                   // StarScore.
                   __builder2.AddAttribute(23, "StarScore", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<double>(Reviews.Bottomline.AverageScore));
               }
               __builder2.AddAttribute(24, "RatingScore", (RenderFragment)((__builder3) =>
               {
                   __builder3.OpenComponent<FontType>(25);
                   __builder3.AddAttribute(26, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.h2s));
                   __builder3.AddAttribute(27, "ChildContent", (RenderFragment)((__builder4) =>
                   {
                       // Formats with one decimal in the invariant culture, so 4.56 prints "4.6"
                       // and 4 prints "4.0" with a dot whatever the page culture. A null
                       // Bottomline gives a null string, which renders no text.
                       __builder4.AddContent(28, Reviews?.Bottomline?.AverageScore.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
                   }));
                   __builder3.CloseComponent();
               }));
               __builder2.AddAttribute(29, "RatingText", (RenderFragment)((__builder3) =>
               {
                   __builder3.OpenComponent<FontType>(30);
                   __builder3.AddAttribute(31, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(FontStyle.mini));
                   __builder3.AddAttribute(32, "ChildContent", (RenderFragment)((__builder4) =>
                   {
                       __builder4.AddMarkupContent(33, "<span>Baserat på </span>\r\n                        ");
                       // Shows nothing when Reviews or Bottomline is null, leaving only the
                       // surrounding fixed words.
                       __builder4.AddContent(34, Reviews?.Bottomline?.TotalReview);
                       __builder4.AddMarkupContent(35, "\r\n                        omdömen\r\n                    ");
                   }));
                   __builder3.CloseComponent();
               }));
               __builder2.CloseComponent();
               __builder2.CloseElement();
           }));
           __builder.AddAttribute(36, "ChildContent", (RenderFragment)((__builder2) =>
           {
               __builder2.OpenComponent<Carousel<Review>>(37);
               __builder2.AddAttribute(38, "InputVal", "nearest");
               // The carousel gets the filtered, de-duplicated list from OnParametersSet, not
               // Reviews.Reviews directly.
               __builder2.AddAttribute(39, "CarouselItems", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<Review>>(DistinctReviews));
               __builder2.AddAttribute(40, "ItemTemplate", (RenderFragment<Components.Prinoria.Models.Reviews.Reviews.Review>)((review) => (__builder3) =>
               {
                   __builder3.OpenComponent<RatingCard>(41);
                   // RatingPage is not set here, so each card keeps its default compact font
                   // styles.
                   __builder3.AddAttribute(42, "Review", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Review>(review));
                   __builder3.CloseComponent();
               }));
               __builder2.CloseComponent();
               // LinkButton is passed whole as the button's link, and its Title becomes the button
               // text.
               if (LinkButton.Title != null)
               {
                   __builder2.OpenComponent<Button>(43);
                   __builder2.AddAttribute(44, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonType>(Button.ButtonType.Secondary));
                   __builder2.AddAttribute(45, "ButtonHrefLink", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<LinkItem>(LinkButton));
                   __builder2.AddAttribute(46, "positionButton", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonPosition>(Button.ButtonPosition.center));
                   __builder2.AddAttribute(47, "ButtonText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(LinkButton.Title));
                   __builder2.CloseComponent();
               }
           }));
            __builder.CloseComponent();
        }
    }
}
