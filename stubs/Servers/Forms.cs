// Stand-in for the CMS's forms API (Umbraco Forms' headless API and the maker's customformsdata endpoint):
// form definitions from data/forms/{id}.json; posted entries are checked against their definition
// (required and pattern of the fields its conditions show) and kept in memory.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Stubs.Servers;

public static partial class StubServer
{
    static partial void MapForms(WebApplication app, string dataDir)
    {
        var entries = new ConcurrentDictionary<Guid, ConcurrentQueue<JsonNode>>();

        JsonNode Definition(Guid id)
        {
            var file = Path.Combine(dataDir, "forms", id + ".json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
        }

        app.MapGet("/umbraco/forms/api/v1/definitions/{id:guid}", (Guid id) =>
            Definition(id) is { } form ? Results.Text(form.ToJsonString(), "application/json") : Results.NotFound());

        app.MapPost("/umbraco/forms/api/v1/entries/{id:guid}", async (Guid id, HttpRequest request) =>
        {
            var form = Definition(id);
            if (form == null) return Results.NotFound();
            var entry = await JsonNode.ParseAsync(request.Body);
            var values = entry?["values"] as JsonObject ?? new JsonObject();

            var errors = new Dictionary<string, string[]>();
            foreach (var field in ShownFields(form, values))
            {
                var alias = (string)field["alias"];
                var value = Text(values[alias]);
                var unticked = value == "off" && ((string)field["type"]["name"])?.ToLower() is "checkbox" or "data consent";
                if ((bool?)field["required"] == true && (string.IsNullOrWhiteSpace(value) || unticked))
                    errors[alias] = new[] { (string)field["requiredErrorMessage"] };
                else if (!string.IsNullOrWhiteSpace(value) && values[alias] is JsonValue
                         && !string.IsNullOrEmpty((string)field["pattern"]) && !Regex.IsMatch(value, (string)field["pattern"]))
                    errors[alias] = new[] { (string)field["patternInvalidErrorMessage"] };
            }
            if (errors.Count > 0)
                return Results.Json(new { errors, status = 422, title = "The entry was not accepted." }, statusCode: 422);

            var entryId = Guid.NewGuid();
            entry["id"] = entryId.ToString();
            entry["apiKey"] = request.Headers["Api-Key"].ToString();
            entries.GetOrAdd(id, _ => new ConcurrentQueue<JsonNode>()).Enqueue(entry);
            return Results.StatusCode(202); // accepted, with no body
        });

        // The entries posted to a form, to read back what was stored.
        app.MapGet("/umbraco/forms/api/v1/entries/{id:guid}", (Guid id) =>
            Results.Text(new JsonArray(entries.GetValueOrDefault(id)?.Select(e => e.DeepClone()).ToArray() ?? []).ToJsonString(), "application/json"));

        app.MapGet("/customformsdata/api/{formId:guid}/{fieldId:guid}", (Guid formId, Guid fieldId) =>
            Definition(formId) is { } form && AllFields(form).FirstOrDefault(f => (Guid?)f["id"] == fieldId) is { } field
                ? Results.Text(field.ToJsonString(), "application/json")
                : Results.NotFound());
    }

    private static IEnumerable<JsonNode> AllFields(JsonNode form) =>
        form["pages"].AsArray().SelectMany(p => p["fieldsets"].AsArray()).SelectMany(s => s["columns"].AsArray())
            .SelectMany(c => c["fields"].AsArray());

    /// <summary>The fields whose page, fieldset and own conditions show them for these answers.</summary>
    private static IEnumerable<JsonNode> ShownFields(JsonNode form, JsonObject values) =>
        form["pages"].AsArray().Where(p => Shown(form, p, values))
            .SelectMany(p => p["fieldsets"].AsArray()).Where(s => Shown(form, s, values))
            .SelectMany(s => s["columns"].AsArray()).SelectMany(c => c["fields"].AsArray()).Where(f => Shown(form, f, values));

    /// <summary>
    /// Evaluates the condition of a page, fieldset or field: each rule compares the answer of its field (or that
    /// field's default value while the field is hidden) with the rule's value.
    /// </summary>
    private static bool Shown(JsonNode form, JsonNode element, JsonObject values)
    {
        var condition = element["condition"];
        if (condition == null) return true;
        var results = condition["rules"].AsArray().Select(rule =>
        {
            var source = AllFields(form).FirstOrDefault(f => (string)f["id"] == (string)rule["field"]);
            if (source == null) return false;
            var answer = Shown(form, source, values) ? Text(values[(string)source["alias"]]) : null;
            if (string.IsNullOrEmpty(answer)) answer = (string)source["settings"]?["defaultValue"];
            return !string.IsNullOrEmpty(answer) && Matches((string)rule["operator"], answer, (string)rule["value"] ?? "");
        }).ToList();
        var matched = (string)condition["logicType"] switch
        {
            "All" => results.All(r => r),
            "Any" => results.Any(r => r),
            _ => false
        };
        return (string)condition["actionType"] == "Hide" ? !matched : matched;
    }

    private static bool Matches(string op, string answer, string value)
    {
        var comparison = op.EndsWith("IgnoreCase") ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        return op.Replace("IgnoreCase", "") switch
        {
            "Is" => answer == value,
            "IsNot" => answer != value,
            "GreaterThen" => decimal.TryParse(answer, CultureInfo.InvariantCulture, out var a) && decimal.TryParse(value, CultureInfo.InvariantCulture, out var b) && a > b,
            "LessThen" => decimal.TryParse(answer, CultureInfo.InvariantCulture, out var c) && decimal.TryParse(value, CultureInfo.InvariantCulture, out var d) && c < d,
            "Contains" => answer.Contains(value, comparison),
            "NotContains" => !answer.Contains(value, comparison),
            "StartsWith" => answer.StartsWith(value, comparison),
            "NotStartsWith" => !answer.StartsWith(value, comparison),
            "EndsWith" => answer.EndsWith(value, comparison),
            "NotEndsWith" => !answer.EndsWith(value, comparison),
            _ => false
        };
    }

    /// <summary>A posted value as text; a list of answers (or files) joined by commas.</summary>
    private static string Text(JsonNode value) => value switch
    {
        null => null,
        JsonArray list => list.Count == 0 ? null : string.Join(",", list.Select(v => v is JsonValue ? v.ToString() : v.ToJsonString())),
        _ => value.ToString()
    };
}
