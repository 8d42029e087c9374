/*
 * Maps a maintenance content item onto classes for System.Text.Json. Its properties hold an email,
 * start and end times, a permanence flag, a rich-text tree and a list of info messages. Each info
 * message repeats that property set, but there the nested list and each message's settings are
 * typed dynamic.
 */
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco
{
    public class SiteMaintenance
    {
        /// <summary>
        /// Binds each property to its exact camel-case JSON key, and every class here follows the
        /// same pattern.
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("route")]
        public Route Route { get; set; }

        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("contentType")]
        public string ContentType { get; set; }

        [JsonPropertyName("properties")]
        public MaintenanceProperties Properties { get; set; }
    }

    public class MaintenanceProperties
    {
        [JsonPropertyName("infoMessagesBlockList")]
        public InfoMessagesBlockList InfoMessagesBlockList { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// Nullable, so an absent or null startTime stays null. A present value must be a date-time
        /// that System.Text.Json can parse, or deserialization throws.
        /// </summary>
        [JsonPropertyName("startTime")]
        public DateTime? StartTime { get; set; }

        [JsonPropertyName("endTime")]
        public DateTime? EndTime { get; set; }

        [JsonPropertyName("isPermanent")]
        public bool? IsPermanent { get; set; }

        [JsonPropertyName("text")]
        public MaintenanceText Text { get; set; }
    }

    public class InfoMessagesBlockList
    {
        [JsonPropertyName("items")]
        public List<InfoMessage> Items { get; set; }
    }

    public class InfoMessageContent
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("contentType")]
        public string ContentType { get; set; }

        [JsonPropertyName("properties")]
        public InfoMessageProperties Properties { get; set; }
    }

    public class InfoMessageProperties
    {
        /// <summary>
        /// System.Text.Json fills a dynamic property with a JsonElement, so nested messages here
        /// stay as raw JSON.
        /// </summary>
        [JsonPropertyName("infoMessagesBlockList")]
        public dynamic InfoMessagesBlockList { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("startTime")]
        public DateTime? StartTime { get; set; }

        [JsonPropertyName("endTime")]
        public DateTime? EndTime { get; set; }

        [JsonPropertyName("isPermanent")]
        public bool? IsPermanent { get; set; }

        [JsonPropertyName("text")]
        public MaintenanceText Text { get; set; }
    }

    public class InfoMessage
    {
        [JsonPropertyName("content")]
        public InfoMessageContent Content { get; set; }

        [JsonPropertyName("settings")]
        public dynamic Settings { get; set; }
    }

    /// <summary>
    /// Attributes is the member-less class in this namespace, so attribute values in the JSON are
    /// not kept.
    /// </summary>
    public class MaintenanceText
    {
        [JsonPropertyName("tag")]
        public string Tag { get; set; }

        [JsonPropertyName("attributes")]
        public Attributes Attributes { get; set; }

        [JsonPropertyName("elements")]
        public List<TextElement> Elements { get; set; }
    }

    /// <summary>
    /// Recursive: an element holds child elements and text sits on the leaves, so readers walk the
    /// tree to collect it.
    /// </summary>
    public class TextElement
    {
        [JsonPropertyName("tag")]
        public string Tag { get; set; }

        [JsonPropertyName("elements")]
        public List<TextElement> Elements { get; set; }

        [JsonPropertyName("text")]
        public string Text { get; set; }
    }
}
