/*
 * Builds HeaderSolreren's markup in code: SkipLinks first, then TopMenu with its Left, Middle and
 * Right slots. Caller content from LeftContent, MiddleContent and RightContent goes into each slot
 * beside fixed parts: the logo link, the contact button, a login or logout button chosen by
 * IsLoggedIn, and the menu button. Event callbacks made here route clicks to HeaderSolreren's
 * handlers, so buttons change its flags or reach the parent's callbacks.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    public partial class HeaderSolreren
    {
        /// <summary>
        /// Sequence numbers are literal and tie each frame to its place in this code for render
        /// diffing, so keep them fixed when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SkipLinks is a sibling rendered before TopMenu, so it comes first in the header's
            // markup.
            builder.OpenComponent<SkipLinks>(0);
            builder.AddAttribute(1, "IsSolreren", true);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenComponent<TopMenu>(3);
            builder.AddAttribute(4, "UserClasses", UserClasses);
            builder.AddAttribute(5, "Left", (RenderFragment)(left =>
            {
                // LeftContent renders ahead of the logo link, so caller items come before it in
                // the markup.
                left.AddContent(6, LeftContent);
                left.AddMarkupContent(7, "\r\n        ");
                left.OpenElement(8, "div");
                left.AddAttribute(9, "class", "header-menu--left");
                left.OpenElement(10, "a");
                // The logo is a plain anchor to LogoUrl, so it navigates as a normal link rather
                // than through NavigationManager.
                left.AddAttribute(11, "href", LogoUrl);
                left.AddMarkupContent(12, "<div class=\"logo solreren\"><img src=\"_content/Components.Prinoria/images/solreren_logga.svg\" alt=\"solreren\"></div>");
                left.CloseElement();
                left.CloseElement();
            }));
            builder.AddAttribute(13, "Middle", (RenderFragment)(middle =>
            {
                middle.OpenElement(14, "div");
                middle.AddAttribute(15, "class", "header-menu--middle");
                // MiddleContent sits in a fixed header-menu--middle wrapper, so the middle block
                // renders even when the slot is empty.
                middle.AddContent(16, MiddleContent);
                middle.CloseElement();
            }));
            builder.AddAttribute(17, "Right", (RenderFragment)(right =>
            {
                right.OpenElement(18, "div");
                right.AddAttribute(19, "class", "header-menu--right");
                right.AddContent(20, RightContent);
                right.AddMarkupContent(21, "\r\n            ");

                right.OpenElement(22, "div");
                right.AddAttribute(23, "class", "authentication-nav");
                right.OpenElement(24, "div");
                right.AddAttribute(25, "class", "authentication-status");

                right.OpenElement(26, "div");
                right.AddAttribute(27, "class", "authentication-status--contact contact");
                right.OpenComponent<Button>(28);
                // A wired OnContactClick takes the click, so the link then renders as a button.
                // A null ContactLink, as MenuBlockSolreren hands on when it has none, leaves the
                // button without text.
                right.AddAttribute(29, "ButtonHrefLink", OnContactClick.HasDelegate ? null : ContactLink);
                // Wired whichever value the line above chose. With no OnContactClick delegate,
                // NavigateToContact completes without doing anything.
                right.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToContact));
                right.AddAttribute(30, "UserClasses", "white");
                right.AddAttribute(31, "Type", Button.ButtonType.Invisible);
                right.AddAttribute(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, ContactLink?.Title)));
                right.CloseComponent();
                right.CloseElement();

                right.AddMarkupContent(34, "\r\n                    ");
                right.OpenElement(35, "div");
                // As in Header, a signed-in user gets the logout element instead of the login.
                if (!IsLoggedIn)
                {
                    // The class is added inside each branch because attributes must follow
                    // OpenElement before any child, which here is the Button.
                    right.AddAttribute(36, "class", "authentication-status--login-ut--login login-ut--login");
                    right.OpenComponent<Button>(37);
                    // A wired OnLoginClick takes the click, as with the contact link above.
                    right.AddAttribute(38, "ButtonHrefLink", OnLoginClick.HasDelegate ? null : LoginLink);
                    // When OnLoginClick has no delegate, DoLogin does nothing and only LoginLink
                    // remains as the button's action.
                    right.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogin));
                    right.AddAttribute(39, "Type", Button.ButtonType.Invisible);
                    right.AddAttribute(40, "UserClasses", "white");
                    right.AddAttribute(41, "ChildContent", (RenderFragment)(content => content.AddContent(42, LoginLink.Title)));
                    right.CloseComponent();
                }
                else
                {
                    right.AddAttribute(58, "class", "authentication-status--login-ut--logout login-ut--logout");
                    right.OpenComponent<Button>(59);
                    right.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogout));
                    right.AddAttribute(61, "Type", Button.ButtonType.Invisible);
                    right.AddAttribute(62, "UserClasses", "white");
                    // The logout button gets its text through ButtonText and has no link, so its
                    // only action is DoLogout.
                    right.AddAttribute(63, "ButtonText", "Logga ut");
                    right.CloseComponent();
                }
                right.CloseElement();

                right.AddMarkupContent(43, "\r\n                    ");
                right.OpenElement(44, "div");
                right.AddAttribute(45, "class", "menu-button");
                right.OpenElement(46, "button");
                right.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMenu));
                // With the menu open this renders class open and aria-label "Stäng meny"; closed
                // gives closed and "Öppna meny".
                right.AddAttribute(48, "class", _activeMenuandSearch ? "open" : "closed");
                right.AddAttribute(49, "aria-label", _activeMenuandSearch ? "Stäng meny" : "Öppna meny");
                right.AddAttribute(50, "aria-expanded", _activeMenuandSearch);
                right.AddMarkupContent(51, "<div aria-hidden=\"true\" class=\"burger\"><span></span>\r\n                                <span></span>\r\n                                <span></span></div>");
                // The label shows only for non-empty text, so the default empty MenuButtonText
                // leaves just the burger.
                if (!string.IsNullOrEmpty(MenuButtonText))
                {
                    right.OpenComponent<Layout.FontType>(52);
                    right.AddAttribute(53, "Style", FontStyle.error);
                    right.AddAttribute(54, "ChildContent", (RenderFragment)(content => content.AddContent(55, MenuButtonText)));
                    right.CloseComponent();
                }
                // Closes the button and the menu-button div, then authentication-status,
                // authentication-nav and header-menu--right.
                right.CloseElement();
                right.CloseElement();

                right.CloseElement();
                right.CloseElement();
                right.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
