/*
 * Renders a slide-out navigation panel with RenderTreeBuilder, and only while ShowMenu is true.
 * The panel holds optional child content, up to three columns of collapsible link sections taken
 * from MenuList, and a contact button and a login button. Each column goes through AddSection,
 * which wraps a section's links in an ExpandableContainer holding a LinkList, and SectionHeading,
 * which builds the section title. The caller passes a link template for each column. First-column
 * links close the panel and report it through ShowMenuChanged, so a parent bound to ShowMenu stays
 * in step.
 */
using Components.Prinoria.Models;
using Radzen.Blazor;
using static Components.Prinoria.Component.Button;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Routing;
using System.ComponentModel;
using Microsoft.Extensions.Options;

namespace Components.Prinoria.Component
{
    public class Menu : ComponentBase
    {
        /// <summary>
        /// Sections are read by position: index 0 feeds the first column, indexes 1 and 2 the
        /// second, and index 4 the third. Each used entry is cast to LinkItemList, so it must be
        /// one.
        /// </summary>
        [Parameter] public List<NavigationSection> MenuList { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter] public LinkItem UpperContactButton { get; set; } = new LinkItem();
        [Parameter] public LinkItem LowerLoginButton { get; set; } = new LinkItem();
        [Parameter] public bool IsLoggedIn { get; set; } = false;

        /// <summary>
        /// Rendering is all or nothing on this flag; when it is false the component emits no markup
        /// at all.
        /// </summary>
        [Parameter] public bool ShowMenu { get; set; } = false;
        
        [Parameter]
        public EventCallback<bool> ShowMenuChanged { get; set; }

        [Inject] private NavigationManager _navigation { get; set; }
        [Inject] private IJSRuntime jsRuntime { get; set; }
        [Parameter]
        public int MenuForPageId { get; set; }

        /// <summary>
        /// Sequence numbers are literal constants so the diff can match frames between renders.
        /// Reusing one number inside a loop is allowed, but a new frame should take a fresh number
        /// rather than shifting existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ShowMenu)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "menu-and-search active");
                if (ChildContent != null)
                {
                    // Child content sits inside the panel, above the link columns.
                    builder.AddContent(2, ChildContent);
                }
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "col-70");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "container");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "row");
                if (MenuList != null)
                {
                    builder.OpenElement(9, "div");
                    builder.AddAttribute(10, "class", "grid-col-4 grid-col-sm-12");
                    builder.OpenElement(11, "div");
                    builder.AddAttribute(12, "class", "menu-link-list");
                    // First() throws when MenuList is empty, and the explicit cast throws if the
                    // first section is not a LinkItemList. The null check below only covers a null
                    // entry.
                    var lli = (LinkItemList)MenuList.First();
                    if (lli != null)
                    {
                        // Links in the first column set ShowMenu to false on click so the panel
                        // closes, and raise ShowMenuChanged so a parent binding closes too.
                        RenderFragment<LinkItem> closingLink = linkItem => linkBuilder =>
                        {
                            if (linkItem != null)
                            {
                                linkBuilder.OpenElement(0, "a");
                                linkBuilder.AddAttribute(1, "href", linkItem.Href);
                                linkBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ShowMenu = false; return ShowMenuChanged.InvokeAsync(false); }));
                                linkBuilder.AddContent(3, linkItem.Title);
                                linkBuilder.CloseElement();
                            }
                        };

                        // The region gives AddSection its own sequence-number space, so its
                        // numbers starting at 0 do not clash with the surrounding 13 to 35.
                        builder.OpenRegion(13);
                        AddSection(builder,
                            headerBuilder =>
                            {
                                // A section without LinkListHeading gets an empty header here
                                // instead of an empty Heading component. The other columns pass
                                // their heading straight to SectionHeading.
                                if (lli.LinkListHeading != null)
                                {
                                    headerBuilder.AddContent(0, SectionHeading(lli.LinkListHeading));
                                }
                            },
                            lli.ToList(),
                            closingLink);
                        builder.CloseRegion();
                    }
                    // Closes the menu-link-list div and then the first column div.
                    builder.CloseElement();
                    builder.CloseElement();

                    // The second column needs at least four sections. With Count 4 it shows
                    // indexes 1 and 2; with Count 3 or fewer it is left out.
                    if (MenuList.Count > 3)
                    {
                        builder.OpenElement(35, "div");
                        builder.AddAttribute(36, "class", "grid-col-4 grid-col-sm-12");
                        builder.OpenElement(37, "div");
                        builder.AddAttribute(38, "class", "menu-link-list");
                        foreach (var section in MenuList.Skip(1).Take(2))
                        {
                            var sectionlinks = (LinkItemList)section;
                            if (sectionlinks != null)
                            {
                                // These links have no onclick, so following one neither resets
                                // ShowMenu nor raises ShowMenuChanged.
                                RenderFragment<LinkItem> plainLink = linkItem => linkBuilder =>
                                {
                                    if (linkItem != null)
                                    {
                                        linkBuilder.OpenElement(0, "a");
                                        linkBuilder.AddAttribute(1, "href", linkItem.Href);
                                        linkBuilder.AddContent(2, linkItem.Title);
                                        linkBuilder.CloseElement();
                                    }
                                };

                                // The region is opened once per section with the same sequence
                                // number, which is allowed in a loop, and again isolates
                                // AddSection's numbering.
                                builder.OpenRegion(39);
                                AddSection(builder, SectionHeading(sectionlinks.LinkListHeading), sectionlinks.ToList(), plainLink);
                                builder.CloseRegion();
                            }
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    // The third column appears only from five sections on and shows just the
                    // section at index 4. With seven sections, indexes 5 and 6 are not rendered.
                    if (MenuList.Count > 4)
                    {
                        builder.OpenElement(60, "div");
                        builder.AddAttribute(61, "class", "grid-col-4 grid-col-sm-12");
                        builder.OpenElement(62, "div");
                        builder.AddAttribute(63, "class", "menu-link-list");
                        var lastSection = MenuList.Skip(4).First();
                        // This column takes its title from NavigationSection.Heading, while the
                        // first column uses LinkListHeading.
                        string headingText = lastSection.Heading;
                        var links = (LinkItemList)lastSection;
                        if (links != null)
                        {
                            RenderFragment<LinkItem> targetLink = linkItem => linkBuilder =>
                            {
                                if (linkItem != null)
                                {
                                    linkBuilder.OpenElement(0, "a");
                                    linkBuilder.AddAttribute(1, "href", linkItem.Href);
                                    // A link without Target opens in the same browsing context.
                                    linkBuilder.AddAttribute(2, "target", linkItem.Target != null ? linkItem.Target : "_self");
                                    linkBuilder.AddContent(3, linkItem.Title);
                                    linkBuilder.CloseElement();
                                }
                            };

                            builder.OpenRegion(64);
                            AddSection(builder, SectionHeading(headingText), links.ToList(), targetLink);
                            builder.CloseRegion();
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                // Closes row, container and col-70 in that order, matching the three opens above
                // the MenuList check.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(87, "div");
                builder.AddAttribute(88, "class", "button-container");
                // Both buttons default to a new LinkItem, so these checks skip a button only when
                // a parent passes null explicitly.
                if (UpperContactButton != null)
                {
                    builder.OpenComponent<Button>(89);
                    builder.AddAttribute(90, "ButtonText", UpperContactButton.Title);
                    builder.AddAttribute(91, "positionButton", ButtonPosition.center);
                    builder.AddAttribute(92, "Type", ButtonType.Primary);
                    // With forceLoad and replace both true, NavigateTo loads the page fresh from
                    // the server and replaces the current history entry instead of adding one.
                    builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(UpperContactButton.Href, true, true)));
                    builder.CloseComponent();
                }
                if (LowerLoginButton != null)
                {
                    builder.OpenComponent<Button>(94);
                    builder.AddAttribute(95, "ButtonText", LowerLoginButton.Title);
                    builder.AddAttribute(96, "positionButton", ButtonPosition.center);
                    // The login button uses the same centred position but the UnderlineLink style,
                    // so it looks like a link under the contact button.
                    builder.AddAttribute(97, "Type", ButtonType.UnderlineLink);
                    builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(LowerLoginButton.Href, true, true)));
                    builder.CloseComponent();
                }
                // Closes button-container and then the outer menu-and-search panel.
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Builds one collapsible section. The toggle sits on the right and shows a Material Icons
        /// add or remove glyph. The header is the given fragment, and the body is a LinkList that
        /// renders each item through itemTemplate. It numbers from 0, so callers wrap each call in
        /// a region.
        /// </summary>
        private static void AddSection(RenderTreeBuilder builder, RenderFragment header, List<LinkItem> items, RenderFragment<LinkItem> itemTemplate)
        {
            builder.OpenComponent<ExpandableContainer>(0);
            builder.AddAttribute(1, "LinkPosition", HorizontalPosition.Right);
            builder.AddAttribute(2, "ExpandContent", (RenderFragment)(expandBuilder => expandBuilder.AddMarkupContent(0, "<span class=\"material-icons\">add</span>")));
            builder.AddAttribute(3, "ContractContent", (RenderFragment)(contractBuilder => contractBuilder.AddMarkupContent(0, "<span class=\"material-icons\">remove</span>")));
            builder.AddAttribute(4, "ContentHeader", header);
            builder.AddAttribute(5, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<LinkList<LinkItem>>(0);
                contentBuilder.AddAttribute(2, "LinkItemList", items);
                contentBuilder.AddAttribute(3, "ChildContent", itemTemplate);
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment instead of rendering at once, so the text is captured now and
        /// rendered wherever the fragment is placed. Every section title becomes the same small,
        /// contrast-styled H2.
        /// </summary>
        private static RenderFragment SectionHeading(string text) => headingBuilder =>
        {
            headingBuilder.OpenComponent<Heading>(0);
            headingBuilder.AddAttribute(1, "Size", FontSize.Small);
            headingBuilder.AddAttribute(2, "Type", Heading.HeadingType.H2);
            headingBuilder.AddAttribute(3, "Style", VisualStyle.Contrast);
            headingBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, text)));
            headingBuilder.CloseComponent();
        };
    }
}
