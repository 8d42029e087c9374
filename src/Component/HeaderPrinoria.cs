/*
 * Builds the header's render tree by hand. SkipLinks comes first, then TopMenuPrinoria with
 * UserClasses and three RenderFragment parameters (logo left, CMS menu middle, links and buttons
 * right), and last a popover div holding UmbracoSiteSearch. The only state of its own is
 * _openItems: a menu button's click runs ToggleItem, Blazor re-renders, and the Middle fragment
 * reads the set again. Every href passes through GetFullLink from HeaderBase, which also supplies
 * ContactLink, LoginLink and HostString.
 */
using Components.Prinoria.Models.Umbraco;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Prinoria's page header, placed by MenuBlockPrinoria: skip links, the logo, the CMS menu
    /// (items with children open and close in place; the item named ExandableMenuParentName ends
    /// with the "see more" link), the upper menu items and buttons, and the site search in the
    /// "search-popover" element that the skip link and the search button open.
    /// </summary>
    public class HeaderPrinoria : HeaderBase
    {
        [Parameter]
        public string UserClasses { get; set; }

        /// <summary>
        /// A null list leaves the Middle fragment empty, as ShowMenu false does. An item with a
        /// non-empty Children list becomes a toggle button and never a link to its own Url.
        /// </summary>
        [Parameter]
        public List<UmbracoNav> MenuList { get; set; } = new List<UmbracoNav>();

        /// <summary>
        /// Shown only as the last child of the item matched by ExandableMenuParentName, only while
        /// that item is open, and only when its Href is not null or empty.
        /// </summary>
        [Parameter]
        public LinkItem ExpandableMenuSeeMoreLink { get; set; } = new LinkItem();

        /// <summary>
        /// Drawn as the plain link list in the Right fragment. A null list leaves the list out, but
        /// each entry is read directly and must not be null.
        /// </summary>
        [Parameter]
        public List<LinkItem> ClosedMenuList { get; set; } = new List<LinkItem>();

        /// <summary>
        /// Compared with each item's Name, not its Title, by ordinary case-sensitive string
        /// equality.
        /// </summary>
        [Parameter]
        public string ExandableMenuParentName { get; set; } = "";

        [Parameter]
        public LinkItem UpperRightButton { get; set; } = new LinkItem();

        [Parameter]
        public string HeaderImageSrc { get; set; }

        [Parameter]
        public bool ShowMenu { get; set; } = true;

        /// <summary>
        /// Target of the logo link. A null link or a null Href falls back to "/".
        /// </summary>
        [Parameter]
        public LinkItem HomeLink { get; set; } = new LinkItem() { Href = "/" };

        [Parameter]
        public LinkItem AnmalSkadaLink { get; set; } = new LinkItem() { Href = "/anmal-skada" };

        [Parameter]
        public bool ShowTeaserButton { get; set; } = false;

        /// <summary>
        /// The menu items whose children are shown.
        /// </summary>
        private HashSet<UmbracoNav> _openItems = new HashSet<UmbracoNav>();

        /// <summary>
        /// HashSet.Remove returns false when the item was absent, and only then does the Add run.
        /// One call therefore flips the item: the first click opens it and the second closes it.
        /// </summary>
        private void ToggleItem(UmbracoNav item)
        {
            if (!_openItems.Remove(item))
            {
                _openItems.Add(item);
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals tied to code positions, so Blazor's diffing can
        /// match frames between renders. Items built in a loop repeat the same numbers and are
        /// matched by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SkipLinks>(0);
            builder.CloseComponent();

            builder.OpenComponent<TopMenuPrinoria>(1);
            builder.AddAttribute(2, "UserClasses", UserClasses);
            // The cast gives the lambda a delegate type; without it the lambda could not be passed
            // as an attribute value.
            builder.AddAttribute(3, "Left", (RenderFragment)(left =>
            {
                left.OpenElement(4, "div");
                left.AddAttribute(5, "class", "header-menu--left");
                left.OpenElement(6, "a");
                left.AddAttribute(7, "href", GetFullLink(HomeLink?.Href ?? "/"));
                left.OpenElement(8, "img");
                left.AddAttribute(9, "class", "logo header-logo");
                left.AddAttribute(10, "src", HeaderImageSrc);
                left.AddAttribute(11, "alt", "Prinoria");
                left.CloseElement();
                left.CloseElement();
                left.CloseElement();
            }));
            builder.AddAttribute(12, "Middle", (RenderFragment)(middle =>
            {
                if (ShowMenu && MenuList != null)
                {
                    middle.OpenElement(13, "ul");
                    middle.AddAttribute(14, "class", "header-menu--middle");
                    foreach (var item in MenuList)
                    {
                        middle.OpenElement(15, "li");
                        if (item.Children != null && item.Children.Any())
                        {
                            // Read at render time, so whatever ToggleItem left in _openItems
                            // decides whether the children below are drawn.
                            bool open = _openItems.Contains(item);
                            middle.OpenElement(16, "button");
                            middle.AddAttribute(17, "class", "header-menu--expand " + (open ? "open" : "closed"));
                            middle.AddAttribute(18, "aria-expanded", open);
                            // Creating the callback with this as receiver makes Blazor re-render
                            // this component after the click. The foreach variable is fresh per
                            // iteration, so each lambda toggles its own item.
                            middle.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleItem(item)));
                            middle.AddContent(20, item.Title ?? item.Name);
                            middle.CloseElement();
                            if (open)
                            {
                                middle.OpenElement(21, "ul");
                                middle.AddAttribute(22, "class", "header-menu--children");
                                foreach (var child in item.Children)
                                {
                                    middle.OpenElement(23, "li");
                                    middle.AddContent(24, NavLink(child));
                                    middle.CloseElement();
                                }
                                // Example: with ExandableMenuParentName "Products", the open item
                                // named "Products" gets one extra li of class see-more after its
                                // children; other open items get none.
                                if (item.Name == ExandableMenuParentName && !string.IsNullOrEmpty(ExpandableMenuSeeMoreLink?.Href))
                                {
                                    middle.OpenElement(25, "li");
                                    middle.AddAttribute(26, "class", "see-more");
                                    middle.OpenElement(27, "a");
                                    middle.AddAttribute(28, "href", GetFullLink(ExpandableMenuSeeMoreLink.Href));
                                    middle.AddContent(29, ExpandableMenuSeeMoreLink.Title);
                                    middle.CloseElement();
                                    middle.CloseElement();
                                }
                                middle.CloseElement();
                            }
                        }
                        else
                        {
                            middle.AddContent(30, NavLink(item));
                        }
                        middle.CloseElement();
                    }
                    middle.CloseElement();
                }
            }));
            builder.AddAttribute(31, "Right", (RenderFragment)(right =>
            {
                right.OpenElement(32, "div");
                right.AddAttribute(33, "class", "header-menu--right");
                if (ClosedMenuList != null)
                {
                    right.OpenElement(34, "ul");
                    right.AddAttribute(35, "class", "header-menu--upper");
                    foreach (var link in ClosedMenuList)
                    {
                        right.OpenElement(36, "li");
                        right.OpenElement(37, "a");
                        right.AddAttribute(38, "href", GetFullLink(link.Href));
                        right.AddAttribute(39, "target", link.Target ?? "_self");
                        right.AddContent(40, link.Title);
                        right.CloseElement();
                        right.CloseElement();
                    }
                    right.CloseElement();
                }

                right.OpenElement(41, "button");
                right.AddAttribute(42, "class", "header-search-button");
                // popovertarget uses the HTML popover API: the browser itself toggles the element
                // with id search-popover, rendered at the end, with no call to the server.
                right.AddAttribute(43, "popovertarget", "search-popover");
                right.AddContent(44, "Sök");
                right.CloseElement();

                // The buttons come in fixed order: contact, login, UpperRightButton, then the
                // teaser while ShowTeaserButton is true. HeaderButton skips any of them whose
                // title is empty.
                right.AddContent(45, HeaderButton(ContactLink, Button.ButtonType.Invisible));
                right.AddContent(46, HeaderButton(LoginLink, Button.ButtonType.Invisible));
                right.AddContent(47, HeaderButton(UpperRightButton, Button.ButtonType.Secondary));
                if (ShowTeaserButton)
                {
                    right.AddContent(48, HeaderButton(AnmalSkadaLink, Button.ButtonType.Primary));
                }
                right.CloseElement();
            }));
            builder.CloseComponent();

            // Rendered after TopMenuPrinoria and outside it. AddAttribute with only a name adds a
            // boolean attribute set to true, so the browser keeps the div hidden until a
            // popovertarget opens it.
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "id", "search-popover");
            builder.AddAttribute(51, "popover");
            builder.AddAttribute(52, "class", "search-popover");
            builder.OpenComponent<UmbracoSiteSearch>(53);
            builder.AddAttribute(54, "HostString", HostString);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// A menu item as a link, or as plain text when the CMS marks it as a label.
        /// </summary>
        private RenderFragment NavLink(UmbracoNav item) => builder =>
        {
            // An item marked as a label, or one with a null or empty Url, is drawn as a span, so
            // no link with an empty href is rendered.
            if (item.DisplayAsLabel == true || string.IsNullOrEmpty(item.Url))
            {
                builder.OpenElement(0, "span");
                builder.AddContent(1, item.Title ?? item.Name);
                builder.CloseElement();
                return;
            }
            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "href", GetFullLink(item.Url));
            builder.AddAttribute(4, "target", item.Target ?? "_self");
            builder.AddContent(5, item.Title ?? item.Name);
            builder.CloseElement();
        };

        /// <summary>
        /// A button for a link from the CMS; a link without a title is not shown.
        /// </summary>
        private RenderFragment HeaderButton(LinkItem link, Button.ButtonType type) => builder =>
        {
            // Returning before any frame is added makes the fragment render nothing; this covers a
            // null link and a null or empty Title.
            if (string.IsNullOrEmpty(link?.Title))
            {
                return;
            }
            builder.OpenComponent<Button>(0);
            // A new LinkItem is built on each render, with Href passed through GetFullLink and a
            // null Href becoming "/". Target and Title are copied unchanged.
            builder.AddAttribute(1, "ButtonHrefLink", new LinkItem() { Href = GetFullLink(link.Href ?? "/"), Target = link.Target, Title = link.Title });
            builder.AddAttribute(2, "Type", type);
            builder.AddAttribute(3, "ButtonText", link.Title);
            builder.CloseComponent();
        };
    }
}
