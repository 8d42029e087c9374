// Stand-in for the sale system's (Winsure) REST API: R1 the sale process list, R2 the maintenance gate, R3 the model
// search and R4 the offer start, answered from data/sale/ (posted offers are kept in memory).
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using WinsureLibrary.RestModels.Validation;

namespace Stubs.Servers;

public static partial class StubServer
{
    private static readonly ConcurrentDictionary<int, JsonNode> Offers = new();
    private static int _lastOfferId;

    static partial void MapSale(WebApplication app, string dataDir)
    {
        JsonArray Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "sale", file))).AsArray();
        JsonNode Process(string salesprocessno) =>
            Read("saleprocesses.json").FirstOrDefault(p => p["salesprocessno"].ToString() == salesprocessno);

        // R1: every sale process.
        app.MapGet("/sale/saleprocesses", () => Results.Text(Read("saleprocesses.json").ToJsonString(), "application/json"));

        // R2: true when the data closes this kind of sale (or all sales) for the process (or for every process).
        app.MapGet("/sale/maintenance/isclosed", (string closeWhat, int purchProcess) =>
            Read("maintenance.json").Any(c =>
                ((string)c["closeWhat"] == "All" || (string)c["closeWhat"] == closeWhat)
                && (c["purchProcess"] == null || (int)c["purchProcess"] == purchProcess)));

        // R3: the models of the process's lookup function whose name holds every word of the query.
        app.MapGet("/sale/models", (string query, string salesprocessno) =>
        {
            var functions = Process(salesprocessno)?["input"].AsArray()
                .Select(i => (string)i["lookupfunction"]).Where(f => !string.IsNullOrEmpty(f)).ToList() ?? new List<string>();
            var words = (query ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return Results.Text(new JsonArray(Read("models.json")
                .Where(m => functions.Contains((string)m["lookupfunction"])
                            && words.All(w => ((string)m["DisplayName"]).Contains(w, StringComparison.OrdinalIgnoreCase)))
                .Select(m => (JsonNode)new JsonObject { ["modelno"] = (int)m["modelno"], ["DisplayName"] = (string)m["DisplayName"] })
                .ToArray()).ToJsonString(), "application/json");
        });

        // R4: checks the posted answers against the process; answers the offer's absolute address or the field errors.
        app.MapPost("/sale/offers", async (HttpRequest request) =>
        {
            var answers = (await JsonNode.ParseAsync(request.Body)).AsArray()
                .ToDictionary(a => (string)a["InputField"]["fieldname"], a => (string)a["value"] ?? "");
            var process = Process(answers.GetValueOrDefault("salesprocessno"));
            if (process == null)
                return Results.Json(new[] { new { FieldName = "salesprocessno", MessageText = "Okänd säljprocess" } }, new JsonSerializerOptions(), statusCode: 400);

            var errors = process["input"].AsArray()
                .Select(i => new { FieldName = (string)i["fieldname"], MessageText = Check(i, answers.GetValueOrDefault((string)i["fieldname"]) ?? "") })
                .Where(e => e.MessageText != null).ToList();
            if (errors.Any())
                return Results.Json(errors, new JsonSerializerOptions(), statusCode: 400);

            var id = Interlocked.Increment(ref _lastOfferId);
            Offers[id] = new JsonObject
            {
                ["offer"] = id,
                ["saleprocess"] = (string)process["name"],
                ["answers"] = new JsonObject(answers.Select(a => KeyValuePair.Create(a.Key, (JsonNode)a.Value))),
                ["query"] = request.QueryString.Value
            };
            return Results.Json($"{request.Scheme}://{request.Host}/sale/offers/{id}");

            string Check(JsonNode input, string value)
            {
                var min = (string)input["minvalue"];
                var max = (string)input["maxvalue"];
                if (value == "")
                    return (string)input["inputrule"] == "M" ? "Detta fält är obligatoriskt" : null;
                if ((string)input["validation"] == "regno")
                    return Read("vehicles.json").Any(v => string.Equals((string)v, value.Replace(" ", ""), StringComparison.OrdinalIgnoreCase))
                        ? null : $"Vi hittar inget fordon med registreringsnummer {value}";
                if ((string)input["validation"] == "orgno")
                {
                    try
                    {
                        _ = new Personnummer(value, Personnummer.Options.AllowAll);
                    }
                    catch (PersonnummerException)
                    {
                        return "Ogiltigt person- eller organisationsnummer";
                    }
                }
                var lookupvalues = input["lookupvalues"]?.AsArray();
                if (lookupvalues != null && lookupvalues.Count > 0 && !lookupvalues.Any(l => (string)l["value"] == value))
                    return "Ogiltigt val";
                switch ((string)input["datatype"])
                {
                    case "int" when !string.IsNullOrEmpty(min) || !string.IsNullOrEmpty(max):
                        return long.TryParse(value, out var number)
                               && (string.IsNullOrEmpty(min) || number >= long.Parse(min))
                               && (string.IsNullOrEmpty(max) || number <= long.Parse(max))
                            ? null : $"Ange ett värde mellan {min} och {max}";
                    case "date":
                        return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                               && date >= DateTime.Parse(min, CultureInfo.InvariantCulture) && date <= DateTime.Parse(max, CultureInfo.InvariantCulture)
                            ? null : $"Ange ett datum mellan {min} och {max}";
                    case "boolean":
                        return value is "true" or "false" ? null : "Ogiltigt värde";
                }
                return null;
            }
        });

        // The offer a started sale lands on.
        app.MapGet("/sale/offers/{id:int}", (int id) =>
            Offers.TryGetValue(id, out var offer) ? Results.Text(offer.ToJsonString(), "application/json") : Results.NotFound());
    }
}
