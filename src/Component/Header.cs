/*
 * Keeps the state and handlers behind the main site header: two menu flags, a logging-in flag, and
 * the parameters for its links, logo and slogan. Rendered clicks call ToggleMenu, DoLogin and
 * DoLogout, which flip local flags or forward to the parent's callbacks. A parent can also drive
 * the menu with SetMenu and the spinner with setIsLoggingIn.
 */
using System;
using System.Threading.Tasks;
using Components.Prinoria.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    public partial class Header : ComponentBase, IHeader
    {
        [Inject]
        private NavigationManager _navigation { get; set; }

        [Parameter]
        public string Legend { get; set; } = "Försäkringar som gör skillnad";

        private bool pinSideBarMenu = false;

        /// <summary>
        /// Drives the burger checkbox's checked state. ToggleMenu negates _showSideBarMenu instead,
        /// and the checkbox's onchange writes only this flag, so the two flags can differ.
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

        // Sets whether to pin the sidebar menu (hides the menu toggle)
        [Parameter]
        public bool PinSideBarMenu { set { pinSideBarMenu = value; } }

        public void SetMenu(bool state) => _activeMenuandSearch = _showSideBarMenu = state;

        [Parameter]
        public bool ShowSidebarMenu { get; set; }

        [Parameter]
        public EventCallback<bool> ToggleMenuCallback { get; set; }

        private async Task ToggleMenu(MouseEventArgs e)
        {
            try
            {
                // _showSideBarMenu is negated first and then copied into the other flag and the
                // ShowSidebarMenu parameter, so from closed all three become true and true goes to
                // the callback.
                ShowSidebarMenu = _activeMenuandSearch = _showSideBarMenu = !_showSideBarMenu;
                await ToggleMenuCallback.InvokeAsync(ShowSidebarMenu);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        [Parameter]
        public string FocusPageLeftLinkText { get; set; }

        [Parameter]
        public Uri FocusPageLeftLinkUrl { get; set; }

        [Parameter]
        public string FocusPageRightLinkText { get; set; }

        [Parameter]
        public Uri FocusPageRightLinkUrl { get; set; }

        [Parameter]
        public Uri ContactLinkUrl { get; set; }

        [Parameter]
        public Uri LogoUri { get; set; }

        public async Task DoLogout()
        {
            await OnLogoutClick.InvokeAsync();
        }
        public async Task DoLogin()
        {
            await OnLoginClick.InvokeAsync();
        }

        protected override Task OnParametersSetAsync()
        {

            // Parameters are assigned before this runs, so an authenticated user ends with the
            // flag false even if IsLoggingIn was passed as true.
            if (AuthenticationState?.User?.Identity?.IsAuthenticated == true)
            {
                _isLoggingIn = false;
            }

            return base.OnParametersSetAsync();
        }

        public void setIsLoggingIn(bool IsLoggingIn)
        {
            _isLoggingIn = IsLoggingIn;

            // A direct call, unlike a parameter change, starts no render by itself.
            StateHasChanged();
        }
    }
}
