using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// A group of fields of a page, laid out in columns.
/// </summary>
public class Fieldset
{
    [JsonPropertyName("caption")]
    public string Caption { get; set; }

    [JsonPropertyName("condition")]
    public Condition Condition { get; set; }

    [JsonPropertyName("columns")]
    public List<FieldsetColumn> Columns { get; set; }

    [JsonIgnore]
    public bool ConditionallyVisible { get; set; } = true;
}

/// <summary>
/// One column of a fieldset; its fields are read through FieldConverter.
/// </summary>
public class FieldsetColumn
{
    [JsonPropertyName("fields")]
    public List<Field> Fields { get; set; }
}
