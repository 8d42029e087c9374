using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Renders nothing. When the page opens, and each time the address changes, it scrolls to the
    /// element that the address's fragment names, e.g. "/omdomen#rating" scrolls to id "rating".
    /// </summary>
    public class AnchorNavigation : ComponentBase, IDisposable
    {
        [Inject]
        private NavigationManager _navigation { get; set; }

        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        protected override void OnInitialized()
        {
            _navigation.LocationChanged += OnLocationChanged;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await ScrollToFragment();
            }
        }

        private async void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            await ScrollToFragment();
        }

        private async Task ScrollToFragment()
        {
            string fragment = new Uri(_navigation.Uri).Fragment;
            if (fragment.Length > 1)
            {
                await jsRuntime.InvokeVoidAsync("ScrollToAnchor", Uri.UnescapeDataString(fragment.Substring(1)));
            }
        }

        public void Dispose()
        {
            _navigation.LocationChanged -= OnLocationChanged;
        }
    }
}
