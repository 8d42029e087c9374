/*
 * Renders page navigation for a PaginatedList as a list of link buttons. In numbered mode it shows
 * a previous arrow, one button per page and a next arrow. Otherwise it shows back and forward
 * arrows around a "current av total" label. Nothing is rendered unless there are at least two
 * pages. Every link comes from GeneratePageUrl, which clamps the page number and adds a page query
 * parameter. CreateButtonAttributes supplies the rel, aria-label and tabindex values for each
 * button.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Web;

namespace Components.Prinoria.Component
{
    public class Pagination<TItem> : ComponentBase
    {
        [Parameter]
        public string BaseUrl { get; set; }
        [Parameter]
        public PaginatedList<TItem> PaginatedList { get; set; }
        [Parameter]
        public string UserClasses { get; set; }
        [Parameter]
        public bool NumbersList { get; set; } = true;


        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private NavigationManager navman { get; set; }

        /// <summary>
        /// A null list gives zero pages, so the whole pager is skipped. CurrentPage reads PageIndex
        /// directly and is only reached after that check has passed.
        /// </summary>
        private int TotalPages => PaginatedList?.TotalPages ?? 0;

        private int CurrentPage => PaginatedList.PageIndex;


        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (TotalPages > 1)
            {
                __builder.OpenComponent<Prinoria.Component.Layout.Container>(0);
                __builder.AddAttribute(1, "UserClasses", $"pager {(NumbersList ? "list" : "")} {UserClasses}");
                __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenElement(3, "ul");
                    if (NumbersList)
                    {
                        __builder2.OpenElement(4, "li");
                        __builder2.OpenComponent<Button>(5);
                        __builder2.AddAttribute(6, "Type", Button.ButtonType.Invisible);
                        // The page number is clamped in GeneratePageUrl, so on page 1 this link
                        // points back to page 1. The button then gets the "inactive" class, and
                        // isActivePage is passed as true, which gives tabindex -1 instead of a
                        // prev link.
                        __builder2.AddAttribute(7, "ButtonHrefLink", GeneratePageUrl(CurrentPage - 1));
                        __builder2.AddAttribute(8, "UserClasses", $"pager-button page-left {(PaginatedList.HasPreviousPage ? "" : "inactive")}");
                        __builder2.AddAttribute(9, "extraAttributes", CreateButtonAttributes(isPrev: true, isNext: false, isActivePage: !PaginatedList.HasPreviousPage));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();


                        // Page numbers are 1-based, running from 1 through TotalPages. For
                        // example, with TotalPages 3 and CurrentPage 2, page 1 is marked prev,
                        // page 2 is the active page and page 3 is marked next.
                        for (int i = 1; i < TotalPages + 1; i++)
                        {
                            int pageNumber = i;  // To avoid closure capture issue
                            bool isActivePage = pageNumber == CurrentPage;
                            bool isPrev = pageNumber < CurrentPage;
                            // isPrev and isNext only choose the rel and aria-label values. For the
                            // active page neither is used, because CreateButtonAttributes checks
                            // isActivePage first.
                            bool isNext = pageNumber > CurrentPage;
                            __builder2.OpenElement(10, "li");
                            __builder2.OpenComponent<Button>(11);
                            __builder2.AddAttribute(12, "Type", Button.ButtonType.Invisible);
                            __builder2.AddAttribute(13, "UserClasses", $"pager-button {(isActivePage ? "activepage" : "")} ");
                            __builder2.AddAttribute(14, "ButtonHrefLink", GeneratePageUrl(pageNumber));
                            __builder2.AddAttribute(15, "ButtonText", pageNumber.ToString());
                            __builder2.AddAttribute(16, "extraAttributes", CreateButtonAttributes(isNext: isNext, isPrev: isPrev, isActivePage: isActivePage));
                            __builder2.CloseComponent();
                            __builder2.CloseElement();
                        }

                        __builder2.OpenElement(17, "li");
                        __builder2.OpenComponent<Button>(18);
                        __builder2.AddAttribute(19, "Type", Button.ButtonType.Invisible);
                        // Mirrors the previous arrow. On the last page the link is clamped to
                        // TotalPages and the button is marked inactive.
                        __builder2.AddAttribute(20, "ButtonHrefLink", GeneratePageUrl(CurrentPage + 1));
                        __builder2.AddAttribute(21, "UserClasses", $"pager-button page-right {(PaginatedList.HasNextPage ? "" : "inactive")}");
                        __builder2.AddAttribute(22, "extraAttributes", CreateButtonAttributes(isPrev: false, isNext: true, isActivePage: !PaginatedList.HasNextPage));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                    }
                    else if (!NumbersList)
                    {
                        // Compact mode puts the previous and next buttons inside ArrowNav
                        // wrappers, with a text label between them instead of page numbers.
                        __builder2.OpenElement(23, "li");
                        __builder2.OpenComponent<ArrowNav>(24);
                        __builder2.AddAttribute(25, "UserClasses", "back");
                        __builder2.AddAttribute(26, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<Button>(27);
                            __builder3.AddAttribute(28, "Type", Button.ButtonType.Invisible);
                            __builder3.AddAttribute(29, "ButtonHrefLink", GeneratePageUrl(CurrentPage - 1));
                            __builder3.AddAttribute(30, "UserClasses", $"pager-button page-left {(PaginatedList.HasPreviousPage ? "" : "inactive")}");
                            __builder3.AddAttribute(31, "extraAttributes", CreateButtonAttributes(isNext: false, isPrev: true, isActivePage: !PaginatedList.HasPreviousPage));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();

                        __builder2.OpenElement(33, "li");
                        __builder2.OpenComponent<Component.Layout.FontType>(34);
                        __builder2.AddAttribute(35, "Style", Prinoria.Models.FontStyle.paragraph700);
                        __builder2.AddAttribute(36, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            // A PageIndex of 0 is shown as 1. For example, PageIndex 0 and
                            // TotalPages 5 renders "1 av 5".
                            __builder3.AddContent(37, CurrentPage == 0 ? 1 : CurrentPage);
                            __builder3.AddContent(38, " av ");
                            __builder3.AddContent(39, TotalPages);
                        }));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();

                        __builder2.OpenElement(41, "li");
                        __builder2.OpenComponent<ArrowNav>(42);
                        __builder2.AddAttribute(43, "UserClasses", "forward");
                        __builder2.AddAttribute(44, "ChildContent", (RenderFragment)(__builder3 =>
                        {
                            __builder3.OpenComponent<Button>(45);
                            __builder3.AddAttribute(46, "Type", Button.ButtonType.Invisible);
                            __builder3.AddAttribute(47, "ButtonHrefLink", GeneratePageUrl(CurrentPage + 1));
                            __builder3.AddAttribute(48, "UserClasses", $"pager-button page-right {(PaginatedList.HasNextPage ? "" : "inactive")}");
                            __builder3.AddAttribute(49, "extraAttributes", CreateButtonAttributes(isNext: true, isPrev: false, isActivePage: !PaginatedList.HasNextPage));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }
        }

        /// <summary>
        /// The active page gets tabindex -1, which keeps it out of keyboard focus, and rel
        /// canonical. Otherwise isNext decides. Any call that is not next, including one with both
        /// flags false, gets the prev values.
        /// </summary>
        private Dictionary<string, object> CreateButtonAttributes(bool isPrev, bool isNext, bool isActivePage)
        {
            Dictionary<string, object> extraAttributes = new Dictionary<string, object>();
            if (isActivePage)
            {
                extraAttributes["aria-label"] = "nuvarande sida";
                extraAttributes["tabindex"] = "-1";
                extraAttributes["rel"] = "canonical";
            }
            else
            {
                if (isNext)
                {
                    extraAttributes["rel"] = "next";
                    extraAttributes["aria-label"] = "nästa sida";
                    extraAttributes["tabindex"] = "0";
                }
                else
                {
                    extraAttributes["rel"] = "prev";
                    extraAttributes["aria-label"] = "föregående sida";
                    extraAttributes["tabindex"] = "0";
                }
            }
            return extraAttributes;
        }

        private LinkItem GeneratePageUrl(int page)
        {
            // Clamps the page into the range 1 to TotalPages. With TotalPages 4, a request for 5
            // becomes 4 and a request for 0 becomes 1.
            page = Math.Max(1, Math.Min(page, TotalPages));

            // Page 1 links to BaseUrl unchanged, so the first page has no page parameter.
            var url = page == 1 ? BaseUrl : AddQueryStringParameter(BaseUrl, "page", page.ToString());
            // Target "_top" opens the link in the top-level browsing context rather than inside a
            // frame.
            return new LinkItem()
            {
                Href = url,
                Target = "_top"
            };
        }

        private string AddQueryStringParameter(string url, string key, string value)
        {
            // UriBuilder parses the whole URL, and the return value is the string form of the
            // resulting Uri.
            var uriBuilder = new UriBuilder(url);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query[key] = value;
            uriBuilder.Query = query.ToString();
            return uriBuilder.Uri.ToString();
        }
    }
}
