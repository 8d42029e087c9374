/*
 * Top section of the rating page, fed with a header, review data, medal text and separate desktop
 * and mobile images. The isPreRendering flag starts true and is cleared after the first render.
 * The component therefore renders once with the flag set and once more with it cleared, so the
 * markup can tell the two passes apart.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Ratings
{
    public partial class RatingPageTop : ComponentBase
    {
        [Parameter]
        public string Header { get; set; }

        [Parameter]
        public Models.Reviews.Reviews.ResponseContent Reviews { get; set; } = null;

        [Parameter]
        public List<Models.Blocks.RichTextItem> MedalContent { get; set; } = new();

        [Parameter]
        public ImageObject MedalImageDesktop { get; set; } = new();

        [Parameter]
        public ImageObject MedalImageMobile { get; set; } = new();

        [Parameter]
        public ImageObject ScriptImageDesktop { get; set; } = new();

        [Parameter]
        public ImageObject ScriptImageMobile { get; set; } = new();

        // Regenerate problem fix: https://stackoverflow.com/questions/73304353/blazor-html-elements-changing-position-dramatically
        private bool isPreRendering { get; set; } = true;

        protected override void OnInitialized() {
            // Set again on each initialization, so every new instance begins in the prerender
            // state.
            isPreRendering = true;
            base.OnInitialized();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender) {
            if (firstRender) {
                isPreRendering = false;
                // A field changed inside OnAfterRenderAsync does not cause a re-render on its own,
                // so StateHasChanged is needed to draw the cleared-flag version.
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }
    }
}
