using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// One choice of a dropdown, multiple or single choice field: Value is posted, Caption is shown.
/// </summary>
public class PreValue
{
    [JsonPropertyName("value")]
    public string Value { get; set; }

    [JsonPropertyName("caption")]
    public string Caption { get; set; }
}
