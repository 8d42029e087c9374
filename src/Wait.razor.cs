/*
 * A Blazor component that shows a spinner while a task runs and the child content once the task
 * has finished. OnParametersSetAsync awaits waitFor and sets done, and Blazor renders once before
 * that await ends and again after it, so the spinner shows first. In Passive mode the content
 * stays visible beneath a fixed full-screen layer with a wait cursor for as long as the task is
 * still running.
 */
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace Components.Prinoria
{
    public class Wait : ComponentBase
    {
        /// <summary>
        /// The branches are tried in order, and each uses its own sequence numbers so that the diff
        /// sees distinct frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Passive && waitFor != null && !waitFor.IsCompleted)
            {
                builder.AddMarkupContent(0, "<div style=\"position:fixed;top:0;left:0;bottom:0;right:0;cursor:wait;z-index:100000;\" onclick:stopPropagation=\"true\"></div>");
                builder.AddContent(5, ChildContent);
            }
            else if (done)
            {
                builder.AddContent(1, ChildContent);
            }
            else if (SpinWrapper != null)
            {
                builder.AddContent(2, SpinWrapper(spinnerBuilder =>
                {
                    spinnerBuilder.OpenComponent<Component.Spinner>(3);
                    spinnerBuilder.CloseComponent();
                }));
            }
            else
            {
                builder.OpenComponent<Component.Spinner>(4);
                builder.CloseComponent();
            }
        }

        [Parameter]
        public System.Threading.Tasks.Task waitFor { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// BuildRenderTree reads the new task's IsCompleted at once, but done is recomputed only
        /// when OnParametersSetAsync next runs.
        /// </summary>
        public void UpdateState(System.Threading.Tasks.Task WaitFor)
        {
            waitFor = WaitFor;
            StateHasChanged();
        }

        protected override async System.Threading.Tasks.Task OnParametersSetAsync()
        {
            if (waitFor != null)
            {
                done = false;
                try
                {
                    await waitFor;
                }
                catch (Exception)
                {
                    // The task status below reports the fault or cancellation, leaving done false.
                }

                if (ListenForAppStateIsBusy)
                {
                    // A faulted or cancelled task is caught at the await above, so done still
                    // needs RanToCompletion and, when listening, a false busy flag.
                    done = (waitFor.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && AppStateBusy == false);
                }
                else
                {
                    done = (waitFor.Status == System.Threading.Tasks.TaskStatus.RanToCompletion);
                }
            }
            else
            {
                // Without a task, done follows only the busy flag when listening, and is otherwise
                // true at once.
                if (ListenForAppStateIsBusy)
                {
                    done = (AppStateBusy == false);
                }
                else
                {
                    done = true;
                }
            }
        }

        [Parameter]
        public bool AppStateBusy { get; set; } = false;

        [Parameter]
        public bool ListenForAppStateIsBusy { get; set; } = false;

        [Parameter]
        public bool Passive { get; set; } = false;

        /// <summary>
        /// Receives the spinner as a fragment so the caller can wrap it in its own markup.
        /// </summary>
        [Parameter]
        public RenderFragment<RenderFragment> SpinWrapper { get; set; } = null;

        private bool done { get; set; } = false;


    }
}
