/*
 * Keeps a path-qualified skip-to-content anchor in step with the current page. Initialization
 * builds it once and subscribes to location changes, each change rebuilds it and re-renders, and
 * Dispose removes the subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Component for displaying SKIP TO links.
    /// </summary>
    public partial class SkipLinks : ComponentBase, IDisposable
    {
        [Inject]
        private NavigationManager _navigation { get; set; } = null!;

        [Inject]
        private IJSRuntime jsRuntime { get; set; } = null!;

        [Parameter]
        public bool IsSolreren { get; set; } = false;

        [Parameter]
        public LinkItem SkipToContentHref { get; set; } = new LinkItem() { Href = "#main", Target = "_self" };

        private Dictionary<string, object> contentAttribute { get; set; } = new() { { "tabindex", "1" } };

        private Dictionary<string, object> searchAttribute { get; set; } = new() { { "tabindex", "2" }, { "popovertarget", "search-popover" } };

        private string anchorLinkContent { get; set; } = "";

        private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
        {
            Uri uri = new Uri(_navigation.Uri);

            anchorLinkContent = uri.AbsolutePath + SkipToContentHref.Href;
            // Re-render is requested explicitly because this handler runs from a navigation event,
            // not a parameter change.
            StateHasChanged();
        }

        protected override Task OnInitializedAsync()
        {
            _navigation.LocationChanged += OnLocationChanged;

            Uri uri = new Uri(_navigation.Uri);

            // LocationChanged fires only on later navigations, so the first value is computed
            // here.
            anchorLinkContent = uri.AbsolutePath + SkipToContentHref.Href;

            return base.OnInitializedAsync();
        }

        public void Dispose()
        {
            _navigation.LocationChanged -= OnLocationChanged;
        }
    }
}
