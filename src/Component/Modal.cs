/*
 * Renders a dialog overlay while open and, while closed, an optional clickable Title that opens
 * it. Opening and closing go through the Visible setter, which starts showModal or closeModal,
 * stores the running task in showHideTask and raises VisibleChanged. Each of those methods asks a
 * JavaScript function whether to proceed. Only a true answer flips visible_, invokes OnOpen or
 * OnClose and re-renders. While open, the instance cascades itself to its content, and clicks on
 * the overlay or on the close button both route through OnClickHandler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    public class Modal : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string UserClasses { get; set; }

        [Parameter] public RenderFragment ModalHeader { get; set; }

        [Parameter] public RenderFragment ModalFooter { get; set; }

        [Parameter] public RenderFragment ModalContent { get; set; }

        [Parameter] public RenderFragment Title { get; set; }

        [Parameter] public EventCallback OnOpen { get; set; }

        [Parameter] public EventCallback OnClose { get; set; }

        [Parameter] public bool Visible
        {
            get => visible_;
            set
            {
                // While an earlier open or close is still running, the assignment is dropped, not
                // queued. A second toggle during the JavaScript call or the 300 ms slide delay has
                // no effect.
                if (!showHideTask.IsCompleted)
                    return;
                if (visible_ != value)
                {
                    if (value)
                    {
                        showHideTask = showModal();
                    }
                    else
                    {
                        showHideTask = closeModal();
                    }

                    // Raised with the requested value as soon as the task starts, not when it
                    // finishes. A bound parent therefore receives the new value even if the
                    // JavaScript call later returns false and visible_ stays as it was.
                    VisibleChanged.InvokeAsync(value);
                }
            }
        }
        [Parameter] public bool CloseButtonVisible { get; set; } = true;
        [Parameter] public bool NeverClose { get; set; } = false;


        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

        /// <summary>
        /// Starts completed so that the first assignment to Visible is not ignored.
        /// </summary>
        private Task showHideTask { get; set; } = Task.CompletedTask;
        /// <summary>
        /// Backing field for Visible. Only showModal and closeModal change it, and only after their
        /// JavaScript call returns true.
        /// </summary>
        private bool visible_ = false;
        [Parameter] public bool PresentAsSlide { get; set; } = false;

        /// <summary>
        /// Appended to the overlay's class list. It is "slide-up" after opening in slide mode and
        /// "slide-down slide-up" while closing.
        /// </summary>
        protected string slideClass { get; set; } = "";

        /// <summary>
        /// Closes the pop-up with an animation
        /// </summary>
        /// <returns></returns>
        public async Task closeModal()
        {
            if (!visible_)
                return;

            if (PresentAsSlide)
            {
                slideClass = "slide-down slide-up";
                // Holds the close for 300 ms before the JavaScript check. The continuation then
                // clears slideClass.
                await Task.Delay(300).ContinueWith(_ => { slideClass = ""; });
            }

            // If the JavaScript handler returns false, the modal stays open and OnClose is not
            // raised.
            if (await handleModalClosed())
            {
                visible_ = false;
                await OnClose.InvokeAsync();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Opens the pop-up with an animation
        /// </summary>
        /// <returns></returns>
        public async Task showModal()
        {
            if (visible_)
                return;


            if (PresentAsSlide)
            {
                slideClass = "slide-up";
            }

            // A false result leaves visible_ false. In slide mode slideClass still keeps
            // "slide-up".
            if (await handleModalOpened())
            {
                visible_ = true;
                await OnOpen.InvokeAsync();
                StateHasChanged();
            }
        }

        public async Task<bool> handleModalOpened()
        {
            return await JSRuntime.InvokeAsync<bool>("handleModalOpened");
        }

        public async Task<bool> handleModalClosed()
        {
            return await JSRuntime.InvokeAsync<bool>("handleModalClosed");
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (visible_)
            {
                // Passes this Modal instance as a cascading value so components inside the dialog
                // can receive it.
                __builder.OpenComponent<CascadingValue<Modal>>(0);
                __builder.AddAttribute(1, "Value", this);
                __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenElement(3, "div");
                    __builder2.AddAttribute(4, "class", $"modal-overlay {UserClasses} {slideClass}");
                    // A click anywhere on the backdrop closes the modal unless NeverClose is set.
                    __builder2.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));

                    __builder2.OpenElement(6, "div");
                    __builder2.AddAttribute(7, "class", "modal-container col-60");
                    // Stops clicks inside the container from bubbling to the overlay's onclick, so
                    // only clicks outside the dialog close it.
                    __builder2.AddEventStopPropagationAttribute(8, "onclick", true);
                    __builder2.AddAttribute(9, "style", "color:black;");

                    __builder2.OpenElement(10, "div");
                    __builder2.AddAttribute(11, "class", "modal-body");

                    __builder2.OpenElement(12, "div");
                    __builder2.AddAttribute(13, "class", "modal-header");
                    if (ModalHeader != null)
                    {
                        __builder2.AddContent(14, ModalHeader);
                    }

                    if (CloseButtonVisible)
                    {
                        __builder2.OpenElement(15, "button");
                        __builder2.AddAttribute(16, "class", "modal-button");
                        // Uses the same handler as the backdrop, so NeverClose also disables this
                        // button.
                        __builder2.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();

                    __builder2.AddContent(19, ModalContent);
                    __builder2.CloseElement();

                    if (ModalFooter != null)
                    {
                        __builder2.OpenElement(20, "div");
                        __builder2.AddEventStopPropagationAttribute(21, "onclick", true);
                        __builder2.AddAttribute(22, "class", "modal-footer");
                        __builder2.AddContent(23, ModalFooter);
                        __builder2.CloseElement();
                    }

                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }
            else if (Title != null)
            {
                // When the modal is closed and no Title is given, nothing is rendered at all.
                __builder.OpenElement(24, "div");
                __builder.AddAttribute(25, "style", "color:black;");
                // Goes through the Visible setter, so VisibleChanged is raised and showHideTask
                // tracks this open.
                __builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Visible = true; }));
                __builder.AddContent(27, Title);
                __builder.CloseElement();
            }
        }

        protected void OnClickHandler(Microsoft.AspNetCore.Components.Web.MouseEventArgs e)
        {
            // Assigning Visible, rather than calling closeModal, keeps VisibleChanged and
            // showHideTask in step.
            if (!NeverClose) Visible = false;
        }
    }
}
