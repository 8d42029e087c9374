/*
 * Holds the injected navigation manager, the search host and starting query parameters, and two
 * fixed Swedish heading strings for the search results page.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Component for displaying site search results.
    /// </summary>
    public partial class SiteSearchResultsPage : ComponentBase
    {
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;

        /// <summary>
        /// Defaults to a development host when the parent passes no value.
        /// </summary>
        [Parameter]
        public string HostString { get; set; } = "https://dev.site.example";

        /// <summary>
        /// Empty unless the parent supplies one.
        /// </summary>
        [Parameter]
        public string InitialQuery { get; set; } = "";

        private string Title { get; set; } = "Sökresultat";

        private string NoResultsTitle { get; set; } = "Din sökning gav inte några träffar";
    }
}
