using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Components.Prinoria.Component.Blocks.Collection_Page
{
    /// <summary>
    /// the CategoryChildren razor component code (the HTMl part).
    /// </summary>
    public class CategoryChildren : ComponentBase
    {
        /// <summary>
        /// method to take the amount (the range) of articles.
        /// </summary>
        private PaginatedList<ArticleCard> CurrentPaginatedList { get; set; }

        /// <summary>
        /// create list of all the article cards.
        /// </summary>
        [Parameter]
        public List<ArticleCard>? ArticleCards { get; set; }

        /// <summary>
        /// should the pagination apply.
        /// </summary>
        [Parameter]
        public bool PaginationEnabled { get; set; }

        /// <summary>
        /// how many articles being shown.
        /// </summary>
        [Parameter]
        public int PageSize { get; set; }

        /// <summary>
        /// the current page url without query, used as base url for the pagination.
        /// </summary>
        private string BaseUrl => new Uri(navman.Uri).GetLeftPart(UriPartial.Path) ?? "";

        /// <summary>
        /// method to be able to use the js call (which is in a js file) for canonical src for images.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// the ui navigation.
        /// </summary>
        [Inject]
        private NavigationManager navman { get; set; }


        /// <summary>
        /// renders the article cards and the pagination.
        /// </summary>
        /// <param name="builder">the render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are shared with RenderArticleCard and RenderIngress, which use 13
            // to 34, so this method jumps to 35 for the pagination. New frames in any of these
            // methods need numbers that do not collide.
            builder.OpenComponent<Container>(0);
            builder.AddAttribute(1, "UserClasses", "articles block-margin");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // CurrentPaginatedList is only set in OnInitializedAsync. Parameter changes after
                // the first render therefore do not recompute the page. It is null for a category
                // without articles.
                foreach (var articleCard in CurrentPaginatedList ?? Enumerable.Empty<ArticleCard>())
                {
                    content.OpenElement(3, "a");
                    content.AddAttribute(4, "href", articleCard.Url);
                    content.AddAttribute(5, "target", "_top");
                    content.OpenComponent<Panel>(6);
                    // The pill shows only when PillText is neither null nor empty. The colour is
                    // always red.
                    content.AddAttribute(7, "PillVisible", !string.IsNullOrEmpty(articleCard.PillText));
                    content.AddAttribute(8, "PanelPillText", articleCard.PillText);
                    content.AddAttribute(9, "PanelPillColor", PillColour.red);
                    content.AddAttribute(10, "UserClasses", "articlecard category");
                    content.AddAttribute(11, "PanelBackgroundColor", BackgroundColor.white);
                    content.AddAttribute(12, "ChildContent", (RenderFragment)(card => RenderArticleCard(card, articleCard)));
                    content.CloseComponent();
                    content.CloseElement();
                }

                if (PaginationEnabled)
                {
                    content.OpenComponent<Pagination<ArticleCard>>(35);
                    // BaseUrl drops the query and fragment, so the pagination builds its page
                    // links on the bare path.
                    content.AddAttribute(36, "BaseUrl", BaseUrl);
                    content.AddAttribute(37, "PaginatedList", CurrentPaginatedList);
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// renders the title, the shortened ingress and the image of an article card.
        /// </summary>
        /// <param name="builder">the render tree builder.</param>
        /// <param name="articleCard">the article to render.</param>
        private static void RenderArticleCard(RenderTreeBuilder builder, ArticleCard articleCard)
        {
            builder.OpenComponent<Container>(13);
            builder.AddAttribute(14, "UserClasses", "content");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FontType>(16);
                content.AddAttribute(17, "Style", FontStyle.h2m);
                content.AddAttribute(18, "MarginBottom", MarginBottomStyle.M);
                content.AddAttribute(19, "ChildContent", (RenderFragment)(title => title.AddContent(20, (MarkupString)articleCard.Title)));
                content.CloseComponent();
                content.AddMarkupContent(21, "\r\n                        ");
                content.OpenComponent<Container>(22);
                content.AddAttribute(23, "ChildContent", (RenderFragment)(ingressContent => RenderIngress(ingressContent, articleCard)));
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(28, "\r\n                    ");
            builder.OpenComponent<Container>(29);
            builder.AddAttribute(30, "UserClasses", "image");
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(image =>
            {
                // Cards without an image URL still get the image container, which is left empty.
                // Image itself must be non-null, or this line throws.
                if (!string.IsNullOrEmpty(articleCard.Image.ImageUrl))
                {
                    image.OpenElement(32, "img");
                    image.AddAttribute(33, "src", articleCard.Image.ImageUrl);
                    image.AddAttribute(34, "alt", articleCard.Image.ImageAltTag);
                    image.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// renders the first ingress item, cut to 200 characters.
        /// </summary>
        /// <param name="builder">the render tree builder.</param>
        /// <param name="articleCard">the article to take the ingress from.</param>
        private static void RenderIngress(RenderTreeBuilder builder, ArticleCard articleCard)
        {
            string ingress = "";
            try
            {
                int maxLength = 200;
                // First() throws on an empty Ingress list, and the catch below turns that into an
                // empty ingress. FirstOrDefault would not throw, but the catch covers it anyway.
                var firstIngress = articleCard?.Ingress?.First()?.ContentAsMarkup.ToString();
                if (firstIngress != null)
                {
                    // A longer ingress has its tags removed and the cut counts characters of the
                    // plain text, so no HTML tag is split. A 250-character text becomes its first
                    // 200 characters plus "...".
                    if (firstIngress.Length > maxLength)
                    {
                        var plainIngress = WebUtility.HtmlDecode(Regex.Replace(firstIngress, "<[^>]*>", ""));
                        ingress = plainIngress.Length > maxLength ? WebUtility.HtmlEncode(plainIngress.Substring(0, maxLength)) + "..." : firstIngress;
                    }
                    else
                    {
                        ingress = firstIngress;
                    }
                }
            }
            catch (Exception)
            {
            }

            builder.OpenComponent<FontType>(24);
            builder.AddAttribute(25, "Style", FontStyle.paragraph);
            // The ingress is rendered as raw HTML; a shortened ingress is encoded plain text.
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, (MarkupString)ingress)));
            builder.CloseComponent();
        }

        /// <summary>
        /// takes the current page of articles from the query string.
        /// </summary>
        /// <returns>the initialization task.</returns>
        protected override Task OnInitializedAsync()
        {
            // The page number is read from the query at init. PageSize and ArticleCards must
            // already be set, which holds because parameters are assigned before
            // OnInitializedAsync.
            CurrentPaginatedList = PaginatedList<ArticleCard>.CurrentPageFromQueryString(ArticleCards, PageSize, navman.Uri);
            return base.OnInitializedAsync();
        }


        /// <summary>
        /// call js method for canonical src.
        /// </summary>
        /// <param name="firstRender">first render</param>
        /// <returns>the render task.</returns>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The JS call runs only once, after the first render, because JS interop is not
            // available before the component has rendered. Later query changes on the same
            // component instance do not update the canonical link.
            if (firstRender)
            {
                // Call the JS method to set the canonical URL
                await JSRuntime.InvokeVoidAsync("SetCanonicalToCurrentUrl");
            }
        }

    }
}
