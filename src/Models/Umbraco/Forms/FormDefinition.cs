/*
 * Holds a form's pages, fieldsets, columns and fields as read from JSON, together with a FormPost
 * holding the answers. Setting Id creates a fresh PostData, and InitializeForm then posts default
 * values and evaluates display conditions, fields first, then fieldsets, then pages.
 * UpdateFormData stores or removes one answer and reruns the same three condition passes. Each
 * condition reads another field's answer, or that field's default when the answer is absent or the
 * source is hidden, and combines its rule results with All or Any, inverted for Hide.
 * FormValidates fills RequiredFieldNames and InvalidFields from the current answers and visibility
 * flags.
 */
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

public class FormDefinition
{

    /// <summary>
    /// Backing store for Id, written only through the Id setter.
    /// </summary>
    private Guid _id { get; set; }
    [JsonPropertyName("disableDefaultStylesheet")]
    public bool DisableDefaultStylesheet { get; set; }

    [JsonPropertyName("fieldIndicationType")]
    public string FieldIndicationType { get; set; }

    [JsonPropertyName("hideFieldValidation")]
    public bool HideFieldValidation { get; set; }

    [JsonPropertyName("id")]
    public Guid Id
    {
        get
        {
            return _id;
        }

        // Every assignment replaces PostData with a new FormPost, so answers gathered before Id is
        // set are discarded. PostData has no initializer, so it stays null until Id or PostData is
        // assigned. The methods below dereference it and would throw a NullReferenceException
        // before then.
        set
        {
            PostData = new FormPost { ContentId = value, Culture = "se-SV" };
            _id = value;
        }
    }

    [JsonPropertyName("indicator")]
    public string Indicator { get; set; }

    [JsonPropertyName("messageOnSubmit")]
    public string MessageOnSubmit { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("nextLabel")]
    public string NextLabel { get; set; }

    [JsonPropertyName("pages")]
    public List<Page> Pages { get; set; }

    [JsonPropertyName("previousLabel")]
    public string PreviousLabel { get; set; }

    [JsonPropertyName("showValidationSummary")]
    public bool ShowValidationSummary { get; set; }

    [JsonPropertyName("submitLabel")]
    public string SubmitLabel { get; set; }

    /// <summary>
    /// Flattens pages, fieldsets, columns and fields, and returns the first field whose Id matches,
    /// or null. Unlike GetAllFields, it has no fallback when Pages is null. Condition rules use it
    /// to find their source field.
    /// </summary>
    public Field? GetField(Guid Id)
    {
        return Pages.SelectMany(page => page.Fieldsets).SelectMany(fieldset => fieldset.Columns).SelectMany(column => column.Fields).Where(f => f.Id == Id)  .FirstOrDefault();
                 
    }

    public FormPost PostData { get; set; }

    /// <summary>
    /// Defaults are posted before the condition passes so that rules read them as answers. Fields
    /// are evaluated before fieldsets and pages because the later passes consult field visibility.
    /// </summary>
    public void InitializeForm()
    {
        InitializePostDataWithDefaultValues();
        HideFieldsThatDontMatchCondition();
        HideFieldsetsThatDontMatchCondition();
        HidePagesThatDontMatchCondition();
    }
    public void InitializePostDataWithDefaultValues()
    {
        // A default is added only when it is non-empty and the alias has no entry yet, so calling
        // this again keeps answers already given.
        foreach (var field in GetAllFields())
        {
            if (!string.IsNullOrEmpty(field.Settings?.DefaultValue) && !PostData.Values.ContainsKey(field.Alias))
            {
                PostData.AddValue(field.Alias, field.Settings.DefaultValue, field.Id);
            }
        }
    }

    public IEnumerable<Field> GetAllFields()
    {
        // Returns an empty sequence when Pages is null instead of throwing.
        return Pages?.SelectMany(page => page.Fieldsets)
                    .SelectMany(fieldset => fieldset.Columns)
                    .SelectMany(column => column.Fields)
                    ?? Enumerable.Empty<Field>();
    }

    public void UpdateFormData(Field field, object Value) {

        // When no entry matches, the returned pair has a null Key, which is what the checks below
        // test for.
        var alias = PostData.Values.Where(fp => fp.Key == field.Alias).FirstOrDefault();

        if (Value == null) // Remove value on null, re-trig conditions
        {
            if(alias.Key != null)
                RemovePostDataValue(alias.Key);
        }
        else
        {
            // The old entry is removed before AddValue, so the alias holds only the new answer.
            if(alias.Key != null)
                RemovePostDataValue(alias.Key);
            PostData.AddValue(field.Alias, Value, field.Id);
        }

        // Every change re-evaluates all conditions, because any answer may be the source of a rule
        // elsewhere.
        // Fields go first, as in InitializeForm, so the fieldset and page rules read fresh field
        // visibility.
        HideFieldsThatDontMatchCondition();
        HideFieldsetsThatDontMatchCondition();
        HidePagesThatDontMatchCondition();


    }
    private void RemovePostDataValue(string Key)
    {
        PostData.RemoveValue(Key);
    }
    /// <summary>
    /// Finds the answer posted under the field's alias and the pre-value whose Value equals the
    /// answer's string form. For example, a posted "2" with a pre-value ("2", caption "Two") gives
    /// Value "2" and Label "Two". When nothing is posted, the option keeps its default property
    /// values.
    /// </summary>
    public UmbracoFormsOption GetUmbracoFormsOptionValue(Field field)
    {
       
        var value = PostData.Values.Where(fp => fp.Key == field.Alias).FirstOrDefault();

        var preValue = field.PreValues.Where(pv => pv.Value == value.Value?.ToString()).FirstOrDefault();

        UmbracoFormsOption option = new UmbracoFormsOption();

        if(value.Value != null) {
            option.Value = preValue.Value;
            option.Label = preValue.Caption;
            option.Text = null;
            option.Selected = null;
        }



        return option;
    }
    
    /// <summary>
    /// Also fills RequiredFieldNames and InvalidFields as a side effect.
    /// GetMissingOrEmptyRequiredFields reads the ConditionallyVisible flags from the last condition
    /// pass, so InitializeForm or UpdateFormData should run first.
    /// </summary>
    public bool FormValidates()
    {
        var MissingOrEmptyFields = GetMissingOrEmptyRequiredFields();
        var RequiredFieldsThatArentVisible = GetRequiredFieldsThatArentVisible();
        // Required fields whose own condition is false are dropped from the missing list and from
        // the pattern checks below, since a hidden field shows no message.
        if (RequiredFieldsThatArentVisible.Count() > 0) {

            RequiredFieldNames = MissingOrEmptyFields.Where(field => !RequiredFieldsThatArentVisible.Contains(field)).ToList();

        }
        else
        {
            RequiredFieldNames = MissingOrEmptyFields;
        }


        InvalidFields  = GetInvalidPatternFields().Where(field => !RequiredFieldsThatArentVisible.Contains(field)).ToList();


        // Returns true only when no required field is missing and no pattern check fails.
        return RequiredFieldNames.Count() == 0 && InvalidFields.Count() == 0;

    }
    /// <summary>
    /// Builds a new list on every read, so fields added to Pages later are included. It returns
    /// null when Pages is null.
    /// </summary>
    private List<Field> FieldsWithConditions
    {
        get
        {
            return Pages?
                .SelectMany(page => page.Fieldsets)
                .SelectMany(fieldset => fieldset.Columns)
                .SelectMany(column => column.Fields)
                .Where(field => field.Condition != null)
                .ToList();

        }


    }




    private List<Fieldset> FieldsetsWithConditions
    {
        get
        {
            return Pages?.SelectMany(page => page.Fieldsets).Where(fldSet => fldSet.Condition != null).ToList();
        }




    }

    private List<Page> PagesWithConditions
    {
        get
        {
            return Pages?.Where(page => page.Condition != null).ToList();
        }




    }

    /// <summary>
    /// Only pages that have a condition are updated. Pages without one keep whatever
    /// ConditionallyVisible value they already had.
    /// </summary>
    public void HidePagesThatDontMatchCondition()
    {
        var pagesWithConditions = PagesWithConditions;

        if (pagesWithConditions.Count() > 0)
        {
            foreach (var page in pagesWithConditions)
            {
                page.ConditionallyVisible = CheckCondition(page);
            }

        }
    }

    public void HideFieldsThatDontMatchCondition()
    {
        var fieldsWithConditions = this.FieldsWithConditions;

        if (fieldsWithConditions.Count() > 0)
        {
            // Flags are updated in place while iterating in page, fieldset, column, field order. A
            // rule whose source field comes later in that order therefore reads the source's
            // visibility from the previous pass.
            foreach (var field in fieldsWithConditions)
            {
                field.ConditionallyVisible = CheckCondition(field);
            }

        }
    }
    public void HideFieldsetsThatDontMatchCondition()
    {
        var fieldsetsWithConditions = FieldsetsWithConditions;

        if(fieldsetsWithConditions.Count() > 0)
        {
            SetFieldsetsThatDontMatchCondition(fieldsetsWithConditions);
        }
    }


    private void SetFieldsetsThatDontMatchCondition(List<Fieldset> fieldsetsWithConditions)
    {
        foreach(var fldSet in fieldsetsWithConditions)
        {
            fldSet.ConditionallyVisible = CheckCondition(fldSet);
        }
        
    }

    /// <summary>
    /// Evaluates every rule, then combines the results. With no rules, "All" gives true and "Any"
    /// gives false. Any other LogicType gives false, which a "Hide" action turns into true.
    /// Example: a "Show" condition with "All" and rule results [true, false] returns false, so the
    /// field is hidden. The same rules under "Hide" return true. A field without a condition is
    /// always visible. This evaluates the condition but does not set ConditionallyVisible itself.
    /// </summary>
    private bool CheckCondition(Field field)
    {
        var result = new List<bool>();
        if (field.Condition != null)
        {
            foreach (var rule in field.Condition.Rules)
            {
                // The rule names its source field by a Guid string. The Guid constructor throws a
                // FormatException when the string is not a valid Guid.
                var ruleFieldId = new Guid(rule.Field);
                var conditionField = GetField(ruleFieldId);

                if (conditionField == null)
                {
                    // A rule whose source field is not in the form counts as not matched.
                    result.Add(false);
                    continue;
                }

                // Answers are looked up by field Id here, but by alias elsewhere. AddValue stores
                // both.
                var fieldValue = PostData.GetValue(ruleFieldId);

                string fieldin = null;

                if (fieldValue != null && fieldValue.Count() > 0 && conditionField.ConditionallyVisible)
                {
                    var singleFieldValue = fieldValue.First().Value;
                    if (singleFieldValue is List<string> stringList)
                    {
                        // Multi-select answers are joined with commas, e.g. ["a","b"] becomes
                        // "a,b", so Contains works on the joined text; Is and IsNot on a multiple
                        // choice source split it again and look at each item.
                        fieldin = string.Join(",", stringList);
                    }
                    else {
                        fieldin = singleFieldValue.ToString();
                    }
                }
                else
                {
                    // When the source is hidden or has no answer, its default value is used
                    // instead. This lets a hidden field's dependents see its default rather than
                    // an answer the user can no longer see.
                    fieldin = conditionField.Settings?.DefaultValue;
                }

                if (!string.IsNullOrEmpty(fieldin))
                {
                    var evalResult = EvaluateCondition(rule.Operator, fieldin, rule.Value, conditionField.Type.Name);
                    result.Add(evalResult);
                }
                else
                {
                    // An empty or null source value makes the rule fail before any operator runs,
                    // even for IsNot and NotContains.
                    result.Add(false);
                }
            }

            bool conditionResult;

            switch (field.Condition.LogicType)
            {
                case "All":
                    conditionResult = result.All(r => r);
                    break;
                case "Any":
                    conditionResult = result.Any(r => r);
                    break;
                default:
                    conditionResult = false;
                    break;
            }

            // A "Hide" condition hides the element when its rules match.
            return field.Condition.ActionType == "Hide" ? !conditionResult : conditionResult;
        }

        return true;


    }



    /// <summary>
    /// Any operator not listed returns false. String comparisons use the invariant culture.
    /// Contains works on the whole text, so a joined answer "a,bc" contains "b".
    /// </summary>
    private bool EvaluateCondition(string operatorType, string fieldValue, string ruleValue, string fieldType)
    {
        switch (operatorType)
        {
            case "Contains":
            case "ContainsIgnoreCase":
                return fieldValue.Contains(ruleValue, operatorType == "ContainsIgnoreCase" ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);

            case "EndsWith":
            case "EndsWithIgnoreCase":
                return fieldValue.EndsWith(ruleValue, operatorType == "EndsWithIgnoreCase" ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);

            case "Is":
                // For a multiple choice source, "Is" checks whether the rule value is one of the
                // chosen answers, so an answer "a,b" matches the rule values "a" and "b".
                return fieldType.Equals("multiple choice", StringComparison.InvariantCultureIgnoreCase) ? fieldValue.Split(',').Contains(ruleValue) : fieldValue == ruleValue;

            case "IsNot":
                // For multiple choice sources, the result is true when the rule value is none of
                // the chosen items. For example, "a,b" IsNot "c" is true.
                return fieldType.Equals("multiple choice", StringComparison.InvariantCultureIgnoreCase) ? !fieldValue.Split(',').Contains(ruleValue) : fieldValue != ruleValue;

            case "LessThen":
                // Both sides must parse as int; a decimal or non-numeric value makes the
                // comparison false, so "LessThen" and "GreaterThen" are never true together.
                return int.TryParse(fieldValue, out int fieldValueInt1) && int.TryParse(ruleValue, out int ruleValueInt1) && fieldValueInt1 < ruleValueInt1;

            case "GreaterThen":
                return int.TryParse(fieldValue, out int fieldValueInt2) && int.TryParse(ruleValue, out int ruleValueInt2) && fieldValueInt2 > ruleValueInt2;

            case "StartsWith":
            case "StartsWithIgnoreCase":
                return fieldValue.StartsWith(ruleValue, operatorType == "StartsWithIgnoreCase" ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);

            case "NotContains":
            case "NotContainsIgnoreCase":
                return !fieldValue.Contains(ruleValue, operatorType == "NotContainsIgnoreCase" ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);

            default:
                return false;
        }
    }


    /// <summary>
    /// Follows the same algorithm as the field overload. One difference: joining happens only when
    /// the value's type is exactly List&lt;string&gt;. Any other value uses its ToString form.
    /// </summary>
    private bool CheckCondition(Fieldset fieldSet)
    {
        var result = new List<bool>();
        if (fieldSet.Condition != null)
        {
            foreach (var rule in fieldSet.Condition?.Rules)
            {

                var ruleFieldId = new Guid(rule.Field);
                var fieldValue = PostData.GetValue(ruleFieldId);


                var conditionField = GetField(ruleFieldId);
                if (conditionField == null)
                {
                    result.Add(false);
                    continue;
                }
                string fieldin = null;
                if (fieldValue != null && fieldValue.Count() > 0 && conditionField.ConditionallyVisible) {
                    fieldin = fieldValue.First().Value.ToString();
                   if(fieldValue.First().Value.GetType() == typeof(List<string>)) {
                        fieldin = string.Join(",", (List<string>)fieldValue.First().Value);



                    }
                }
                else
                {
                    fieldin = conditionField.Settings?.DefaultValue; // Set to the  default value

                }



                if (!string.IsNullOrEmpty(fieldin))
                {


                    var evalResult = EvaluateCondition(rule.Operator, fieldin, rule.Value, conditionField.Type.Name);


                    result.Add(evalResult);
                }
                else
                {
                    result.Add(false);
                }
            }

            bool conditionResult;

            switch (fieldSet.Condition.LogicType)
            {
                case "All":
                    conditionResult = result.All((r) => r);
                    break;
                case "Any":
                    conditionResult = result.Any((r) => r);
                    break;
                default:
                   conditionResult =  false;
                    break;

            }

            return fieldSet.Condition.ActionType == "Hide" ? !conditionResult : conditionResult;

        }

        return true;

    }

    /// <summary>
    /// Follows the same algorithm as the fieldset overload, applied to a page's condition.
    /// </summary>
    private bool CheckCondition(Page page)
    {
        var result = new List<bool>();
        if (page.Condition != null)
        {
            foreach (var rule in page.Condition?.Rules)
            {

                var ruleFieldId = new Guid(rule.Field);
                var fieldValue = PostData.GetValue(ruleFieldId);


                var conditionField = GetField(ruleFieldId);
                if (conditionField == null)
                {
                    result.Add(false);
                    continue;
                }
                string fieldin = null;
                if (fieldValue != null && fieldValue.Count() > 0 && conditionField.ConditionallyVisible) {
                    fieldin = fieldValue.First().Value.ToString();

                   if(fieldValue.First().Value.GetType() == typeof(List<string>)) {
                       fieldin = string.Join(",", (List<string>)fieldValue.First().Value);



                    }
                }
                else
                {
                    fieldin = conditionField.Settings?.DefaultValue; // Set to the  default value

                }


                if (!string.IsNullOrEmpty(fieldin))
                {
                    var evalResult = EvaluateCondition(rule.Operator, fieldin, rule.Value, conditionField.Type.Name);



                    result.Add(evalResult);
                }
                else
                {
                    result.Add(false);
                }
            }

            bool conditionResult;

            switch (page.Condition.LogicType)
            {
                case "All":
                    conditionResult = result.All((r) => r);
                    break;
                case "Any":
                    conditionResult = result.Any((r) => r);
                    break;
                default:
                   conditionResult =  false;
                    break;

            }

            return page.Condition.ActionType == "Hide" ? !conditionResult : conditionResult;

        }

        return true;

    }

    /// <summary>
    /// Holds the aliases of required fields that are visible but unanswered, as set by the last
    /// FormValidates call. It starts empty.
    /// </summary>
    public List<string> RequiredFieldNames { get; set; } = new List<string>();

    /// <summary>
    /// Holds the aliases of required, answered fields whose value fails their pattern, as set by
    /// the last FormValidates call.
    /// </summary>
    public List<string> InvalidFields { get; set; } = new List<string>();

    public List<string> RequiredFieldsThatArentVisible
    {
        // Recomputes on every read, which re-evaluates every field's condition without changing
        // any ConditionallyVisible flag.
        get
        {
            return GetRequiredFieldsThatArentVisible();
        }
    }

    /// <summary>
    /// Builds the option from the field's own alias and caption rather than from any posted answer,
    /// with Selected set to false.
    /// </summary>
    public UmbracoFormsOption GetSelectedUmbracoFormOption(Field field)
    {
        UmbracoFormsOption option = new UmbracoFormsOption();
        option.Value = field.Alias;
        option.Label = field.Caption;
        option.Text = field.Caption;
        option.Selected = false;
        return option;
        
    }

    public List<string> GetRequiredFieldsThatArentVisible() {

        // Covers only fields whose own condition evaluates to false. Fields without a condition
        // always evaluate to true and are never listed. The query runs lazily when ToList is
        // called below.
        var invisibleFields = Pages?
            .SelectMany(page => page.Fieldsets)
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields)
            .Where(field => CheckCondition(field) == false)
            .Select(field => field.Alias);


        // These two sets only narrow the first one: each also requires the field's own condition
        // to be false, so the union adds nothing beyond invisibleFields.
        var invisibleFieldsInInvisibleFieldsets = Pages?
            .SelectMany(page => page.Fieldsets.Where(flds => flds.ConditionallyVisible == false))
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields)
            .Where(field => CheckCondition(field) == false)
            .Select(field => field.Alias);


        var invisibleFieldsOnInvisiblePages = Pages?.Where(p => p.ConditionallyVisible == false)
            .SelectMany(page => page.Fieldsets)
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields)
            .Where(field => CheckCondition(field) == false)
            .Select(field => field.Alias);


        // Union also removes duplicate aliases, so each alias appears at most once.
        invisibleFields = invisibleFields.Union(invisibleFieldsInInvisibleFieldsets).Union(invisibleFieldsOnInvisiblePages);

        return invisibleFields.ToList();



    }


    public List<string> GetMissingOrEmptyRequiredFields()
    {
        // Get Fields from visible pages and fieldsets

        var fields = Pages?.Where(p => p.ConditionallyVisible == true).SelectMany(page => page.Fieldsets.Where(flds => flds.ConditionallyVisible == true))
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields.Where(fld => fld.ConditionallyVisible == true));





        // Answers are looked up by alias. A field counts as missing when its alias has no entry or
        // the stored value is empty.
        return fields.Where(field => field.Required && (!PostData.Values.ContainsKey(field.Alias) || IsValueEmpty(PostData.Values[field.Alias])))
                       .Select(field => field.Alias).ToList();
    }

    /// <summary>
    /// Null, whitespace-only strings and empty sequences count as empty. Through covariance, an
    /// empty List&lt;string&gt; is an IEnumerable&lt;object&gt;, so it is empty too. A value such
    /// as 0 or false is not empty.
    /// </summary>
    private bool IsValueEmpty(object value)
    {
        if (value == null) return true;

        if (value is string strValue && string.IsNullOrWhiteSpace(strValue)) return true;

        if (value is IEnumerable<object> collection && !collection.Any()) return true;

        return false;
    }

    public List<string> GetInvalidPatternFields()
    {
        var allFields = Pages?
            .SelectMany(page => page.Fieldsets)
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields);

        // Only required fields that have a non-empty answer are checked, so optional fields never
        // reach the pattern test. Regex.IsMatch looks for a match anywhere unless the pattern is
        // anchored. For example, "\d+" matches "ab1", while "^\d+$" does not.
        return allFields.Where(field => field.Required && PostData.Values.ContainsKey(field.Alias) && !IsValueEmpty(PostData.Values[field.Alias]))
        .Select(field => new { field.Alias, field.Pattern, Value = PostData.Values[field.Alias]?.ToString() })
        .Where(field => !string.IsNullOrEmpty(field.Pattern) && !Regex.IsMatch(field.Value, field.Pattern))
        .Select(field => field.Alias).ToList();
    }

}
