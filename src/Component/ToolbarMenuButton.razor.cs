/*
 * Renders one toolbar entry either as a plain button or as a route link, depending on IsButtonTag.
 * In button mode a click first awaits the ButtonClicked callback and then asks the Util helper to
 * scroll the captured button element into view. In link mode, navigation and active highlighting
 * are left to NavLink, and no click callback is wired.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component;

public class ToolbarMenuButton : ComponentBase
{
    [Inject]
    IJSRuntime jsRuntime { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public bool IsButtonTag { get; set; } = false;

    [Parameter]
    public string Href { get; set; } = "";

    [Parameter]
    public EventCallback ButtonClicked { get; set; }

    [CascadingParameter]
    public Toolbar<IToolBarButtonData> ToolBarNav { get; set; }

    /// <summary>
    /// Captured only when the button branch renders. In link mode it keeps its default value, so
    /// ScrollIntoView then has no rendered element to refer to.
    /// </summary>
    ElementReference buttonElement { get; set; }

    public void ScrollIntoView()
    {
        Util.ScrollIntoView(jsRuntime, buttonElement, "nearest", "center");
    }

    /// <summary>
    /// The scroll request is made only after ButtonClicked has completed.
    /// </summary>
    public async Task OnButtonClicked(MouseEventArgs evt)
    {
        await ButtonClicked.InvokeAsync(evt);
        ScrollIntoView();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (IsButtonTag)
        {
            __builder.OpenElement(0, "button");

            __builder.AddAttribute(1, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<Microsoft.AspNetCore.Components.Web.MouseEventArgs, System.Threading.Tasks.Task>(OnButtonClicked)));
            __builder.AddElementReferenceCapture(2, __value => { buttonElement = __value; });
            __builder.AddContent(3, ChildContent);
            __builder.CloseElement();
        }
        else
        {
            // The link branch uses sequence numbers 4 to 9, apart from the button branch's 0 to 3,
            // so the renderer treats the two shapes as different content when IsButtonTag changes.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(4);
            __builder.AddAttribute(5, "href", (object)Href);
            __builder.AddAttribute(6, "ActiveClass", "link-active");
            // With NavLinkMatch.All, link-active is applied only when the current URL matches Href
            // as a whole, not merely by prefix.
            __builder.AddAttribute(7, "Match", Microsoft.AspNetCore.Components.Routing.NavLinkMatch.All);
            __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(9, ChildContent);
            }
            ));
            __builder.CloseComponent();
        }


    }
}
