using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// A page of a form definition; all visible pages are drawn on one screen.
/// </summary>
public class Page
{
    [JsonPropertyName("caption")]
    public string Caption { get; set; }

    [JsonPropertyName("condition")]
    public Condition Condition { get; set; }

    [JsonPropertyName("fieldsets")]
    public List<Fieldset> Fieldsets { get; set; }

    [JsonIgnore]
    public bool ConditionallyVisible { get; set; } = true;
}
