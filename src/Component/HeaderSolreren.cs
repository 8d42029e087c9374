/*
 * Holds state and handlers for HeaderSolreren, built on HeaderBase's links and adding three caller
 * content slots. Its menu flags, logging-in flag, login and logout forwarding, and
 * authenticated-user reset follow Header's pattern, without a pin option. Contact clicks reach
 * OnContactClick through NavigateToContact.
 */
using System.Threading.Tasks;
using Components.Prinoria.Interfaces;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    public partial class HeaderSolreren : HeaderBase, IHeader
    {
        [Inject]
        private NavigationManager _navigation { get; set; }

        [Parameter]
        public string MenuButtonText { get; set; } = "";

        /// <summary>
        /// Read by the render code for the menu button's class, aria-label and aria-expanded.
        /// _showSideBarMenu holds the value ToggleMenu negates.
        /// </summary>
        private bool _activeMenuandSearch { get; set; } = false;
        private bool _showSideBarMenu = false;

        private bool _isLoggingIn { get; set; } = false;

        [CascadingParameter]
        public AuthenticationState AuthenticationState { get; set; }

        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public EventCallback OnLoginClick { get; set; }

        [Parameter]
        public EventCallback OnLogoutClick { get; set; }

        [Parameter]
        public EventCallback OnContactClick { get; set; }

        [Parameter]
        public bool IsLoggingIn
        {
            get
            {
                return _isLoggingIn;
            }
            set
            {
                _isLoggingIn = value;
            }
        }
        [Parameter]
        public bool IsLoggedIn { get; set; }

        [Parameter]
        public EventCallback<bool> ToggleMenuCallback { get; set; }

        /// <summary>
        /// Sets both flags without calling StateHasChanged, so the button reflects them only on the
        /// next render.
        /// </summary>
        public void SetMenu(bool state) => _activeMenuandSearch = _showSideBarMenu = state;

        private async Task ToggleMenu(MouseEventArgs e)
        {
            // Both flags take the negated value, so they stay equal here. The callback receives
            // the new state, which is true when the menu opens.
            _activeMenuandSearch = _showSideBarMenu = !_showSideBarMenu;
            await ToggleMenuCallback.InvokeAsync(_activeMenuandSearch);
        }

        [Parameter]
        public string LogoUrl { get; set; }

        public async Task DoLogout()
        {
            await OnLogoutClick.InvokeAsync();
        }
        public async Task DoLogin()
        {
            await OnLoginClick.InvokeAsync();
        }

        public async Task NavigateToContact()
        {
            await OnContactClick.InvokeAsync();
        }

        protected override Task OnParametersSetAsync()
        {

            if (AuthenticationState?.User?.Identity?.IsAuthenticated == true)
            {
                // Runs after parameters are assigned, so an authenticated user ends with the flag
                // false whatever IsLoggingIn was passed.
                _isLoggingIn = false;
            }

            return base.OnParametersSetAsync();
        }

        public void setIsLoggingIn(bool IsLoggingIn)
        {
            _isLoggingIn = IsLoggingIn;

            StateHasChanged();
        }

        /// <summary>
        /// Slots that the render code places before the logo, inside the middle block, and before
        /// the authentication controls.
        /// </summary>
        [Parameter]
        public RenderFragment LeftContent { get; set; }
        [Parameter]
        public RenderFragment MiddleContent { get; set; }
        [Parameter]
        public RenderFragment RightContent { get; set; }

    }
}
