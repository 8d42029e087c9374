/*
 * Renders a horizontally scrolling navigation bar of templated items and drives its scrolling
 * through JavaScript interop, with the script calling back into the JSInvokable methods.
 * Initialisation allocates element-reference slots, and each render captures a reference for every
 * visible item. After the first render the script is initialised, and SetScrollable runs once,
 * then again after every SetItems call. The left and right overflow arrows follow the
 * _showLeftNavigation and _showRightNavigation flags, which SetScrollable sets and
 * NavigationScrollEnded swaps. Nothing renders until Visible is set true, because _IsVisible
 * starts false.
 */
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace Components.Prinoria.Component;

public class Toolbar<TBItem> : ComponentBase where TBItem : IToolBarButtonData
{
    /// <summary>
    /// Indexed by position among the visible items, not by position in Items; sized to
    /// MaxButtonCount in OnInitialized and only ever grown after that.
    /// </summary>
    private ElementReference[] buttonReferences;
    private ElementReference extraButton;

    [Parameter]
    public IEnumerable<TBItem> ToolBarButtonData { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (_IsVisible)
        {
            // Any exception while building the bar is caught, and its message is rendered in a div
            // in place of the toolbar.
            try
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "toolbar-container " + ContainerUserClasses + " " + (IsStuck ? "sticky" : ""));
                if (ResponsiveNavigation && _showLeftNavigation)
                {
                    __builder.OpenElement(2, "div");
                    __builder.AddAttribute(3, "class", "overflow-responsive-button overflow-responsive-button--left");
                    __builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OverflowbuttonLeftClick));
                    __builder.CloseElement();
                }

                __builder.OpenElement(5, "nav");
                __builder.AddAttribute(6, "class", "toolbar " + (Centered ? "centered" : "") + " " + UserClasses);
                __builder.AddAttribute(7, "tabindex", "-1");
                __builder.AddElementReferenceCapture(8, (value) => ToolBarContainer = value);
                // Items is the list that gets rendered; without an ItemTemplate nothing is
                // rendered from it.
                if (ItemTemplate != null && (Items?.Count ?? 0) != 0)
                {
                    // The filter is applied on every render, so hidden items take no slot and
                    // later items shift down. Example: with items A, B and C and B hidden, C uses
                    // slot 1.
                    List<TBItem> visibleItems = Items.Where(i => ItemVisible(i)).ToList();
                    if (visibleItems.Count > buttonReferences.Length)
                    {
                        Array.Resize(ref buttonReferences, visibleItems.Count);
                    }
                    for (int index = 0; index < visibleItems.Count; index++)
                    {
                        // A per-iteration copy, so the click and capture lambdas keep this item's
                        // index instead of the loop variable's final value.
                        int ci = index;
                        __builder.OpenElement(9, "div");
                        __builder.AddAttribute(10, "class", "toolbar__button");
                        __builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (e) => ScrollIntoView(buttonReferences[ci])));
                        // buttonReferences starts with MaxButtonCount slots and is grown above so
                        // that every visible item has a slot.
                        __builder.AddElementReferenceCapture(12, (value) => buttonReferences[ci] = value);
                        __builder.AddContent(13, ItemTemplate(visibleItems[ci]));
                        __builder.CloseElement();
                    }
                }

                if (ExtraButtonTemplate != null)
                {
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "toolbar__button");
                    __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (e) => ScrollIntoView(extraButton)));
                    __builder.AddElementReferenceCapture(17, (value) => extraButton = value);
                    __builder.AddContent(18, ExtraButtonTemplate);
                    __builder.CloseElement();
                }
                __builder.CloseElement();

                // The right arrow shows in two cases: there are more than three items, ShowNav is
                // on and the left arrow is hidden; or ShowNav is off and the responsive right flag
                // is set. Example: five items with ShowNav true and _showLeftNavigation false show
                // it. A null Items list fails the first case.
                if ((Items?.Count > 3 && ShowNav && !_showLeftNavigation) || (!ShowNav && ResponsiveNavigation && _showRightNavigation))
                {
                    __builder.OpenElement(19, "div");
                    __builder.AddAttribute(20, "class", "overflow-responsive-button overflow-responsive-button--right");
                    __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OverflowbuttonRightClick));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            catch (Exception ex)
            {
                __builder.OpenElement(22, "div");
                __builder.AddContent(23, ex.Message);
                __builder.CloseElement();
            }
        }
    }

    [Inject]
    private IJSRuntime jsRuntime { get; set; }

    [Parameter]
    public Sticky stickyParent { get; set; }

    private ElementReference ToolBarContainer { get; set; }

    [Parameter]
    public bool Visible
    {
        get => _IsVisible;
        // Ignores a repeated value, so setting the same parameter again queues no extra render.
        set
        {
            if (_IsVisible == value)
            {
                return;
            }

            _IsVisible = value;
            StateHasChanged();
        }
    }

    [CascadingParameter]
    public Header HeaderPart { get; set; }

    [Parameter]
    public string UserClasses { get; set; }

    [Parameter]
    public string ContainerUserClasses { get; set; }

    [Parameter]
    public RenderFragment<TBItem> ItemTemplate { get; set; }

    [Parameter]
    public RenderFragment ExtraButtonTemplate { get; set; }

    private async Task ScrollIntoView(ElementReference elem, string vertical = "nearest", string horizontal = "nearest")
    {
        await jsRuntime.InvokeVoidAsync("ScrollToolBarButtonIntoView", elem, vertical, horizontal);
    }

    /// <summary>
    /// elemIndex is a position among the visible items. A slot past the rendered items holds a
    /// default reference, and an index at or past the array length throws.
    /// </summary>
    public async Task ScrollIntoView(int elemIndex, string vertical = "nearest", string horizontal = "nearest")
    {
        Console.WriteLine(buttonReferences[elemIndex]);
        await ScrollIntoView(buttonReferences[elemIndex], vertical, horizontal);
    }

    private async Task ScrollIntoViewByIndex(ElementReference elem, int elemIndex, string vertical = "nearest", string horizontal = "nearest")
    {
        // The script receives horizontal before vertical, the reverse of this method's parameter
        // order.
        await jsRuntime.InvokeVoidAsync("ScrollToolBarButtonIntoViewByIndex", elem, elemIndex, horizontal, vertical);
    }

    public async Task ScrollIntoViewByIndex(int elemIndex, string vertical = "nearest", string horizontal = "nearest")
    {
        await ScrollIntoViewByIndex(ToolBarContainer, elemIndex, vertical, horizontal);
    }

    private async Task ScrollLeft(ElementReference elem)
    {
        var dotNetObjRef = DotNetObjectReference.Create(this);
        await jsRuntime.InvokeVoidAsync("ScrollLeft", elem, dotNetObjRef);
    }

    /// <summary>
    /// Does nothing while ClientIsScrolling is true. The script sets that flag through
    /// SetIsScrolling, and it is cleared by SetIsScrolling(false) or NavigationScrollRightEnded.
    /// </summary>
    public async Task ScrollLeft()
    {
        if (!ClientIsScrolling)
        {
            await ScrollLeft(ToolBarContainer);
        }
    }

    [Parameter]
    public EventCallback<bool> ScrollEnded { get; set; }

    [Parameter]
    public EventCallback<int> CurrentIndex { get; set; }

    private async Task ScrollRight(ElementReference elem)
    {
        var dotNetObjRef = DotNetObjectReference.Create(this);
        await jsRuntime.InvokeVoidAsync("ScrollRight", elem, dotNetObjRef);
    }

    public async Task ScrollRight()
    {
        if (!ClientIsScrolling)
        {
            await ScrollRight(ToolBarContainer);
        }
    }

    /// <summary>
    /// Both overflow arrows scroll through NavigationScroll; the script then calls
    /// NavigationScrollEnded, which swaps which arrow is shown.
    /// </summary>
    private async void OverflowbuttonLeftClick()
    {
        await NavigationScroll("left");
    }
    /// <summary>
    /// Replaces the items and clears _setscrollableCalled, so the next OnAfterRenderAsync runs
    /// SetScrollable again for the new buttons.
    /// </summary>
    public void SetItems(IEnumerable<TBItem> buttons)
    {
        Items = buttons.ToList();
        _setscrollableCalled = false;
        StateHasChanged();
    }

    private async void OverflowbuttonRightClick()
    {
        await NavigationScroll("right");
    }

    [Parameter]
    public EventCallback<List<int>> VisibleButtons { get; set; }

    /// <summary>
    /// Copies the sticky parent's state on each parameter set; IsStuck adds the sticky class to the
    /// container.
    /// </summary>
    protected override Task OnParametersSetAsync()
    {
        if (stickyParent != null)
        {
            IsStuck = stickyParent.isStuck;
        }

        return base.OnParametersSetAsync();
    }

    protected override void OnInitialized()
    {
        isPreRendering = false;
        // MaxButtonCount is read only here, so changing it later does not resize the array;
        // rendering grows it instead when more items are visible.
        buttonReferences = new ElementReference[MaxButtonCount];
        base.OnInitialized();
    }

    public System.Func<string, bool> WillNavigate { get; set; } = (s) => { return true; };

    private bool isPreRendering = true;
    [Parameter]
    public bool ShowNav { get; set; } = false;

    [Parameter]
    public int MaxButtonCount { get; set; } = 40;

    /// <summary>
    /// Registers the container with the script. Then, when responsive navigation is on and
    /// Util.MatchMediaQuery(jsRuntime, 500) returns true, the bar starts with only the right arrow
    /// shown.
    /// </summary>
    public async Task SetScrollable()
    {
        var dotNetObjRef = DotNetObjectReference.Create(this);
        await jsRuntime.InvokeVoidAsync("SetScrollable", ToolBarContainer, dotNetObjRef);

        if (ResponsiveNavigation)
        {
            bool mobile = await Util.MatchMediaQuery(jsRuntime, 500);
            if (mobile)
            {
                _showLeftNavigation = false;
                _showRightNavigation = true;
            }
        }
    }
    bool _setscrollableCalled = false;
    /// <summary>
    /// The script is initialised only on the first render. SetScrollable runs on the first render
    /// after the bar becomes visible and then once per item set, guarded by the flag. The
    /// StateHasChanged that follows lets the changed arrow flags render, and because the flag is
    /// already set the call does not repeat.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            var objRef = DotNetObjectReference.Create(this);

            await jsRuntime.InvokeVoidAsync("ToolbarScroll.initialize", ToolBarContainer, objRef);
        }
        if (!_setscrollableCalled && _IsVisible && !isPreRendering)
        {
            await SetScrollable();
            _setscrollableCalled = true;
            StateHasChanged();
        }
    }

    [Parameter]
    public bool Centered { get; set; } = false;

    private bool _IsVisible { get; set; } = false;

    public async Task<bool> StopScrolling()
    {
        return await Util.RemoveClass(jsRuntime, ToolBarContainer, "scrolling");
    }

    public async Task<bool> IsScrolling()
    {
        return await Util.HasClass(jsRuntime, ToolBarContainer, "scrolling");
    }

    /// <summary>
    /// Flips both flags together, so a state with only the right arrow shown becomes one with only
    /// the left arrow shown, and back.
    /// </summary>
    private void SwitchNavigationButtons()
    {
        _showRightNavigation = !_showRightNavigation;
        _showLeftNavigation = !_showLeftNavigation;
    }

    private bool _showLeftNavigation { get; set; } = false;
    private bool _showRightNavigation { get; set; } = false;

    public async Task NavigationScroll(string direction)
    {
        var dotNetObjRef = DotNetObjectReference.Create(this);
        // 255 is passed to the script unchanged, together with the direction.
        await jsRuntime.InvokeVoidAsync("NavigationScroll", ToolBarContainer, 255, direction, dotNetObjRef);
    }

    [JSInvokable]
    public async void ScrollBarStopped(object visibleButtons)
    {
        StopScrolling();
        List<int> buttons = JsonConvert.DeserializeObject<List<int>>(visibleButtons.ToString());
        if (buttons.Count() != 0)
        {
            await VisibleButtons.InvokeAsync(buttons);
        }
        
    }

    [JSInvokable]
    public void NavigationScrollEnded()
    {
        SwitchNavigationButtons();
        StateHasChanged();
    }

    [JSInvokable]
    public void NavigationScrollLeftEnded(bool scrolled)
    {
        ScrollEnded.InvokeAsync(scrolled);
    }

    [JSInvokable]
    public void NavigationScrollRightEnded(bool scrolled)
    {
        // Unlike its left counterpart, this clears ClientIsScrolling and re-renders before
        // reporting.
        ClientIsScrolling = false;
        StateHasChanged();
        ScrollEnded.InvokeAsync(scrolled);
    }

    private bool IsStuck { get; set; } = false;
    private bool ClientIsScrolling { get; set; } = false;

    [JSInvokable]
    public void SetIsScrolling(bool scrolling)
    {
        ClientIsScrolling = scrolling;
        StateHasChanged();
        ScrollEnded.InvokeAsync(scrolling);
    }

    [JSInvokable]
    public void SetCurrentIndex(int index)
    {
        // Adds one before forwarding, so an index of 0 from the script reaches CurrentIndex as 1.
        CurrentIndex.InvokeAsync(index + 1);
    }

    [Parameter]
    public bool ResponsiveNavigation { get; set; } = true;

    /// <summary>
    /// The default filter keeps items whose IsVisible is true; the result decides both which items
    /// render and their slot positions.
    /// </summary>
    [Parameter]
    public System.Func<TBItem, bool> ItemVisible { get; set; } = (i) => { return i.IsVisible; };

    [Parameter]
    public List<TBItem> Items { get; set; } = new List<TBItem>();

    [Parameter]
    public bool DisableClickScroll { get; set; } = false;
}
