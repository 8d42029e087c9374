using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;

/// <summary>
/// A chosen file of an upload field. PercentUploaded runs from 0 to 1 while reading; a negative
/// value is the reason it was rejected (-1 type, -2 size, -3 count, -4 empty, -5 total).
/// </summary>
public class UploadFileData
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("size")]
    public long Size { get; set; }

    [JsonPropertyName("type")]
    public string Type { get; set; }

    [JsonIgnore]
    public bool Uploading { get; set; }

    [JsonIgnore]
    public double PercentUploaded { get; set; }
}
