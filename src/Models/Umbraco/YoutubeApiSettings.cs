/*
 * Reads the YouTube API key and path from the "YoutubeApi" configuration section once, when the
 * object is constructed.
 */
using Microsoft.Extensions.Configuration;
using System.Linq;

namespace Components.Prinoria.Models.Umbraco
{
    /// <summary>
    /// Helper class for YoutubeApi
    /// </summary>
    public class YoutubeApiSettings
    {
        private readonly IConfiguration _configuration;
        private readonly IConfigurationSection configurationSection;
        public string ApiKey { get; set; }
        public string ApiPath { get; set; }

        public YoutubeApiSettings(IConfiguration configuration)
        {
            _configuration = configuration;
            configurationSection = _configuration.GetSection("YoutubeApi");
            // Takes the first child whose key matches "ApiKey" by exact string comparison. If
            // there is no such child, ApiKey stays null.
            ApiKey = configurationSection.GetChildren().Where(k => k.Key == nameof(ApiKey)).FirstOrDefault()?.Value;
            // Looked up the same way as ApiKey; a missing ApiPath child leaves it null.
            ApiPath = configurationSection.GetChildren().Where(k => k.Key == nameof(ApiPath)).FirstOrDefault()?.Value;
        }
    }
}
