using System.Collections.Generic;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// One question of a form definition. Read and written by FieldConverter with its fixed key names;
/// ConditionallyVisible is state of the rendered form, not part of the definition.
/// </summary>
public class Field
{
    public string Alias { get; set; }

    public string Caption { get; set; }

    public Condition Condition { get; set; }

    /// <summary>
    /// True unless the field has a condition that does not match; FieldConverter sets it to false
    /// for a field with a condition until the conditions are evaluated.
    /// </summary>
    public bool ConditionallyVisible { get; set; } = true;

    public string HelpText { get; set; }

    public Guid Id { get; set; }

    public string Pattern { get; set; }

    public string PatternInvalidErrorMessage { get; set; }

    public string Placeholder { get; set; }

    public List<PreValue> PreValues { get; set; }

    public bool Required { get; set; }

    public string RequiredErrorMessage { get; set; }

    public Settings Settings { get; set; }

    public FieldType Type { get; set; }

    public FileUploadOptions FileUploadOptions { get; set; }

    public string CurrentValue { get; set; }
}
