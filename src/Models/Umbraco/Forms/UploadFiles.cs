/*
 * Holds uploaded file metadata and base64 content, and rebuilds a data URL whose MIME type comes
 * from the file's Type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms
{
    public class UploadFiles
    {
        public List<UploadFileData> Files { get; set; }

        public List<UploadFileContent> FileContent { get; set; }

    }

    public class UploadFileContent
    {
        [JsonPropertyName("content")]
        public string Content { get; set; }

        // Method to decode and encode the base64 content
        public async Task<string> GetContent(UploadFileData file)
        {
            return await Task.Run(() => {
                // Takes the segment after the first comma of a "data:<type>;base64,<data>" string;
                // content with no comma throws IndexOutOfRangeException.
                string base64Content = Content.Split(',')[1];
                // Decode the base64 content to bytes
                byte[] contentBytes = Convert.FromBase64String(base64Content);

                using (MemoryStream stream = new MemoryStream(contentBytes))
                {
                    // The header uses file.Type, not the original prefix; invalid base64 throws
                    // FormatException.
                    return "data:" + file.Type + ";base64," + Convert.ToBase64String(stream.ToArray());
                }
            });
        }

        public static List<UploadFileData> GetUploadFileData(JsonElement filesData)
        {
            // Default options match JSON names to property names case-sensitively.
            return JsonSerializer.Deserialize<List<UploadFileData>>(filesData);
        }
    }
}
