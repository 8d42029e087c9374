/*
 * Carries a form submission: Values holds the alias-to-answer pairs sent as JSON, while the
 * unserialized fields map links each field id to a one-entry dictionary holding that same pair.
 * AddValue fills both, so a lookup by field id finds the alias through fields and then reads the
 * current answer from Values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

public class FormPost
{
    [JsonPropertyName("contentid")]
    public Guid ContentId { get; set; }
    
    [JsonPropertyName("culture")]
    public string Culture { get; set; }

    [JsonPropertyName("values")]
    public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
    
    [JsonIgnore]
    public Dictionary<Guid, Dictionary<string, object>> fields { get; set; } = new Dictionary<Guid, Dictionary<string, object>>();
    
    /// <summary>
    /// Dictionary.Add throws on a repeated key or field id, so each alias and each id can be added
    /// only once; use UpdateValue to change an answer.
    /// </summary>
    public void AddValue(string key, object value, Guid fieldId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(key, value);
        Values.Add(dic.Keys.First(), dic.Values.First());
        fields.Add(fieldId, dic);
    }

    public void RemoveValue(string key)
    {
        Values.Remove(key);
        var dictionaryToRemove = fields.FirstOrDefault(x => x.Value.First().Key == key);
        fields.Remove(dictionaryToRemove.Key);
    }

    /// <summary>
    /// Only Values changes here; the copy in fields keeps the first value, which GetValue(Guid)
    /// never returns because it reads the answer from Values.
    /// </summary>
    public void UpdateValue(string key, object value)
    {
        Values[key] = value;
    }

    public Dictionary<string, object>? GetValue(Field field)
    {      
        if (this == null) return null;
        return Values
            .Where(v => v.Key.ToLower() == field.Alias.ToLower())
            .ToDictionary(v => v.Key, v => v.Value);
    }
    
    public Dictionary<string, object>? GetValue(Guid fieldGuid)
    {
        if (this == null || fields.Count == 0) return null;
        try
        {
            // An unknown id gives a null Value, the Keys access then throws, and the catch below
            // turns that into a null result.
            var fieldFromGuid = fields.FirstOrDefault(x => x.Key == fieldGuid).Value;
            var key = fieldFromGuid.Keys.FirstOrDefault();
            return key != null ? Values
                .Where(v => v.Key.ToLower() == key.ToLower())
                .ToDictionary(v => v.Key, v => v.Value) : null;
        }
        catch (Exception)
        {
            // ignored
        }

        return null;
    }
}
