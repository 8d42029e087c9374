using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Content shows while IsBusy is set by TriggerUpdate or while BusyDuring is awaiting a task.
    /// </summary>
    public class BusyIndicator : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (IsBusy || forcedBusy)
            {
                __builder.AddContent(0, ChildContent);
            }
        }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Call this event to trigger busy-spec, call with true to set busy, false to reset busy-spec.
        /// </summary>
        [Parameter]
        public EventCallback<bool> OnTrigger { get; set; }

        protected bool IsBusy { get; set; }

        private int _delay = 0;
        /// <summary>
        /// Delay in ms that busy state should be determined, to prevent to-and-fro-ing of the state.
        /// Uses ms so 70 is equal to 0.07s
        /// </summary>
        [Parameter]
        public int Delay
        {
            get => _delay;
            set => _delay = value;
        }

        private bool IsDelayed = false;
        private bool forcedBusy = false;

        public string BusyClass => IsBusy ? "loaderFullWidth" : "";

        /// <summary>
        /// The finally block clears the forced state even when the task faults, so the indicator
        /// never stays stuck.
        /// </summary>
        public async Task BusyDuring(Task busyAction)
        {
            forcedBusy = true;
            try
            {
                StateHasChanged();
                await busyAction;
            }
            finally
            {
                forcedBusy = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Update the busy-state, please do no call StateHasChanged after this event.
        /// </summary>
        public void TriggerUpdate(bool isBusy)
        {
            // Only a busy request is delayed; a non-busy request, or a busy one with no pending
            // delay, applies at once. With Delay 70, busy appears only after 0.07s.
            if (Delay > 0 & isBusy & !IsDelayed)
            {
                IsDelayed = true;
                Task.Delay(_delay)
                    .ContinueWith(t => InvokeAsync(() =>
                    {
                        try
                        {
                            // A non-busy call during the wait clears IsDelayed, cancelling this
                            // pending update so a short busy spell never shows.
                            if (IsDelayed)
                            {
                                IsDelayed = false;
                                IsBusy = isBusy;
                                OnTrigger.InvokeAsync(IsBusy);
                                StateHasChanged();
                            }
                        }
                        catch
                        {
                        }
                    }));
                return;
            }

            IsDelayed = false;
            IsBusy = isBusy;
            OnTrigger.InvokeAsync(IsBusy);
            StateHasChanged();
        }
    }
}
