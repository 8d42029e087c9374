/*
 * Carries one page of search results as read from the search API: the query, page, a count, totals
 * and the matching items.
 */
using Components.Prinoria.Models.Umbraco;
using System.Collections.Generic;
using System.Net.Http.Json;

namespace Components.Prinoria.Component
{
    public class SearchResult
    {
        public int Count { get; set; }
        public int Page { get; set; }
        public string Query { get; set; }
        public int TotalCount { get; set; }
        public IEnumerable<SearchResultItem> ResultItems { get; set; }
        public int TotalPages { get; set; }
    }
}
