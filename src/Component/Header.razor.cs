/*
 * Builds the main header's markup in code, filling TopMenu's Left, Middle and Right slots from the
 * state and parameters in Header. The left slot holds the burger toggle, the "Meny" title and an
 * optional focus-page link. The middle slot holds SiteLogo with a fixed image. The right slot
 * holds an optional focus-page link, a contact element, and the login, logout or spinner element
 * chosen by IsLoggedIn and _isLoggingIn. Event callbacks created here call back into Header's
 * handlers, which is how clicks change its flags.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    public partial class Header
    {
        /// <summary>
        /// Each sequence number marks a fixed place in this code and lets the renderer match frames
        /// between renders, so numbers stay literal and are not computed when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TopMenu>(0);
            builder.AddAttribute(1, "UserClasses", UserClasses);
            builder.AddAttribute(2, "Left", (RenderFragment)(left =>
            {
                left.OpenElement(3, "div");
                left.AddAttribute(4, "class", "header-menu--left");
                // The whole left block toggles the menu, so a click on the burger or on the
                // "Meny" title below reaches ToggleMenu once, by bubbling to this block.
                left.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMenu));

                left.OpenElement(6, "div");
                left.OpenElement(7, "div");
                left.AddAttribute(8, "id", "menuToggle");
                // Worked out, pinned gives " hidden  " and unpinned gives just " ", so the class
                // list is either hidden or empty.
                left.AddAttribute(9, "class", (pinSideBarMenu ? " hidden " : "") + " ");
                left.OpenElement(10, "input");
                left.AddAttribute(11, "type", "checkbox");
                // A true value renders the checked attribute and false leaves it out, so the box
                // follows _activeMenuandSearch on each render.
                left.AddAttribute(12, "checked", _activeMenuandSearch);
                left.AddAttribute(13, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs args) =>
                {
                    // For a checkbox the change value is a bool. Only _activeMenuandSearch takes
                    // it, while ToggleMenu, reached through the left block's click, flips
                    // _showSideBarMenu.
                    _activeMenuandSearch = (bool)args.Value;
                }));
                left.CloseElement();
                left.AddMarkupContent(14, "\r\n                    <span></span>\r\n                    <span></span>\r\n                    <span></span>");
                left.CloseElement();
                left.CloseElement();

                left.AddMarkupContent(15, "\r\n            ");
                left.OpenElement(16, "div");
                left.AddAttribute(17, "class", "menuToggle-title");
                left.AddContent(19, "Meny");
                left.CloseElement();

                left.AddMarkupContent(20, "\r\n            ");
                left.OpenElement(21, "div");
                left.AddAttribute(22, "class", "header-menu--focused-page-nav produkt-nav produkt-nav--left");
                // The link shows only when both text and URL are non-empty; a null Uri gives null
                // through ?. and counts as empty.
                if (!string.IsNullOrEmpty(FocusPageLeftLinkText) && !string.IsNullOrEmpty(FocusPageLeftLinkUrl?.ToString()))
                {
                    left.OpenElement(23, "div");
                    left.AddAttribute(24, "class", "navigation-link");
                    // AbsoluteUri is defined only for absolute Uri values, so FocusPageLeftLinkUrl
                    // must be absolute to navigate.
                    left.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(FocusPageLeftLinkUrl.AbsoluteUri)));
                    left.AddContent(26, FocusPageLeftLinkText);
                    left.CloseElement();
                }
                left.CloseElement();

                left.CloseElement();
            }));
            builder.AddAttribute(27, "Middle", (RenderFragment)(middle =>
            {
                middle.OpenComponent<SiteLogo>(28);
                middle.AddAttribute(29, "CssClass", "logo header-logo");
                middle.AddAttribute(30, "NavigationUri", LogoUri);
                // The logo image and alt text are fixed here; only LogoUri and Legend come from
                // parameters.
                middle.AddAttribute(31, "LogoImg", "_content/Components.Prinoria/images/prinoria_logo_white.svg");
                middle.AddAttribute(32, "Legend", Legend);
                middle.AddAttribute(33, "LogoImgAltText", "Prinoria");
                middle.CloseComponent();
            }));
            builder.AddAttribute(34, "Right", (RenderFragment)(right =>
            {
                right.OpenElement(35, "div");
                right.AddAttribute(36, "class", "header-menu--right");

                right.OpenElement(37, "div");
                right.AddAttribute(38, "class", "header-menu--focused-page-nav produkt-nav produkt-nav--right");
                if (!string.IsNullOrEmpty(FocusPageRightLinkText) && !string.IsNullOrEmpty(FocusPageRightLinkUrl?.ToString()))
                {
                    right.OpenElement(39, "div");
                    right.AddAttribute(40, "class", "navigation-link");
                    // Navigates by AbsoluteUri, as the left link does.
                    right.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(FocusPageRightLinkUrl.AbsoluteUri)));
                    right.AddContent(42, FocusPageRightLinkText);
                    right.CloseElement();
                }
                right.CloseElement();

                right.AddMarkupContent(43, "\r\n            ");
                right.OpenElement(44, "div");
                right.AddAttribute(45, "class", "authentication-nav");
                right.OpenElement(46, "div");
                right.AddAttribute(47, "class", "authentication-status");

                right.OpenElement(48, "div");
                right.AddAttribute(49, "class", "authentication-status--contact");
                // Unlike the focus links, this passes ToString(), so a relative ContactLinkUrl
                // also navigates. The div has no content of its own.
                right.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(ContactLinkUrl.ToString())));
                right.CloseElement();

                // The login element shows only in the idle state; the three blocks below are
                // shown by the two flags and can overlap if both are true.
                if (!IsLoggedIn && !_isLoggingIn)
                {
                    right.OpenElement(51, "div");
                    right.AddAttribute(56, "class", "authentication-status--login-ut--login");
                    right.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogin));
                    right.CloseElement();
                }
                if (IsLoggedIn)
                {
                    right.OpenElement(52, "div");
                    right.AddAttribute(53, "class", "authentication-status--login-ut--logout");
                    right.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogout));
                    right.CloseElement();
                }
                if (_isLoggingIn)
                {
                    // Reuses the login element's class, so the spinner takes the login button's
                    // place. With IsLoggedIn false and _isLoggingIn true, it is the only one of
                    // the three shown.
                    right.AddMarkupContent(55, "<div class=\"authentication-status--login-ut--login\"><div class=\"logging-in\"></div></div>");
                }

                // Closes authentication-status, authentication-nav and header-menu--right in that
                // order; the right focus-nav div was closed earlier.
                right.CloseElement();
                right.CloseElement();
                right.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
