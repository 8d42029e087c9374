using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// One rule of a condition: the answer of the field with id Field compared to Value by Operator
/// (Is, IsNot, GreaterThen, LessThen, Contains, StartsWith, ...).
/// </summary>
public class Rule
{
    [JsonPropertyName("field")]
    public string Field { get; set; }

    [JsonPropertyName("operator")]
    public string Operator { get; set; }

    [JsonPropertyName("value")]
    public string Value { get; set; }
}
