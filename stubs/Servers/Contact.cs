// Stand-in for the contact centre's backend (queues, opening hours, chat properties, call-backs) that the
// contact pages call at PuzzelData.AppAuthUrl, and for the contact centre's call-back address of ContactButtons.
// It answers from data/contact/ (read on every request, so a changed file changes the answers) and the clock.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Stubs.Servers;

public static partial class StubServer
{
    static partial void MapContact(WebApplication app, string dataDir)
    {
        string dir = Path.Combine(dataDir, "contact");
        JsonNode Read(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, name)));
        var callbacks = new ConcurrentQueue<Dictionary<string, string>>();
        int lastId = 0;

        // Every queue of the customer, with its live figures.
        app.MapGet("/Chat/getQueues", () => Results.Json(new { code = 0, result = Read("queues.json") }));

        // "Öppet" when the clock falls inside the time key's hours for today, otherwise "Stängt";
        // an unknown customer or time key gets the backend's error object.
        app.MapGet("/Chat/getChatTimeData", (string customerKey, string timeKey) =>
        {
            var hours = Read("openinghours.json");
            var days = customerKey == (string)hours["customerKey"] ? hours["timeKeys"]?[timeKey ?? ""] : null;
            if (days == null)
                return Results.Json(new { Ok = false, ErrorName = "UnknownTimeKey", ErrorMessage = $"No time key {timeKey} for customer {customerKey}" }, new JsonSerializerOptions());
            var now = DateTime.Now;
            int minute = now.Hour * 60 + now.Minute;
            bool open = days[now.DayOfWeek.ToString()]?.AsArray().Select(span => ((string)span).Split('-'))
                .Any(span => Minutes(span[0]) <= minute && minute < Minutes(span[1])) ?? false;
            return Results.Json(open ? "Öppet" : "Stängt");
        });

        // The named chat properties (comma-separated), or all of them when none are named.
        app.MapGet("/Chat/getChatProperties", (string propertyString) =>
        {
            var properties = Read("chatproperties.json").AsObject();
            var names = (propertyString ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return Results.Json(names.Length == 0 ? properties : names.Where(properties.ContainsKey).ToDictionary(n => n, n => properties[n]));
        });

        // The keys of the maker's app for the chat and the call-back.
        app.MapGet("/Chat/callbackChatConfig", () => Results.Json(Read("chatconfig.json")));

        // The call-back request of ContactModuleService.AddCallback (fields in the query and the form).
        app.MapPost("/Chat/addChatCallback", async (HttpRequest request) =>
        {
            var fields = request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
            foreach (var f in (await request.ReadFormAsync())) fields[f.Key] = f.Value.ToString();
            return Results.Text(StoreCallback(fields, "customerKey", "accessPoint", "queueKey", "callbackNumber"));
        });

        // The call-back request ContactButtons posts to the contact centre.
        app.MapPost("/contactcentre5/cow.aspx", async (HttpRequest request) =>
        {
            var fields = (await request.ReadFormAsync()).ToDictionary(f => f.Key, f => f.Value.ToString());
            string answer = StoreCallback(fields, "customerKey", "queueKey", "callbackNumber");
            return answer.StartsWith("OK") ? Results.Text(answer) : Results.BadRequest(answer);
        });

        // The contact centre's web-chat script (InitChat).
        app.MapGet("/chat/puzzel-chat.js", () => Results.File(Path.Combine(dir, "puzzel-chat.js"), "text/javascript"));

        // The stored call-backs, newest last.
        app.MapGet("/Chat/callbacks", () => Results.Json(callbacks));

        string StoreCallback(Dictionary<string, string> fields, params string[] required)
        {
            var missing = required.Where(r => string.IsNullOrEmpty(fields.GetValueOrDefault(r))).ToList();
            if (missing.Count > 0)
                return "ERROR,missing " + string.Join(",", missing);
            if (fields["customerKey"] != (string)Read("openinghours.json")["customerKey"])
                return "ERROR,unknown customerKey";
            int id = Interlocked.Increment(ref lastId);
            fields["id"] = id.ToString();
            callbacks.Enqueue(fields);
            return $"OK,{id},queue";
        }
    }

    /// <summary>Minutes since midnight of "HH:mm" ("24:00" is the end of the day).</summary>
    static int Minutes(string time)
    {
        var parts = time.Split(':');
        return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
    }
}
