/*
 * Renders a toggleable panel whose open state starts from DefaultOpen and afterwards changes only
 * through ExpandContract, which a click or an outside click drives. After the first render it
 * gives JavaScript listeners on ExpandableContent a .NET reference, so the browser calls
 * OpenAnimationDone or CloseTransitionDone when an animation or transition ends. Each of those
 * clears the animation class, flips the _expand flag and re-renders. It also reads a media query
 * result into isMobile once.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component;

public partial class ExpandableContainer
{

    [Inject] IJSRuntime JSRuntime { get; set; }

    bool isMobile;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> extraAttributes { get; set; }
    [Parameter] public string UserClasses { get; set; }
    public ElementReference ExpandableContent { get; set; }

    [Parameter] public bool RenderHtmlWhenClosed { get; set; } = false;
    [Parameter] public bool CloseOnClick { get; set; } = false;
    [Parameter] public bool ExpandedTransition { get; set; } = false;
    [Parameter] public bool MenuIsExpanded { get; set; } = false;

    [Parameter] public RenderFragment Content { get; set; }

    [Parameter] public RenderFragment ContentHeader { get; set; }

    [Parameter] public string ExpandText { get; set; }
    [Parameter] public RenderFragment ExpandContent { get; set; }

    [Parameter] public RenderFragment ContractContent { get; set; }
    [Parameter] public string ContractText { get; set; }
    [Parameter] public EventCallback<bool> OnExpandContract { get; set; }

    /// <summary>
    /// Shares its backing field with the toggle state; only the first value passed by the parent
    /// is applied, so later renders keep the state set by clicks.
    /// </summary>
    [Parameter] public bool DefaultOpen { get => _IsExpanded; set { if (!_defaultOpenApplied) { _IsExpanded = value; _defaultOpenApplied = true; } } }

    bool _defaultOpenApplied = false;

    bool _IsExpanded = false;
    [Parameter] public bool IsExpandable { get; set; } = false;

    protected void HandleClickOuside(MouseEventArgs args)
    {
         // Only an open panel is closed; when CloseOnClick is false or the panel is already
         // closed, the click is ignored.
         if(CloseOnClick && _IsExpanded) {        
           ExpandContract();
        }
    }

    void ExpandContract()
    {
         // Toggling needs both text labels, both content fragments, or IsExpandable; for example,
         // ExpandText alone with IsExpandable false leaves clicks with no effect.
         if((ExpandText != null && ContractText != null || ExpandContent != null && ContractContent != null) || IsExpandable) {
            // The Expand setter runs before _IsExpanded changes, so it sees the old state, and in
            // either direction it clears expandAnimation.
            _IsExpanded = Expand = !_IsExpanded;
            OnExpandContract.InvokeAsync(_IsExpanded);
        }
    }

    [Parameter] public bool IsExpanded { get; set; }=false;
    [Parameter] public HorizontalPosition LinkPosition { get; set; } = HorizontalPosition.Left;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The reference lets the JavaScript side call the JSInvokable methods below by the
            // names passed in, and the element reference is only usable after rendering, which is
            // why this waits for the first render.
            var objRef = DotNetObjectReference.Create(this);
            JSRuntime.InvokeAsync<string>("ListenForTransitionEnd", ExpandableContent, objRef, "CloseTransitionDone");
            JSRuntime.InvokeAsync<string>("ListenForAnimationEnd", ExpandableContent, objRef, "OpenAnimationDone");

            isMobile = await Util.MatchMediaQuery(JSRuntime,  1100);
            // isMobile is set after rendering, so a re-render is requested for it to take effect.
            StateHasChanged();
        }
    }

    public string expandAnimation { get; set; } = "";
    bool _expand = false;
    public bool Expand
    {
        get => _expand;

        set
        {
            // Clears the animation class whenever the panel is closed, or when it is open and
            // being set false; an open panel set true keeps its class.
            if (!_IsExpanded)
            {
                expandAnimation = "";
            }
            else
            {
                if (!value)
                {
                    expandAnimation = "";
                }
            }
        }
    }

    [JSInvokable]
    public void OpenAnimationDone()
    {
        expandAnimation = "";
        _expand = !_expand;
        StateHasChanged();
    }

    [JSInvokable]
    public void CloseTransitionDone()
    {
        expandAnimation = "";
        _expand = !_expand;
        StateHasChanged();
    }
}
