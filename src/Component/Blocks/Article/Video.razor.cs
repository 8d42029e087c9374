/*
 * Embeds a YouTube video as an iframe when YoutubeId is non-empty, and renders nothing otherwise.
 * The src is the embed path for that id followed by a query string built from VideoControls. Each
 * instance takes its iframe id from its own GUID, so several players on one page get distinct ids.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks.Article
{
    public class Video : ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string? YoutubeId { get; set; } = "";

        /// <summary>
        /// These defaults become player query parameters, and a caller passing its own dictionary
        /// replaces the whole set rather than merging with it.
        /// </summary>
        [Parameter]
        public Dictionary<string, string> VideoControls { get; set; } = new Dictionary<string, string>()
        {
            { "autoplay", "1" },
            { "rel", "0" },
            { "fs", "1" },
            { "origin", "http://www.prinoria.example" },
            { "controls", "1" },
            { "cc_load_policy", "1" },
            { "cc_lang_pref", "sv" }
        };


        /// <summary>
        /// Assigned once per component instance and kept across re-renders, so the iframe id stays
        /// stable.
        /// </summary>
        private Guid Id = Guid.NewGuid();

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (!string.IsNullOrEmpty(YoutubeId))
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "video-container");
                __builder.AddAttribute(2, "b-06m5qgjui1");
                __builder.OpenElement(3, "iframe");
                __builder.AddAttribute(4, "id", $"ytplayer_{Id}");
                __builder.AddAttribute(5, "type", "text/html");
                __builder.AddAttribute(6, "allowfullscreen");
                __builder.AddAttribute(7, "allow", "fullscreen");
                __builder.AddAttribute(8, "src", "https://www.youtube.com/embed/" + YoutubeId + BuildVideoControlsQueryString());
                __builder.AddAttribute(9, "frameborder", "0");
                __builder.AddAttribute(10, "style");
                __builder.AddAttribute(11, "b-06m5qgjui1");
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        private string BuildVideoControlsQueryString()
        {
            // Null or empty controls return an empty string, leaving the bare embed URL with no
            // "?".
            if (VideoControls == null || !VideoControls.Any())
                return string.Empty;

            // Only values are escaped, not keys. For example, {autoplay:"1", rel:"0"} gives
            // "?autoplay=1&rel=0", in the dictionary's enumeration order.
            var queryParameters = string.Join("&", VideoControls.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}"));
            return "?" + queryParameters;
        }
    }
}
