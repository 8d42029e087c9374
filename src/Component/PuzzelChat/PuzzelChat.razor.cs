/*
 * Renders a chat-start button. When it is clicked while the chat is marked open, it notifies the
 * parent and then calls the JavaScript function InitChat with the customer, queue and config keys.
 * IsChatOpen controls both the look and the behaviour: when it is false the button gets the
 * "disabled" class and clicks do nothing. OnClicked is started before the JavaScript call, not
 * after that call completes.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.PuzzelChat
{
    public class PuzzelChat : ComponentBase
    {
        [Parameter] public string CustomerKey { get; set; }
        [Parameter] public string QueueKey { get; set; }
        [Parameter] public string ConfigId { get; set; }

        [Parameter] public string? ChatButtonText { get; set; }

        [Parameter] public bool IsChatOpen { get; set; }

        [Parameter] public bool IsLinkButton { get; set; } = false;

        [Parameter] public EventCallback OnClicked { get; set; }

        /// <summary>
        /// The button renders only while this is false. It starts false, and OnInitialized and the
        /// first OnAfterRenderAsync set it false again.
        /// </summary>
        private bool isPreRendering = false;

        private static CultureInfo ci = new CultureInfo("sv-SE");

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (!isPreRendering)
            {
                __builder.OpenComponent<global::Components.Prinoria.Component.Button>(0);
                __builder.AddAttribute(1, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((!IsChatOpen ? "disabled" : "")));
                __builder.AddAttribute(2, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Component.Button.ButtonType>((IsLinkButton ? global::Components.Prinoria.Component.Button.ButtonType.LinkPrimary : global::Components.Prinoria.Component.Button.ButtonType.Primary)));
                __builder.AddAttribute(3, "positionButton", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Component.Button.ButtonPosition>(global::Components.Prinoria.Component.Button.ButtonPosition.center));
                __builder.AddAttribute(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ChatButtonClicked));
                __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    // Falls back to the built-in label only when ChatButtonText is null; an empty
                    // string is shown as is.
                    __builder2.AddContent(6, (ChatButtonText != null) ? ChatButtonText : "Starta chatt");
                }
                ));
                __builder.CloseComponent();
            }
        }

        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // On the first render, StateHasChanged queues one more render, so BuildRenderTree runs
            // again with the field's current value.
            if (firstRender)
            {
                isPreRendering = false;
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        protected override void OnInitialized()
        {
            isPreRendering = false;
            base.OnInitialized();
        }

        protected async void ChatButtonClicked()
        {
            if (IsChatOpen)
            {
                OnClicked.InvokeAsync();
                await InitPuzzleChat();
            }
        }

        /// <summary>
        /// Public, so a parent holding a reference can open the chat directly without the
        /// IsChatOpen check in ChatButtonClicked. The page must define a global InitChat function,
        /// or the returned task fails with a JSException.
        /// </summary>
        public async Task InitPuzzleChat()
        {
            await jsRuntime.InvokeVoidAsync("InitChat", CustomerKey, QueueKey, ConfigId);
        }
    }
}
