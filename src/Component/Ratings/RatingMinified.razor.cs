/*
 * Compact rating display that links to the rating section of the current page. On init it joins
 * the current path to the fragment of AverageScoreButtonLink.
 */
using System;
using System.Threading.Tasks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Ratings
{
    public partial class RatingMinified : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public Models.Reviews.Reviews.ResponseContent Reviews { get; set; } = null;

        [Parameter]
        public LinkItem AverageScoreButtonLink { get; set; } = new LinkItem{
            Href = "#rating",
        };

        private string AnchorLinkHref { get; set; } = "";

        protected override Task OnInitializedAsync()
        {
            // For a page at /hem?a=1 with the default "#rating", AbsolutePath gives /hem and the
            // href becomes /hem#rating. The query string is dropped.
            Uri absoluteUri = new Uri(NavigationManager.Uri, UriKind.Absolute);
            string relativePath = absoluteUri.AbsolutePath;
            AnchorLinkHref = relativePath + AverageScoreButtonLink.Href;
            return base.OnInitializedAsync();
        }
    }
}
