/*
 * Renders a site footer as a hand-built render tree: a logo and two secondary buttons in a top
 * button block, followed by one link column per entry of FooterList. Each column holds a stack of
 * NavigationSection items, and each section becomes an ExpandableContainer. Its header is the
 * section heading and its body is a list of anchors. Nested RenderFragment lambdas build the
 * header, the link list and each link's text, and they capture the current section and link from
 * the loops. Element opens and closes must stay balanced: the four closes at the end match the
 * wrappers opened before the button block.
 */
using Radzen;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Primitives;
using System.ComponentModel;

namespace Components.Prinoria.Component
{
    public class Footer : ComponentBase
    {


        /// <summary>
        /// Appended after the fixed "footer footermain " classes on the inner wrapper div, so an
        /// empty value leaves only a trailing space.
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; } = "";
        [Parameter]
        public LinkItem UpperButton { get; set; }
        [Parameter]
        public LinkItem LowerButton { get; set; }
        /// <summary>
        /// Turned into the logo's link with new Uri, so it must be an absolute URI string or
        /// rendering throws UriFormatException.
        /// </summary>
        [Parameter]
        public string HostString { get; set; } = "https://dev.insurer.example";
        /// <summary>
        /// The outer list is the columns and each inner list is the sections stacked in one column;
        /// null or empty renders only the logo and buttons.
        /// </summary>
        [Parameter]
        public List<List<NavigationSection>>? FooterList { get; set; }
        [Parameter]
        public string LogoImg { get; set; }
        [Parameter]
        public Uri LogoNavigationUri { get; set; }
        [Parameter]
        public string LogoAltText { get; set; }
        [Parameter]
        public string Legend { get; set; }

        [Inject]
        private NavigationManager _navigation { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals rather than counters so the renderer's diff can
        /// match the same element across renders. Inside the loops each iteration reuses the same
        /// numbers, which is the usual pattern for repeated content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "footer");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "footer footermain " + UserClasses);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "footer-bg--primary");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "grid-row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "footer-buttons");

            builder.OpenComponent<SiteLogo>(9);
            builder.AddAttribute(10, "CssClass", "footer-logo");
            builder.AddAttribute(11, "LogoImg", LogoImg);
            builder.AddAttribute(12, "NavigationUri", new Uri(HostString));
            builder.AddAttribute(13, "Legend", Legend);
            builder.AddAttribute(14, "LogoImgAltText", LogoAltText);
            builder.CloseComponent();
            builder.AddMarkupContent(15, "\r\n\r\n                    ");

            builder.OpenComponent<Button>(16);
            // The null-conditional gives the button null text instead of throwing when no
            // UpperButton was passed; the whole LinkItem goes to ButtonHrefLink.
            builder.AddAttribute(17, "ButtonText", UpperButton?.Title);
            builder.AddAttribute(18, "positionButton", Button.ButtonPosition.center);
            builder.AddAttribute(19, "Type", Button.ButtonType.Secondary);
            builder.AddAttribute(20, "ButtonHrefLink", UpperButton);
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\r\n\r\n                    ");

            builder.OpenComponent<Button>(22);
            builder.AddAttribute(23, "ButtonText", LowerButton?.Title);
            builder.AddAttribute(24, "positionButton", Button.ButtonPosition.center);
            builder.AddAttribute(25, "Type", Button.ButtonType.Secondary);
            builder.AddAttribute(26, "ButtonHrefLink", LowerButton);
            builder.CloseComponent();
            // Closes only the footer-buttons div; grid-row, the background div, the wrapper and
            // the footer stay open so the link columns render as siblings of the button block
            // inside grid-row.
            builder.CloseElement();

            if (FooterList != null && FooterList.Count > 0)
            {
                foreach (List<NavigationSection> column in FooterList)
                {
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "footer-links");
                    foreach (NavigationSection colsection in column)
                    {
                        // Null entries in a column are skipped and produce no container div.
                        if (colsection == null)
                        {
                            continue;
                        }

                        builder.OpenElement(29, "div");
                        builder.AddAttribute(30, "class", "container");
                        builder.OpenComponent<ExpandableContainer>(31);
                        builder.AddAttribute(32, "RenderHtmlWhenClosed", true);
                        builder.AddAttribute(33, "IsExpandable", colsection.Expandable);
                        // DefaultOpen is the inverse of Expandable, so a section that cannot
                        // collapse starts open and a collapsible one starts closed;
                        // RenderHtmlWhenClosed is always passed as true.
                        builder.AddAttribute(34, "DefaultOpen", !colsection.Expandable);
                        builder.AddAttribute(35, "LinkPosition", HorizontalPosition.Right);
                        builder.AddAttribute(36, "ContentHeader", (RenderFragment)(headerBuilder =>
                        {
                            headerBuilder.OpenComponent<FontType>(37);
                            headerBuilder.AddAttribute(38, "Style", FontStyle.h2s);
                            headerBuilder.AddAttribute(39, "MarginBottom", MarginBottomStyle.zero);
                            headerBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                // The lambda captures colsection, a foreach variable and so fresh
                                // per iteration, so each header shows its own section's heading
                                // even though the fragment runs after the loop has finished.
                                textBuilder.AddContent(41, colsection.Heading);
                            }));
                            headerBuilder.CloseComponent();
                        }));
                        builder.AddAttribute(42, "Content", (RenderFragment)(contentBuilder =>
                        {
                            contentBuilder.OpenElement(43, "ul");
                            contentBuilder.AddAttribute(44, "class", "ul--link-list");
                            // Each RelatedLink becomes an li holding a FontType paragraph that
                            // wraps an anchor.
                            foreach (RelatedLink link in colsection.Links)
                            {
                                contentBuilder.OpenElement(45, "li");
                                contentBuilder.AddAttribute(46, "class", "li-link-item");
                                contentBuilder.OpenComponent<FontType>(47);
                                contentBuilder.AddAttribute(48, "Style", FontStyle.paragraph);
                                contentBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(linkBuilder =>
                                {
                                    linkBuilder.OpenElement(50, "a");
                                    linkBuilder.AddAttribute(51, "href", link.Link);
                                    // A null Target falls back to "_self", opening the link in the
                                    // same browsing context; Link and Caption are passed through
                                    // unchanged.
                                    linkBuilder.AddAttribute(52, "target", link.Target ?? "_self");
                                    linkBuilder.AddContent(53, link.Caption);
                                    linkBuilder.CloseElement();
                                }));
                                contentBuilder.CloseComponent();
                                contentBuilder.CloseElement();
                            }
                            contentBuilder.CloseElement();
                        }));
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            }

            // Closes grid-row, the footer-bg--primary div, the wrapper div and the footer element,
            // in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

    }
}
