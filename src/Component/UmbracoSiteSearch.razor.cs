/*
 * Renders a Blazor search box that sends its text to the injected Umbraco search API and shows the
 * hits as a default list, a custom template or a pager. Debounced typing, Enter and the search
 * button all lead to GetSearchResults. That method keeps the "q" value in the browser URL matched
 * to the text, then starts GetResults and stores its task in _isFetchingResults. BuildRenderTree
 * reads that task's completion, _searchResult and _hasSearched to choose between the loader, the
 * hits and the no-results message. On first render, a query that came in through
 * InitialSearchQuery starts a search before the JavaScript function SetCanonicalToCurrentUrl is
 * invoked.
 */
using Components.Prinoria.Models.Umbraco;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Text.RegularExpressions;
using System.Web;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Services;

namespace Components.Prinoria.Component
{
    public class UmbracoSiteSearch:ComponentBase
    {
        /// <summary>
        /// Set only in the GetSearchResults continuation, and only when ShowPager is true.
        /// BuildRenderTree loops over it for CustomItemTemplate and passes it to the pager, and
        /// both skip it while it is null.
        /// </summary>
        private PaginatedList<SearchResultItem> CurrentPaginatedList { get; set; }

        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Parameter]
        public string InitialSearchQuery { get; set; }

        [Inject]
        private IUmbracoAPI umbracoAPI { get; set; }

        [Parameter]
        public string HostString { get; set; } = "https://dev.portal.example";

        [Parameter]
        public bool AutoSearch { get; set; } = true;

        [Parameter]
        public bool GoToButton { get; set; } = true;

        [Parameter]
        public bool ShowResetAndAllResultsButtons { get; set; } = true;

        [Parameter]
        public bool ShowTotalHits { get; set; } = false;

        [Parameter]
        public int MinimumSearchCharacters { get; set; } = 3;

        [Parameter]
        public bool ShowPager { get; set; } = false;

        [Parameter]
        public bool ShowAllPagesButton { get; set; } = true;

        [Parameter]
        public int PageSize { get; set; } = 10;

        [Parameter]
        public RenderFragment<SearchResultItem> CustomItemTemplate { get; set; }

        [Parameter]
        public RenderFragment CustomNoResults { get; set; }

        [Parameter]
        public RenderFragment CustomTotalHitsText { get; set; }

        /// <summary>
        /// The current page's URL without its query, with the encoded text appended, handed to the
        /// pager. A page at /sok?q=old with the text "a b" gives /sok?q=a+b.
        /// </summary>
        private string BaseUrl => new Uri(navigationManager.Uri).GetLeftPart(UriPartial.Path) + "?q="+ HttpUtility.UrlEncode(_searchText);

        private async Task HandleSearchButton()
        {
            await GetSearchResults();
        }

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree, so SetFocus needs the component to
        /// have rendered at least once.
        /// </summary>
        TextField SearchTextInput { get; set; }

        public async Task SetFocus()
        {
            await SearchTextInput.SetFocus();
        }

        /// <summary>
        /// Used when auto-search text is below the minimum length: a fresh SearchResult drops the
        /// previous hits from the view.
        /// </summary>
        private void resetForm()
        {
            _searchResult = new SearchResult();
            _page = 0;
        }

        /// <summary>
        /// Only a true press searches, and it does so whatever AutoSearch and
        /// MinimumSearchCharacters are set to.
        /// </summary>
        private async Task HandleEnterSearch(bool Pressed)
        {
            if (Pressed == true)
            {
                EnterPressed = Pressed;
                await GetSearchResults();
            }
        }

        private async Task ValueChangedSearch(string value)
        {
            // The text is stored even with AutoSearch off, so a later Enter or button search uses
            // the latest input.
            _searchText = value;

            if (AutoSearch == true)
            {
                if (value.Length >= MinimumSearchCharacters)
                {
                    await GetSearchResults();
                } else
                {
                    resetForm();
                }

                // Re-renders so the go-to button, the loader and the hits follow the new text.
                this.StateHasChanged();
            }
        }

        private SearchResult _searchResult = new SearchResult();
        private bool EnterPressed = false;
        /// <summary>
        /// Gates the whole results block in BuildRenderTree. OnInitialized clears it, and so does
        /// the first-render search.
        /// </summary>
        private bool isPreRendering = true;
        private string _searchText = "";
        private int _page { get; set; }
        /// <summary>
        /// Starts out completed, so no loader shows before any search. BuildRenderTree uses
        /// IsCompleted to switch between the loader and the results.
        /// </summary>
        private Task _isFetchingResults = Task.CompletedTask;
        /// <summary>
        /// Kept false while a search runs, so the no-results message cannot appear for a pending
        /// search. The continuation in GetSearchResults sets it back to true.
        /// </summary>
        private bool _hasSearched = false;

        /// <summary>
        /// Ensures exactly one trailing slash is added. Result links drop their leading slash, so a
        /// host "h" and a link "/a/b" give "h/a/b".
        /// </summary>
        private string LinkHostString => HostString.EndsWith("/") ? HostString : HostString + "/";

        private void showAllResults()
        {
            // Forces a full page load of the host's search page, carrying the text and the current
            // result page.
            navigationManager.NavigateTo($"{HostString}/sok?q={HttpUtility.UrlEncode(_searchText)}&page={_searchResult.Page}", true);
        }

        private async Task GetSearchResults()
        {
            try
            {
                _hasSearched = false;

                var currentUrl = navigationManager.Uri;
                // Page number and "q" come from the current URL. A "q" that differs from the typed
                // text marks a new search.
                var currentPage = PaginationHelper.GetCurrentPageFromQuery(currentUrl);
                string currentSearchQuery = PaginationHelper.GetQueryString(navigationManager.Uri, "q");

                bool newSearch = _searchText != currentSearchQuery;

                if (newSearch)
                {
                    currentPage = 1;
                    // Generera den nya URL:en
                    var uriBuilder = new UriBuilder(currentUrl);
                    // The new query holds only "q", so any earlier page parameter is dropped along
                    // with everything else.
                    uriBuilder.Query = "q=" + HttpUtility.UrlEncode(_searchText);
                    // Navigates without forcing a reload and replaces the history entry, so each
                    // keystroke search does not add a back-button step.
                    navigationManager.NavigateTo(uriBuilder.ToString(), false, true);
                }

                // The task is stored before StateHasChanged, so that render sees it unfinished and
                // shows the loader.
                _isFetchingResults = GetResults(currentPage);

                StateHasChanged();

                // The continuation runs once GetResults has ended. It marks the search as done and
                // builds the pager data from whatever _searchResult now holds.
                await _isFetchingResults.ContinueWith((i) =>
                {
                    _hasSearched = true;
                    if (ShowPager == true)
                    {
                        // Built from the current page's items plus the total count, current page
                        // and page size, e.g. 10 items of 37 total on page 2.
                        CurrentPaginatedList = new PaginatedList<SearchResultItem>(_searchResult.ResultItems.ToList(), _searchResult.TotalCount, currentPage, PageSize);
                    }
                    // The continuation runs off the renderer's thread, so the render is dispatched.
                    InvokeAsync(StateHasChanged);
                });
            }
            catch
            {
                // An exception raised in this method empties the hits and re-renders, so stale
                // results are not left on screen.
                _searchResult = new SearchResult();
                this.StateHasChanged();
            }
        }

        private async Task GetResults(int page)
        {
            // A page of 0 is sent to the API as page 1.
            if (page == 0)
            {
                page = 1;
            }

            // The text is captured before the await, so the check below compares it with exactly
            // what was sent.
            var query = _searchText;
            var searchResult = await umbracoAPI.Search(query, page, PageSize, HostString);

            // A response for text that has since changed is dropped, so it cannot replace newer hits.
            if (query != _searchText)
            {
                return;
            }

            // A null response becomes an empty SearchResult, so rendering can read TotalCount and
            // ResultItems without null checks.
            _searchResult = searchResult == null ? new SearchResult() : searchResult;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs only on the first render. It searches only when _searchText is already set, and
            // the JavaScript call waits until that search has finished.
            if (firstRender)
            {
                if (!string.IsNullOrEmpty(_searchText))
                {
                    await GetSearchResults();
                    isPreRendering = false;
                }

                await jsRuntime.InvokeVoidAsync("SetCanonicalToCurrentUrl");
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        protected override void OnInitialized()
        {
            isPreRendering = false;
            if (!string.IsNullOrEmpty(InitialSearchQuery))
            {
                _searchText = InitialSearchQuery;
            }
            base.OnInitialized();
        }

        /// <summary>
        /// Each sequence number is a fixed constant that Blazor uses to diff renders. When editing,
        /// keep the numbers unique and never compute them in loops.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "menu--search-form");

            builder.OpenComponent<TextField>(2);
            builder.AddAttribute(3, "IgnoreBlur", true);
            builder.AddAttribute(4, "IgnorePresentAsValid", true);
            builder.AddAttribute(5, "IsValid", true);
            builder.AddAttribute(6, "Debounce", true);
            // The text field only receives the value. Changes come back through the debounced
            // callback below, not through a binding.
            builder.AddAttribute(7, "Value", _searchText);
            builder.AddAttribute(8, "TextChangedOnDebounceCallback", EventCallback.Factory.Create<string>(this, ValueChangedSearch));
            builder.AddAttribute(9, "floatingLabelText", "Sök");
            builder.AddAttribute(10, "EnterKeyPressed", EventCallback.Factory.Create<bool>(this, HandleEnterSearch));
            builder.AddAttribute(11, "iconImageUrl", "");
            builder.AddAttribute(12, "searchIcon", true);
            builder.AddComponentReferenceCapture(13, value => SearchTextInput = (TextField)value);
            builder.CloseComponent();

            // The go-to button appears only when there is non-blank text and GoToButton is on.
            if (!string.IsNullOrWhiteSpace(_searchText) && GoToButton)
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "menu--search-form-gotobutton");
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showAllResults));
                builder.CloseElement();
            }

            // Without auto-search this button is the click path to HandleSearchButton; Enter still
            // works as well.
            if (!AutoSearch)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "menu--search-form-enterbutton");
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleSearchButton));
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(20, "\r\n\r\n");

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "menu--search-results mb-50");

            if (!isPreRendering)
            {
                // This count also renders while a fetch is running, showing the previous total. A
                // count of 1 picks the singular word and any other count the plural.
                if (ShowTotalHits && _searchResult.TotalCount >= 0)
                {
                    builder.OpenComponent<FontType>(23);
                    builder.AddAttribute(24, "Style", FontStyle.paragraph700);
                    builder.AddAttribute(25, "ChildContent", (RenderFragment)(hitsBuilder =>
                    {
                        hitsBuilder.AddContent(26, _searchResult.TotalCount);
                        hitsBuilder.AddContent(27, " ");
                        hitsBuilder.AddContent(28, _searchResult.TotalCount == 1 ? "träff" : "träffar");
                    }));
                    builder.CloseComponent();
                }

                // Hits render only after the fetch has completed and at least one hit came back.
                if (_isFetchingResults.IsCompleted && _searchResult.TotalCount > 0)
                {
                    if (ShowTotalHits)
                    {
                        builder.OpenComponent<FontType>(29);
                        builder.AddAttribute(30, "Style", FontStyle.paragraph700);
                        builder.AddAttribute(31, "ChildContent", (RenderFragment)(hitsTextBuilder =>
                        {
                            // Without CustomTotalHitsText this second FontType is rendered empty.
                            if (CustomTotalHitsText != null)
                            {
                                hitsTextBuilder.AddContent(32, CustomTotalHitsText);
                            }
                        }));
                        builder.CloseComponent();
                    }

                    if (CustomItemTemplate == null)
                    {
                        builder.OpenElement(33, "ul");
                        builder.AddAttribute(34, "class", "menu--search-results--list");
                        foreach (var item in _searchResult.ResultItems)
                        {
                            // A Replace count of 1 removes only the first "/", so "/om/oss/"
                            // becomes "om/oss/" before LinkHostString is prepended.
                            var firstSlash = new Regex("/");
                            string relativeLink = firstSlash.Replace(item.Link, string.Empty, 1);

                            builder.OpenElement(35, "li");
                            builder.OpenElement(36, "a");
                            builder.AddAttribute(37, "href", LinkHostString + relativeLink);

                            builder.OpenComponent<FontType>(38);
                            builder.AddAttribute(39, "Style", FontStyle.paragraph700);
                            builder.AddAttribute(40, "ChildContent", (RenderFragment)(headingBuilder =>
                            {
                                headingBuilder.AddContent(41, item.Heading);
                            }));
                            builder.CloseComponent();

                            builder.AddMarkupContent(42, "\r\n                                ");

                            builder.OpenComponent<FontType>(43);
                            builder.AddAttribute(44, "Style", FontStyle.paragraphSmall);
                            builder.AddAttribute(45, "ChildContent", (RenderFragment)(descriptionBuilder =>
                            {
                                descriptionBuilder.AddContent(46, item.Description);
                            }));
                            builder.CloseComponent();

                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                    else
                    {
                        if (CurrentPaginatedList != null)
                        {
                            // Template items come from CurrentPaginatedList rather than from
                            // _searchResult.ResultItems.
                            foreach (var resultItem in CurrentPaginatedList)
                            {
                                builder.AddContent(47, CustomItemTemplate(resultItem));
                            }
                        }
                    }

                    if (ShowAllPagesButton)
                    {
                        builder.OpenComponent<Button>(48);
                        builder.AddAttribute(49, "Type", Button.ButtonType.SecondaryPiller);
                        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showAllResults));
                        builder.AddAttribute(51, "ChildContent", (RenderFragment)(buttonBuilder =>
                        {
                            buttonBuilder.AddMarkupContent(52, "Visa alla träffar");
                        }));
                        builder.CloseComponent();
                    }
                }

                // Needs a finished search, zero hits and non-blank text, so an empty box never
                // shows the no-results message.
                if (_searchResult.TotalCount < 1 && _hasSearched && !string.IsNullOrWhiteSpace(_searchText))
                {
                    if (CustomNoResults != null)
                    {
                        builder.AddContent(53, CustomNoResults);
                    }
                    else
                    {
                        builder.OpenElement(54, "div");
                        builder.AddAttribute(55, "class", "menu--search-results--error-message");

                        builder.OpenComponent<FontType>(56);
                        builder.AddAttribute(57, "Style", FontStyle.paragraph700);
                        builder.AddAttribute(58, "ChildContent", (RenderFragment)(titleBuilder =>
                        {
                            titleBuilder.AddContent(59, "Hoppsan!");
                        }));
                        builder.CloseComponent();

                        builder.AddMarkupContent(60, "\r\n                    ");

                        builder.OpenComponent<FontType>(61);
                        builder.AddAttribute(62, "Style", FontStyle.paragraphSmall);
                        builder.AddAttribute(63, "ChildContent", (RenderFragment)(messageBuilder =>
                        {
                            messageBuilder.AddMarkupContent(64, "\r\n                        Din sökning gav tyvärr ingen träff. Prova igen!\r\n                    ");
                        }));
                        builder.CloseComponent();

                        builder.CloseElement();
                    }
                }
            }

            // Sits outside the isPreRendering gate and shows while the stored task is unfinished
            // and there is text.
            if (!_isFetchingResults.IsCompleted && !string.IsNullOrWhiteSpace(_searchText))
            {
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "menu--search-results--loader");
                builder.OpenElement(67, "p");
                builder.AddMarkupContent(68, "Söker efter \"");
                builder.AddContent(69, _searchText);
                builder.AddContent(70, "\" ...");
                builder.CloseElement();
                builder.CloseElement();
            }

            if (_isFetchingResults.IsCompleted && _searchResult.TotalCount > 0 && ShowPager)
            {
                // The pager appears only when ShowPager is on, there are hits, and the result
                // spans more than one page.
                if (_searchResult.TotalPages > 1)
                {
                    builder.OpenComponent<Pagination<SearchResultItem>>(71);
                    builder.AddAttribute(72, "NumbersList", true);
                    builder.AddAttribute(73, "BaseUrl", BaseUrl);
                    builder.AddAttribute(74, "PaginatedList", CurrentPaginatedList);
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }
    }
}
