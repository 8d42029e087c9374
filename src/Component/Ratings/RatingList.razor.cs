/*
 * Renders one page of reviews as wide RatingCards inside a Panel, followed by a numbered
 * Pagination control. OnParametersSet turns FilteredReviews and its Pagination data into the
 * PaginatedList that the control receives. Nothing at all is rendered when there are no reviews.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Reviews;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using System.Linq;
using static Components.Prinoria.Component.Ratings.RatingList;
using static Components.Prinoria.Models.Reviews.Reviews;
using Microsoft.Extensions.Primitives;


namespace Components.Prinoria.Component.Ratings
{
    public class RatingList : ComponentBase
    {
        /// <summary>
        /// Defaults to an empty ResponseContent. It is dereferenced without a null check in
        /// OnParametersSet, so a parent must not pass null.
        /// </summary>
        [Parameter]
        public ResponseContent FilteredReviews { get; set; } = new ResponseContent();

        [Inject]
        private NavigationManager navigationManager { get; set; }
        
        private PaginatedList<Review> CurrentPaginatedList { get; set; }

        [Parameter]
        public string BaseUrl { get; set; }

        protected override void OnParametersSet()
        {
            // If either the reviews or the pagination data is missing, CurrentPaginatedList is not
            // replaced and keeps its value from an earlier update, or stays null on the first one.
            if (FilteredReviews.Reviews != null && FilteredReviews.Pagination != null)
            {
                // Combines the reviews on this page with Total, Page and PerPage from the
                // response, so Pagination can work out page links without the full set of reviews.
                CurrentPaginatedList = new PaginatedList<Review>(
                    FilteredReviews.Reviews.ToList(),
                    FilteredReviews.Pagination.Total,
                    FilteredReviews.Pagination.Page,
                    FilteredReviews.Pagination.PerPage
                );
            }
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // A null or empty review list renders nothing, including no Pagination control.
            if (this.FilteredReviews.Reviews != null && this.FilteredReviews.Reviews.Any())
            {
                __builder.OpenComponent<Panel>(0);
                __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    foreach (Review review in this.FilteredReviews.Reviews)
                    {
                        __builder2.OpenComponent<RatingCard>(2);
                        // RatingPage true selects the larger font styles, and "wide" makes the
                        // card's classes "rating-card wide".
                        __builder2.AddAttribute(3, "RatingPage", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder2.AddAttribute(4, "UserClasses", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("wide"));
                        __builder2.AddAttribute(5, "Review", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Review>(review));
                        __builder2.CloseComponent();
                    }
                    __builder2.OpenComponent<Pagination<Review>>(6);
                    __builder2.AddAttribute(7, "BaseUrl", BaseUrl);
                    __builder2.AddAttribute(8, "NumbersList", true);
                    // May be null when the response lacked pagination data, since OnParametersSet
                    // assigns it only when both parts are present.
                    __builder2.AddAttribute(9, "PaginatedList", CurrentPaginatedList);
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
        }
    }
}
