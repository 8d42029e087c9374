/*
 * Holds one form condition read from JSON: an action type and a logic type as plain strings, plus
 * the list of rules it combines.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

public class Condition
{
    [JsonPropertyName("actionType")]
    public string ActionType { get; set; }

    [JsonPropertyName("logicType")]
    public string LogicType { get; set; }
    
    [JsonPropertyName("rules")]
    public List<Rule> Rules { get; set; }
}
