/*
 * Renders a clickable div around child content. A click runs the parent's ButtonClicked callback
 * and then scrolls the div into view through JS interop, using the element reference captured at
 * render time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component;
public class ToolbarButton : ComponentBase
{
    [Inject]
    IJSRuntime jsRuntime { get; set; }
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public EventCallback ButtonClicked { get; set; }
    
    /// <summary>
    /// Filled in by the element reference capture when the div renders, and ScrollIntoView relies
    /// on it.
    /// </summary>
    private ElementReference buttonElement { get; set; }

    public void ScrollIntoView()
    {
        Util.ScrollIntoView(jsRuntime, buttonElement, "nearest", "center");
    }
    /// <summary>
    /// Scrolling happens only after the callback completes; an exception from ButtonClicked
    /// reaches the renderer through the returned task.
    /// </summary>
    public async Task OnButtonClicked(MouseEventArgs evt)
    {
        await ButtonClicked.InvokeAsync(evt);
        ScrollIntoView();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "toolbarbutton");
        // The callback's receiver is this component, so the component re-renders after the click
        // handler finishes.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnButtonClicked));
        builder.AddElementReferenceCapture(3, value => buttonElement = value);
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
