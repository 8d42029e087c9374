/*
 * Maps a form field's settings block from JSON by camelCase name. Every property is a string,
 * including flags and counts, so System.Text.Json needs string tokens for them and rejects a bare
 * number or true.
 */
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

public class Settings
{
    [JsonPropertyName("defaultValue")]
    public string DefaultValue { get; set; }

    [JsonPropertyName("placeholder")]
    public string Placeholder { get; set; }

    [JsonPropertyName("showLabel")]
    public string ShowLabel { get; set; }

    [JsonPropertyName("html")]
    public string Html { get; set; }

    /// <summary>
    /// Stored as text, so a length check has to parse it first, for example "100" to 100.
    /// </summary>
    [JsonPropertyName("maximumLength")]
    public string MaximumLength { get; set; }

    [JsonPropertyName("fieldType")]
    public string FieldType { get; set; }

    [JsonPropertyName("autocompleteAttribute")]
    public string AutocompleteAttribute { get; set; }

    [JsonPropertyName("numberOfRows")]
    public string NumberOfRows { get; set; }

    [JsonPropertyName("acceptCopy")]
    public string AcceptCopy { get; set; }

    [JsonPropertyName("selectPrompt")]
    public string SelectPrompt { get; set; }

    [JsonPropertyName("allowMultipleSelections")]
    public string AllowMultipleSelections { get; set; }

    [JsonPropertyName("title")]
    public string Title { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }

    [JsonPropertyName("caption")]
    public string Caption { get; set; }

    [JsonPropertyName("captionTag")]
    public string CaptionTag { get; set; }

    [JsonPropertyName("bodyText")]
    public string BodyText { get; set; }

    /// <summary>
    /// A string here, whereas FileUploadOptions reads the same JSON name as a bool.
    /// </summary>
    [JsonPropertyName("allowMultipleFileUploads")]
    public string AllowMultipleFileUploads { get; set; }

    /// <summary>
    /// One string, unlike the extension list in FileUploadOptions.
    /// </summary>
    [JsonPropertyName("allowedFileTypes")]
    public string AllowedFileTypes { get; set; }

    [JsonPropertyName("selectedFilesListHeading")]
    public string SelectedFilesListHeading { get; set; }
    
}
