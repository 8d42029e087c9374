using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Prinoria spinner for loading content
    /// </summary>
    public partial class Spinner : ComponentBase
    {
        [Inject] IJSRuntime _ijsruntime { get; set; }
        /// <summary>
        /// Boolean for choosing between "normal" or "kattenspinner" loader
        /// </summary>
        [Parameter]
        public bool IsSolreren { get; set; } = false;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The script runs only on the first render, when the animation element is in the DOM.
            // Setting IsSolreren to true later does not start it.
            if (firstRender)
            {
                if (IsSolreren)
                {
                    await _ijsruntime.InvokeVoidAsync("SolrerenAnimWhiteLoop");
                }
            }
        }
    }
}
