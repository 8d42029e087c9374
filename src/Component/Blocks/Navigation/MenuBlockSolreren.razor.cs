/*
 * Renders a site header and main menu as a class-based Blazor component. BuildRenderTree places a
 * Sticky wrapper holding HeaderSolreren, then a Container holding Menu, and both are fed from the
 * same Model sections and login and contact links. The first section of Model supplies the links
 * in the header's middle area. Open or closed menu state lives in _showMenu: the header's toggle
 * callback flips it, and the menu's ShowMenuChanged callback brings it back in line, pushing the
 * result to the header through the captured HeaderPart reference and, when a class name is given,
 * to a JavaScript function.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Blocks.Navigation
{
    public class MenuBlockSolreren : LayoutComponentBase
    {
        [Parameter]
        public List<NavigationSection> Model { get; set; }

        [Inject]
        IJSRuntime js { get; set; }

        [Parameter]
        public LinkItem LoginLink { get; set; } = new() { Href = "/" };

        [Inject]
        NavigationManager Navigation { get; set; }

        [Parameter]
        public string HostString { get; set; } = "https://dev.insurer.example";

        [Parameter]
        public string clientToggleClassName { get; set; } = "";

        [Parameter]
        public string MenuButtonText { get; set; }


        bool IsStickyMeny { get; set; } = false;
        [Parameter]
        public LinkItem HomeLink { get; set; } = new() { Href = "https://dev.insurer.example" };
        [Parameter]
        public LinkItem ContactLink { get; set; }

        [Parameter]
        public string LogoUrl { get; set; }


        bool _showMenu { get; set; }

        /// <summary>
        /// Sequence numbers are hard-coded and unique across this method and its helper fragments
        /// (0 to 40), so Blazor's diffing can match each node between renders; any change to the
        /// structure must keep them unique and stable.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Sticky>(0);
            builder.AddAttribute(1, "BackgroundColor", BackgroundColor.transparent);
            builder.AddAttribute(2, "stickyTypeMobile", GetStickyMenuStyle());
            builder.AddAttribute(3, "MediaStyle", GetMediaMenuStyle());
            builder.AddAttribute(4, "UserClasses", "main-header ");
            // The header is passed as a fragment, so it is rebuilt from current state, including
            // _showMenu, whenever the Sticky child renders.
            builder.AddAttribute(5, "ChildContent", new RenderFragment(RenderHeader));
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\r\n\r\n");
            builder.OpenComponent<Container>(28);
            builder.AddAttribute(29, "UserClasses", "main-container");
            builder.AddAttribute(30, "ChildContent", new RenderFragment(RenderMainMenu));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeaderSolreren>(6);
            builder.AddAttribute(7, "OnLoginClick", EventCallback.Factory.Create(this, Login));
            builder.AddAttribute(8, "OnContactClick", EventCallback.Factory.Create(this, Contact));
            builder.AddAttribute(9, "IsLoggedIn", false);
            builder.AddAttribute(10, "LogoUrl", LogoUrl);
            builder.AddAttribute(11, "ToggleMenuCallback", EventCallback.Factory.Create<bool>(this, ToggleMenu));
            // With the menu open the classes become "MenuShown headerbilig"; when closed they are
            // " headerbilig" with a leading space.
            builder.AddAttribute(12, "UserClasses", (_showMenu ? "MenuShown" : "") + " headerbilig");
            builder.AddAttribute(13, "MenuButtonText", MenuButtonText);
            builder.AddAttribute(14, "ContactLink", ContactLink);
            builder.AddAttribute(15, "LoginLink", LoginLink);
            builder.AddAttribute(16, "HostString", HostString);
            builder.AddAttribute(17, "MiddleContent", new RenderFragment(RenderMiddleContent));
            // Stores the rendered header instance in HeaderPart once it exists; until then
            // HeaderPart stays null, which is why MenuShowChanged uses a null-conditional call on
            // it.
            builder.AddComponentReferenceCapture(26, value => HeaderPart = (HeaderSolreren)value);
            builder.CloseComponent();
        }

        private void RenderMiddleContent(RenderTreeBuilder builder)
        {
            // Uses only the first section, cast to LinkItemList: an empty Model makes First throw,
            // a section of another type makes the cast throw, and the check below skips only a
            // null first entry.
            var linkList = (LinkItemList)Model.First();
            if (linkList != null)
            {
                // Template for each link: a null item renders nothing, and a missing Target falls
                // back to _self so the link opens in the same tab.
                RenderFragment<LinkItem> linkTemplate = item => itemBuilder =>
                {
                    if (item != null)
                    {
                        itemBuilder.OpenElement(22, "a");
                        itemBuilder.AddAttribute(23, "href", item.Href);
                        itemBuilder.AddAttribute(24, "target", item.Target ?? "_self");
                        itemBuilder.AddContent(25, item.Title);
                        itemBuilder.CloseElement();
                    }
                };

                builder.OpenComponent<LinkList<LinkItem>>(18);
                // ToList hands LinkList a new list built from the section's items.
                builder.AddAttribute(20, "LinkItemList", linkList.ToList());
                builder.AddAttribute(21, "ChildContent", linkTemplate);
                builder.CloseComponent();
            }
        }

        private void RenderMainMenu(RenderTreeBuilder builder)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "sticky-object sticky windowtop main-toolbar-menu desktop-only");
            builder.OpenComponent<Menu>(33);
            builder.AddAttribute(34, "MenuList", Model);
            // The menu gets the current flag, and when it changes its own state it reports back
            // through ShowMenuChanged.
            builder.AddAttribute(35, "ShowMenu", _showMenu);
            builder.AddAttribute(36, "UpperContactButton", ContactLink);
            builder.AddAttribute(37, "LowerLoginButton", LoginLink);
            builder.AddAttribute(38, "MenuForPageId", 0);
            builder.AddAttribute(39, "IsLoggedIn", false);
            builder.AddAttribute(40, "ShowMenuChanged", EventCallback.Factory.Create<bool>(this, MenuShowChanged));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void ToggleMenu()
        {
            // Flips the flag and mirrors it into ShowMenu; the JavaScript call is skipped when no
            // class name is set and is not awaited, so the toggle returns before the script
            // finishes.
            _showMenu = !_showMenu;
            ShowMenu = _showMenu;
            if (!string.IsNullOrEmpty(clientToggleClassName))
                js.InvokeAsync<bool>("toggleHeaderMenu", ShowMenu, clientToggleClassName);
        }

        private bool ShowMenu = false;

        /// <summary>
        /// The menu closed itself (a link was followed): the header's burger is closed with it.
        /// </summary>
        private void MenuShowChanged(bool show)
        {
            // Acts only on a real difference, so a repeated report of the same state does not flip
            // the menu back; after ToggleMenu, _showMenu equals show and SetMenu passes that value
            // to the header.
            if (show != _showMenu)
            {
                ToggleMenu();
                HeaderPart?.SetMenu(_showMenu);
            }
        }
        private void Contact()
        {

            // Does nothing when there is no contact link or it has no Href; otherwise it forces a
            // full page load that replaces the current history entry.
            if (ContactLink?.Href != null)
                Navigation.NavigateTo(ContactLink.Href, true, true);
        }

        private void Login()
        {
            // When Href is null, the field is replaced by a fixed login link before navigating, so
            // it keeps that replacement afterwards.
            if (LoginLink.Href != null)
                Navigation.NavigateTo(LoginLink.Href, true, true);
            else
            {
                LoginLink = new() { Title = "login", Href = "https://app.carinsurance.example" };
                Navigation.NavigateTo(LoginLink.Href, true, true);
            }

        }

        /// <summary>
        /// Both style helpers return fixed values, so the header sticks to the window top for every
        /// media type.
        /// </summary>
        private StickyType GetStickyMenuStyle()
        {
            return StickyType.WindowTop;
        }

        private MediaStyleType GetMediaMenuStyle()
        {
            return MediaStyleType.All;
        }

        private void ToggleStickyMenu(bool isSticky)
        {
            IsStickyMeny = isSticky;
        }

        public HeaderSolreren HeaderPart { get; set; }

    }
}
