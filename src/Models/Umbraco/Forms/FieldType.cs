using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// The type of a field; FormBuilder chooses the component by its lower-cased Name, e.g. "short answer".
/// </summary>
public class FieldType
{
    [JsonPropertyName("name")]
    public string Name { get; set; }
}
