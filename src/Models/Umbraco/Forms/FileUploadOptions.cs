/*
 * Maps a file upload field's JSON options: two boolean switches and the extension list, which
 * stays null when the JSON leaves it out.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

public class FileUploadOptions
{
    [JsonPropertyName("allowAllUploadExtensions")]
    public bool AllowAllUploadExtensions { get; set; }

    [JsonPropertyName("allowMultipleFileUploads")]
    public bool AllowMultipleFileUploads { get; set; }

    [JsonPropertyName("allowedUploadExtensions")]
    public List<string> AllowedUploadExtensions { get; set; }
}
