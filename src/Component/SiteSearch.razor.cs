/*
 * Provides a site search box. Debounced text from a TextField triggers an HTTP GET against the
 * search API under HostString, and the returned SearchResult is rendered as a list of links
 * followed by a button to the full results page. Requests go out only for text longer than three
 * characters. While a fetch runs or after one fails, the list is hidden and a loading line or
 * error message shows instead. A reset button clears text and hits, and showAllResults leaves the
 * app for the host's results page.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Components.Prinoria.Models.Umbraco;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System;
using Microsoft.Extensions.Primitives;
using System.Net.Http.Formatting;
using System.Web;

namespace Components.Prinoria.Component
{
    public class SiteSearch : ComponentBase
    {
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }

        /// <summary>
        /// Both the API path and the results path are appended starting with "/", so a value ending
        /// in "/" produces a double slash.
        /// </summary>
        [Parameter]
        public string HostString { get; set; } = "https://www.insurer.example";

        private string _searchText = "";
        /// <summary>
        /// The last response kept by ValueChangedSearch. resetForm clears it.
        /// </summary>
        private SearchResult _searchResult;
        bool _isFetchingResults = false;
        bool _errorSearching = false;


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "menu--search-form");

            // Debounced text goes to ValueChangedSearch, while ValueChanged keeps _searchText in
            // step on every change.
            builder.OpenComponent<TextField>(2);
            builder.AddAttribute(3, "Debounce", true);
            builder.AddAttribute(4, "Disabled", false);
            builder.AddAttribute(5, "iconImageUrl", "/_content/Components.Prinoria/images/Sök.svg");
            builder.AddAttribute(6, "TextChangedOnDebounceCallback", EventCallback.Factory.Create<string>(this, ValueChangedSearch));
            builder.AddAttribute(7, "floatingLabelText", "Sök...");
            builder.AddAttribute(8, "Value", _searchText);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => _searchText));
            builder.CloseComponent();

            // The reset and go-to buttons exist only while the text is non-blank.
            if (!string.IsNullOrWhiteSpace(_searchText))
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "menu--search-form-resetbutton");
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, resetForm));
                builder.CloseElement();

                builder.AddMarkupContent(14, "\r\n        ");

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "menu--search-form-gotobutton");
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showAllResults));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(18, "\r\n\r\n");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "menu--search-results mb-50");

            // Hits are hidden during a fetch and after an error, so stale hits do not show beside
            // the loader or the message.
            if (_searchResult?.ResultItems != null && !_errorSearching && !_isFetchingResults)
            {
                builder.OpenElement(21, "ul");
                builder.AddAttribute(22, "class", "menu--search-results--list");
                foreach (SearchResultItem resultItem in _searchResult?.ResultItems)
                {
                    builder.OpenElement(23, "li");
                    builder.AddAttribute(24, "class");
                    builder.OpenElement(25, "a");
                    // Each hit links to its own Link, with the heading and description separated
                    // by a line break.
                    builder.AddAttribute(26, "href", resultItem.Link);
                    builder.AddContent(27, resultItem.Heading);
                    builder.AddMarkupContent(28, "<br>");
                    builder.AddContent(29, resultItem.Description);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.AddMarkupContent(30, "\r\n        ");

                builder.OpenElement(31, "button");
                builder.AddAttribute(32, "class", "btn btn-primary btn-rounded btn-medium btn-text-center btn-opaque ripple");
                builder.AddAttribute(33, "value", "");
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showAllResults));
                builder.AddContent(35, "Visa alla resultat");
                builder.CloseElement();
            }

            if (_isFetchingResults)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "menu--search-results--loader");
                builder.AddMarkupContent(38, "\r\n            Searching for \"");
                builder.AddContent(39, _searchText);
                builder.AddMarkupContent(40, "\" ...\r\n        ");
                builder.CloseElement();
            }

            if (_errorSearching)
            {
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "menu--search-results--error-message");
                builder.AddMarkupContent(43, "\r\n            There was an error searching for \"");
                builder.AddContent(44, _searchText);
                builder.AddMarkupContent(45, "\". Please try again.\r\n        ");
                builder.CloseElement();
            }
            builder.CloseElement();
        }


        /// <summary>
        /// Clears both flags for every debounced value. "abcd" has 4 characters, more than 3, so it
        /// sends a GET to HostString + "/search/api/abcd". "abc" sends nothing and leaves the
        /// earlier hits on screen.
        /// </summary>
        private async Task ValueChangedSearch(string value)
        {
            _searchText = value;
            _errorSearching = false;
            _isFetchingResults = false;

            if (value.Length > 3)
            {
                _isFetchingResults = true;

                try
                {
                    // EscapeDataString keeps characters such as "/" or "?" in the text from
                    // changing the request path.
                    var response =              await httpClient.GetAsync(HostString + "/search/api/" + Uri.EscapeDataString(_searchText));                   
                    // ReadAsAsync from System.Net.Http.Formatting deserializes the body with the
                    // default media-type formatters.
                    var searchResult = await response.Content.ReadAsAsync<SearchResult>();

                    // A response for text that has since changed is dropped, so it cannot replace
                    // newer hits.
                    if (value != _searchText)
                    {
                        return;
                    }
                    _searchResult = searchResult;

                    // The loader stays up for one more second after the hits are stored. Only then
                    // does clearing _isFetchingResults let the list render.
                    await Task.Delay(1000);
                }
                catch (Exception)
                { 
                    // Any failure, network or deserialization, shows the error message for the
                    // current text.
                    _errorSearching = true;
                }
                _isFetchingResults = false;

            }
           

           
        }


        /// <summary>
        /// Clearing _searchText empties the bound TextField on the next render and hides both
        /// buttons.
        /// </summary>
        private void resetForm()
        {
            _searchText     = "";
            _searchResult   = null;
        }

        public class SiteSearchModel
        {
            public string SearchText { get; set; }
        }

        private SiteSearchModel siteSearchModel = new SiteSearchModel();


        /// <summary>
        /// Forces a full page load of the host's results page for the current text.
        /// </summary>
        void showAllResults()
        {
            // UrlEncode turns spaces into "+", so "red car" becomes q=red+car.
            navigationManager.NavigateTo($"{HostString}/sok?q={HttpUtility.UrlEncode(_searchText)}", true);
        }
    }
}
