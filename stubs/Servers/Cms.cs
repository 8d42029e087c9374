// Stand-in for the CMS's headless API as the library calls it: the navigation (main, footer and additional, per page id),
// the site search over the CMS's pages, and the ratings proxy that filters, sorts and pages the customer reviews and
// computes their bottom line; answered from data/cms/. /sok stands for the CMS site's search results page and sends
// the browser on to the site that renders it (setting Cms:SiteUrl).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Stubs.Servers;

public static partial class StubServer
{
    static partial void MapCms(WebApplication app, string dataDir)
    {
        JsonNode Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "cms", file)));
        IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");
        IResult ForPage(string part, int pageId) =>
            Read("navigation.json")[part][pageId.ToString()] is JsonNode sections ? Json(sections) : Results.NotFound();

        app.MapGet("/umbraco/api/Headless/GetMainNavigation", () => Json(Read("navigation.json")["main"]));
        app.MapGet("/umbraco/api/Headless/GetFooterNavigation", (int pageId) => ForPage("footer", pageId));
        app.MapGet("/umbraco/api/Headless/GetAdditionalNavigation", (int pageId) => ForPage("additional", pageId));

        // Pages whose heading or description holds the query (any case), one page of them with the counts.
        IResult Search(string query, int page, int count)
        {
            var hits = Read("pages.json").AsArray()
                .Where(p => ((string)p["heading"] + " " + (string)p["description"]).Contains(query, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
            var items = hits.Skip((Math.Max(page, 1) - 1) * count).Take(count).Select(p => p.DeepClone()).ToArray();
            return Json(new JsonObject
            {
                ["count"] = items.Length,
                ["page"] = page,
                ["query"] = query,
                ["totalCount"] = hits.Count,
                ["totalPages"] = (int)Math.Ceiling(hits.Count / (double)count),
                ["resultItems"] = new JsonArray(items)
            });
        }
        app.MapGet("/search/api/{query}/{page:int}/{count:int}", (string query, int page, int count) => Search(query, page, count));
        app.MapGet("/search/api/{query}", (string query) => Search(query, 1, 10));

        app.MapGet("/sok", (HttpRequest request, IConfiguration config) =>
            Results.Redirect((config["Cms:SiteUrl"] ?? "http://127.0.0.1:5080") + "/search" + request.QueryString));

        // Reviews of one product ("yotpo_site_reviews" or 0: all) with the given scores (none or 0: all), sorted,
        // one page of them, and the bottom line of all that match.
        IResult Reviews(string productId, int[] scores, string sortBy, bool ascending, int perPage, int page)
        {
            var matching = Read("reviews.json").AsArray()
                .Where(r => productId is "yotpo_site_reviews" or "0" || r["product_id"].ToString() == productId)
                .Where(r => scores.Length == 0 || scores.Contains((int)r["score"]))
                .ToList();
            Func<JsonNode, object> key = sortBy == "date" ? r => (string)r["created_at"] : r => (int)r["score"];
            var sorted = ascending ? matching.OrderBy(key) : matching.OrderByDescending(key);
            var reviews = sorted.ThenByDescending(r => (string)r["created_at"])
                .Skip((Math.Max(page, 1) - 1) * perPage).Take(perPage).Select(r => r.DeepClone()).ToArray();
            var distribution = new JsonObject();
            for (int star = 1; star <= 5; star++)
                distribution[star.ToString()] = matching.Count(r => (int)r["score"] == star);
            return Json(new JsonObject
            {
                ["response"] = new JsonObject
                {
                    ["bottomline"] = new JsonObject
                    {
                        ["total_review"] = matching.Count,
                        ["average_score"] = matching.Count == 0 ? 0 : Math.Round(matching.Average(r => (int)r["score"]), 2),
                        ["star_distribution"] = distribution
                    },
                    ["pagination"] = new JsonObject { ["page"] = page, ["per_page"] = perPage, ["total"] = matching.Count },
                    ["reviews"] = new JsonArray(reviews)
                }
            });
        }

        app.MapGet("/umbraco/api/RatingsApi/GetProductRatingReview", (int productId, int perPage, int page, int star) =>
            Reviews(productId.ToString(), star == 0 ? Array.Empty<int>() : new[] { star }, "date", false, perPage, page));

        app.MapPost("/umbraco/api/RatingsApi/GetFilteredReviews", async (HttpRequest request, int perPage, int page) =>
        {
            var filter = await JsonNode.ParseAsync(request.Body);
            var sorting = filter["sortings"]?.AsArray().FirstOrDefault();
            return Reviews((string)filter["product_id"] ?? "yotpo_site_reviews",
                filter["scores"]?.AsArray().Select(s => (int)s).ToArray() ?? Array.Empty<int>(),
                (string)sorting?["sort_by"] ?? "date", (bool?)sorting?["ascending"] ?? false, perPage, page);
        });
    }
}
