using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// The body the CMS answers to a posted entry; Errors lists messages by field alias when it rejects it.
/// </summary>
public class FormResponse
{
    [JsonPropertyName("errors")]
    public Dictionary<string, List<string>> Errors { get; set; }
}
