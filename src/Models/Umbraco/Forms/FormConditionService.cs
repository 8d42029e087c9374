/*
 * Decides whether an Umbraco Forms fieldset or field is shown, from its attached condition and the
 * values already posted. Each rule names a source field by GUID, and its posted value is reduced
 * to a string and tested against the rule value with the named operator. That gives one boolean
 * per rule. LogicType combines the booleans, and an ActionType of "Hide" inverts the outcome.
 */
using System.Linq.Expressions;

namespace Components.Prinoria.Models.Umbraco.Forms
{
    public static class FormConditionService
    {
        /// <summary>
        /// Rules whose source field has no posted value are skipped rather than counted as false,
        /// so under "All" an unanswered field does not stop the fieldset from showing.
        /// </summary>
        public static bool ShouldShowFieldSet(Fieldset fieldSet, FormPost formPost, FormDefinition formDefinition)
        {
            // Without a condition the fieldset is visible, whatever was posted.
            if (fieldSet.Condition == null) return true;

            List<bool> rules = new List<bool>();
            // An empty post returns false before ActionType is read, so even a "Hide" condition
            // yields hidden here.
            if (formPost.Values.Count() == 0) return false;

            foreach (var rule in fieldSet.Condition.Rules)
            {
                // new Guid throws FormatException if rule.Field is not a GUID string, which ends
                // the whole evaluation.
                Guid fieldId = new Guid(rule.Field);

                var currentValue = formPost.GetValue(fieldId);
                var currentField = formDefinition.GetField(fieldId);

                // A null or empty value list adds nothing to rules, and only the first entry is
                // used.
                if (currentValue != null && currentValue.Count() > 0)
                {
                    var value = currentValue.First().Value.ToString();
                    // Calling ToString on a List<string> gives its type name, so list values are
                    // joined instead: ["red","blue"] becomes "red,blue".
                    if (currentValue.First().Value.GetType() == typeof(List<string>)) { value = string.Join(",", (List<string>)currentValue.First().Value); }

                    // LessThen and GreaterThen give false unless both sides parse as int, so value
                    // "7" against "10" makes LessThen true. For a multiple choice field, Is tests
                    // whether rule.Value contains the value, so "a" matches "a,b"; other fields
                    // need exact equality. Unknown operators give false.
                    bool result = rule.Operator switch
                    {
                        "ContainsIgnoreCase" => value.Contains(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "EndsWithIgnoreCase" => value.EndsWith(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "Contains" => value.Contains(rule.Value, StringComparison.InvariantCulture),
                        "EndsWith" => value.EndsWith(rule.Value, StringComparison.InvariantCulture),
                        "LessThen" => int.TryParse(value, out var v1) && int.TryParse(rule.Value, out var v2) && v1 < v2,
                        "NotContains" => !value.Contains(rule.Value, StringComparison.InvariantCulture),
                        "GreaterThen" => int.TryParse(value, out var v3) && int.TryParse(rule.Value, out var v4) && v3 > v4,
                        "Is" => currentField.Type.Name.ToLower() == "multiple choice" ? rule.Value.Contains(value) : value == rule.Value,
                        "IsNot" => currentField.Type.Name.ToLower() == "multiple choice" ? !rule.Value.Contains(value) : value != rule.Value,
                        "StartsWithIgnoreCase" => value.StartsWith(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "StartsWith" => value.StartsWith(rule.Value, StringComparison.InvariantCulture),
                        "NotContainsIgnoreCase" => !value.Contains(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        _ => false,
                    };

                    rules.Add(result);
                }
            }

            // An empty rules list gives true under "All" and false under "Any"; any other
            // LogicType gives true. Results [true,false] show under Any but not All.
            bool shouldShow = fieldSet.Condition.LogicType switch
            {
                "All" => rules.All(r => r == true),
                "Any" => rules.Any(r => r == true),
                _ => true
            };

            // The match is case-sensitive, and any other ActionType keeps the result unchanged.
            return fieldSet.Condition.ActionType == "Hide" ? !shouldShow : shouldShow;
        }

        /// <summary>
        /// Applies the same evaluation as ShouldShowFieldSet to the condition on a single field.
        /// </summary>
        public static bool ShouldShowField(Field field, FormPost formPost, FormDefinition formDefinition)
        {
            if (field.Condition == null) return true;

            List<bool> rules = new List<bool>();
            if (formPost.Values.Count() == 0) return false;

            foreach (var rule in field.Condition.Rules)
            {
                Guid fieldId = new Guid(rule.Field);

                var currentValue = formPost.GetValue(fieldId);
                var currentField = formDefinition.GetField(fieldId);

                if (currentValue != null && currentValue.Count() > 0)
                {
                    var value = currentValue.First().Value.ToString();
                    if (currentValue.First().Value.GetType() == typeof(List<string>)) { value = string.Join(",", (List<string>)currentValue.First().Value); }

                    bool result = rule.Operator switch
                    {
                        "ContainsIgnoreCase" => value.Contains(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "EndsWithIgnoreCase" => value.EndsWith(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "Contains" => value.Contains(rule.Value, StringComparison.InvariantCulture),
                        "EndsWith" => value.EndsWith(rule.Value, StringComparison.InvariantCulture),
                        "LessThen" => int.TryParse(value, out var v1) && int.TryParse(rule.Value, out var v2) && v1 < v2,
                        "NotContains" => !value.Contains(rule.Value, StringComparison.InvariantCulture),
                        "GreaterThen" => int.TryParse(value, out var v3) && int.TryParse(rule.Value, out var v4) && v3 > v4,
                        "Is" => currentField.Type.Name.ToLower() == "multiple choice" ? rule.Value.Contains(value) : value == rule.Value,
                        "IsNot" => currentField.Type.Name.ToLower() == "multiple choice" ? !rule.Value.Contains(value) : value != rule.Value,
                        "StartsWithIgnoreCase" => value.StartsWith(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        "StartsWith" => value.StartsWith(rule.Value, StringComparison.InvariantCulture),
                        "NotContainsIgnoreCase" => !value.Contains(rule.Value, StringComparison.InvariantCultureIgnoreCase),
                        _ => false,
                    };

                    rules.Add(result);
                }
            }

            bool shouldShow = field.Condition.LogicType switch
            {
                "All" => rules.All(r => r == true),
                "Any" => rules.Any(r => r == true),
                _ => true
            };

            return field.Condition.ActionType == "Hide" ? !shouldShow : shouldShow;
        }
    }
}
