/*
 * Checks a FormPost against its FormDefinition: each public method flattens pages, fieldsets,
 * columns and fields into one sequence and returns the aliases of the fields that fail one check.
 * The checks cover fields hidden by conditions, required fields left unanswered, and answers that
 * break their pattern. Fields are matched to posted answers by alias, used as a dictionary key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Components.Prinoria.Models.Umbraco.Forms;

public static class FormValidationService
{
    /// <summary>
    /// Lists the alias of every field, across all pages, for which
    /// FormConditionService.ShouldShowField returns false.
    /// </summary>
    public static List<string> GetRequiredFieldsThatArentVisible(FormDefinition formDefinition, FormPost formPost)
    {
        var requiredFieldsThatArentVisible = formDefinition.Pages
            .SelectMany(page => page.Fieldsets)
            .SelectMany(fieldset => fieldset.Columns)
            .SelectMany(column => column.Fields)
            .Where(field => !FormConditionService.ShouldShowField(field, formPost,formDefinition))
            .Select(field => field.Alias);

        return requiredFieldsThatArentVisible.ToList();
    }
    
    public static List<string> GetMissingOrEmptyRequiredFields(FormDefinition formDefinition, FormPost formPost)
    {
        var allFields = formDefinition.Pages
        .SelectMany(page => page.Fieldsets)
        .SelectMany(fieldSet => fieldSet.Columns)
        .SelectMany(column => column.Fields);
    
        return allFields
            .Where(field => field.Required && (!formPost.Values.ContainsKey(field.Alias) || IsValueEmpty(formPost.Values[field.Alias])))
            .Select(field => field.Alias)
            .ToList();
    }
    
    /// <summary>
    /// Null, whitespace-only text and an empty IEnumerable&lt;object&gt; count as empty; an empty
    /// List&lt;int&gt; is not an IEnumerable&lt;object&gt; through covariance, so it counts as
    /// filled.
    /// </summary>
    private static bool IsValueEmpty(object value)
    {
        if (value == null)
            return true;

        if (value is string str && string.IsNullOrWhiteSpace(str))
            return true;

        if (value is IEnumerable<object> list && !list.Any())
            return true;

        return false;
    }

    public static List<string> GetInvalidPatternFields(FormDefinition formDefinition, FormPost formPost)
    {
        var allFields = formDefinition.Pages
            .SelectMany(page => page.Fieldsets)
            .SelectMany(fieldSet => fieldSet.Columns)
            .SelectMany(column => column.Fields);

        // Only required fields with a non-empty answer and a pattern are tested; Regex.IsMatch
        // accepts a match anywhere in the text, so the pattern \d+ passes "ab1" unless it is
        // anchored with ^ and $.
        return allFields
            .Where(field => field.Required && formPost.Values.ContainsKey(field.Alias) && !IsValueEmpty(formPost.Values[field.Alias]))
            .Select(field => new
            {
                field.Alias,
                field.Pattern,
                Value = formPost.Values[field.Alias]?.ToString()
            })
            .Where(field => !string.IsNullOrEmpty(field.Pattern) && !Regex.IsMatch(field.Value, field.Pattern))
            .Select(field => field.Alias)
            .ToList();
    }
    
}
