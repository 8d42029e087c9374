/*
 * Sets the browser page title to Value through Util.SetPageTitle after every render, including the
 * first, so a changed Value is applied on the next render; the method returns an already completed
 * task.
 */
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    public class SVPageTitle : ComponentBase
    {
        [Parameter]
        public string Value { get; set; }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            Util.SetPageTitle(JSRuntime, Value);

            return Task.CompletedTask;
        }

        [Inject] private IJSRuntime JSRuntime { get; set; }
    }
}
