using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Base for Component
    /// </summary>
    public class ToolTip : ComponentBase
    {
        [Inject]
        IJSRuntime jsRuntime { get; set; }

        /// <summary>
        /// This paramter closes the current tooltip if the user clicks on the outside of the tooltip.
        /// </summary>
        [Parameter]
        public bool AllowCloseOnOutsideTip { get; set; } = true;

        /// <summary>
        /// HTML reference
        /// </summary>
        ElementReference TipButton { get; set; }

        /// <summary>
        /// Tooltip HTML reference
        /// </summary>
        ElementReference Tip { get; set; }

        /// <summary>
        /// HTML reference that is inside the whole tooltip. This will be used for on check clikc outisde of the tooltip.
        /// </summary>
        ElementReference TipContainer { get; set; }

        /// <summary>
        /// Text of the Tooltip
        /// </summary>
        [Parameter]
        public string? TipText { get; set; }

        /// <summary>
        /// Paramter so we can input a component as the child component of the tooltip
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// sets the visiablity of the popup true / false
        /// </summary>
        [Parameter]
        public bool IsVisible { get; set; } = false;

        /// <summary>
        /// This is a parameter that goes into the font-type fields.
        /// </summary>
        [Parameter]
        public string? FontTypeText { get; set; }

        /// <summary>
        /// True when there is font-type text to show
        /// </summary>
        bool HasText => !string.IsNullOrEmpty(FontTypeText);

        /// <summary>
        /// Render the content to the tooltip
        /// </summary>
        RenderFragment RenderContent()
        {
            // FontTypeText is used only when no ChildContent is given. It is rendered as raw
            // markup, not encoded text.
            if (HasText && ChildContent is null)
                return __builder2 =>
                {
                    __builder2.OpenComponent<FontType>(27);
                    __builder2.AddAttribute(28, "Style", FontStyle.paragraph);
                    __builder2.AddAttribute(29, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(30, (MarkupString)FontTypeText);
                    }));
                    __builder2.CloseComponent();
                };

            return ChildContent;
        }

        /// <summary>
        /// Extra classes for the Tiptext
        /// </summary>
        [Parameter]
        public string? UserClasses { get; set; }

        /// <summary>
        /// string for the current position
        /// </summary>
        string? _currentPosition { get; set; }

        /// <summary>
        /// Mobile padding
        /// </summary>
        int _mobilePadding { get; set; } = 20;

        /// <summary>
        /// current arrow
        /// </summary>
        string _currentArrow { get; set; } = "under";

        /// <summary>
        /// Current arrow postion to align with the tip button
        /// </summary>
        string? _currentArrowPosition { get; set; }

        /// <summary>
        /// Raised when the visibility of the popup changes
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        /// <summary>
        /// Show and hide dialog
        /// </summary>
        async Task ShowHide(MouseEventArgs m)
        {
            // Visibility flips before the position is computed, so OnElementClick sees the new
            // state and only measures the popup when it is opening.
            IsVisible = !IsVisible;

            // if it is the popup being shown, reset the position
            if (IsVisible)
            {
                await OnElementClick(m);
            }
            // The new state is reported to the parent so a two-way bound IsVisible stays in sync.
            await IsVisibleChanged.InvokeAsync(IsVisible);
        }

        bool IsOverFlown(WindowDimensions window, BoundingClientRect bounding)
        {
            // True when any edge of the rectangle lies outside the window, in viewport pixels.
            return (bounding.Top < 0) || (bounding.Left < 0) || (bounding.Bottom > window.Height) || (bounding.Right > window.Width);
        }
        /// <summary>
        /// Updates the popup when the use user click on the information popup. It calculates the new position relative to the current screen dimensions and placement on the page.
        /// </summary>
        async Task OnElementClick(MouseEventArgs e)
        {
            // Requires a global "viewDimensions" JS function. This call sits outside the try
            // below, so a failure here propagates to the caller.
            var windowDimensions = await jsRuntime.InvokeAsync<WindowDimensions>("viewDimensions");
            BoundingClientRect TipContainerBounds = new();
            BoundingClientRect ToolTipPopup = new();

            // async js calls can fail if the user leaves the page or if the teams app hasnt loaded yet.
            try
            {
                // On any interop failure the method returns early, keeping the previous
                // _currentPosition and _currentArrowPosition.
                TipContainerBounds = await jsRuntime.InvokeAsync<BoundingClientRect>("boundingClientRect", TipContainer);
                if (IsVisible)
                {
                    // The popup width stays 0 unless visible. In that case the centring terms
                    // below reduce to the container width alone.
                    ToolTipPopup = await jsRuntime.InvokeAsync<BoundingClientRect>("boundingClientRect", Tip);
                }
            }
            catch
            {
                return;
            }

            // Horizontal centre of the tip container. Example: Left 100, Width 20 gives x = 110.
            var x = Convert.ToInt32((TipContainerBounds.Left + TipContainerBounds.Width / 2f));
            // The popup is anchored by "bottom" equal to the container height, so it sits directly
            // above the container.
            var topPosition = (int)TipContainerBounds.Height;
            // Default offset, kept only when the right-edge branch below finds no overflow. Every
            // other branch replaces it.
            var leftPosition = x - ((int)ToolTipPopup.Width / 2 - (int)TipContainerBounds.Width / 2);
            bool smallMobile = await Util.MatchMediaQuery(jsRuntime, 320);

            // The popup's left half would cross the left screen edge. It is shifted so it starts
            // _mobilePadding px from the edge. Example: centre 50, padding 20 gives left -30.
            if (TipContainerBounds.Left + TipContainerBounds.Width / 2f < ToolTipPopup.Width / 2f)
            {
                // Screens matching the 320 px query use 10 px padding. The field keeps that value
                // for later clicks.
                if (smallMobile)
                    _mobilePadding = 10;
                leftPosition = (int)(TipContainerBounds.Left + TipContainerBounds.Width / 2f - _mobilePadding) * -1;
            }
            else if (TipContainerBounds.Left + TipContainerBounds.Width / 2f + ToolTipPopup.Width / 2 > windowDimensions.Width)
            {
                // The popup's right half would pass the window width, so it is pulled left by the
                // overflow plus half its width, less the padding.
                if (windowDimensions.Width < TipContainerBounds.Left + ToolTipPopup.Width / 2f + TipContainerBounds.Width)
                {
                    leftPosition = (int)(TipContainerBounds.Left + ToolTipPopup.Width / 2f + TipContainerBounds.Width - (windowDimensions.Width) + ToolTipPopup.Width / 2f - _mobilePadding) * -1;
                }
            }
            else
            {
                // Normal case: centres the popup over the container, offset by the padding.
                // Example: popup 200, container 20, padding 20 gives -(100 + 10 - 20) = -90.
                leftPosition = (int)(ToolTipPopup.Width / 2f + TipContainerBounds.Width / 2f - _mobilePadding) * -1;
            }
            _currentPosition = $"position:absolute; left:{leftPosition.ToString()}px; bottom:{topPosition.ToString()}px;";
            // Arrow offset inside the popup that points back at the container centre. With the -90
            // example: 90 - 6 + 10 = 94 px. The 6 px presumably corresponds to half the arrow's
            // width.
            _currentArrowPosition = "left:" + (-leftPosition - 6 + (int)(TipContainerBounds.Width / 2f)).ToString() + "px;";
        }

        /// <summary>
        /// Automatically register to close the context menu if the user clicks on the outside of the context menu
        /// </summary>
        /// <param name="firstRender">If the component has been registered with the new returning event</param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The listener is registered once, on the first render. Changing
            // AllowCloseOnOutsideTip afterwards has no effect.
            if (firstRender && AllowCloseOnOutsideTip)
            {
                try
                {
                    // The JS side calls back into this instance through this reference, by the
                    // method name in callbackMethod.
                    var objRef = DotNetObjectReference.Create(this);
                    // A string is used because the js plugin is used to add listening and closing events. It checks to see if the element is one of the parent or child elements to determine if it should call the invokable method.
                    await jsRuntime.InvokeAsync<string>("addListenerClosablesWindowListener", TipContainer, "tooltip-wrapper", callbackMethod, objRef);
                }
                catch (Exception ex)
                {

                }
            }
        }
        /// <summary>
        /// Closing event for when the user clicks outside the tooltip
        /// </summary>
        [JSInvokable]
        public void OutsideTipSelected()
        {
            // Closing from outside raises IsVisibleChanged, so a bound parent value stays in sync.
            // The listener hears every click on the page, so a closed tip reports nothing.
            if (IsVisible)
            {
                IsVisible = false;
                _ = IsVisibleChanged.InvokeAsync(IsVisible);
            }
            // Invoked from JS outside Blazor's event pipeline, so a re-render must be requested
            // explicitly.
            StateHasChanged();
        }

        /// <summary>
        /// Must match the name of the [JSInvokable] method above, or the JS callback fails.
        /// </summary>
        protected string callbackMethod = "OutsideTipSelected";

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Nothing is rendered when there is no TipText, no ChildContent and no FontTypeText.
            if (!(string.IsNullOrWhiteSpace(TipText) && ChildContent is null) || HasText)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "tooltip-wrapper " + (!string.IsNullOrEmpty(TipText) ? "tiptext" : "") + "  " + UserClasses);
                __builder.AddElementReferenceCapture(2, __value => { TipContainer = __value; });
                // With TipText the content is shown inline under a heading, with no button, toggle
                // or positioning.
                if (!string.IsNullOrEmpty(TipText))
                {
                    __builder.OpenComponent<FontType>(3);
                    __builder.AddAttribute(4, "Style", FontStyle.h2s);
                    __builder.AddAttribute(5, "ChildContent", (RenderFragment)(__builder2 =>
                    {
                        __builder2.AddContent(6, TipText);
                    }));
                    __builder.CloseComponent();
                    __builder.AddContent(7, RenderContent());
                }
                else
                {
                    __builder.OpenElement(8, "button");
                    __builder.AddAttribute(9, "class", "tooltipbutton info");
                    __builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowHide));
                    __builder.AddElementReferenceCapture(11, __value => { TipButton = __value; });
                    __builder.CloseElement();
                    if (IsVisible)
                    {
                        __builder.OpenElement(12, "div");
                        __builder.AddAttribute(13, "class", "tooltip");
                        // Replaces the Unicode minus sign with an ASCII hyphen so negative offsets
                        // stay valid CSS. Visibility is always "visible" here because this block
                        // renders only while IsVisible is true.
                        __builder.AddAttribute(14, "style", _currentPosition?.Replace("−", "-") + " " + (IsVisible ? "visibility:visible" : "visibility:hidden"));
                        __builder.AddElementReferenceCapture(15, __value => { Tip = __value; });
                        __builder.OpenElement(16, "div");
                        __builder.AddAttribute(17, "class", "close-button");
                        __builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowHide));
                        __builder.CloseElement();
                        __builder.AddMarkupContent(19, "\r\n                    ");
                        __builder.OpenElement(20, "div");
                        __builder.AddAttribute(21, "class", "container");
                        __builder.AddContent(22, RenderContent());
                        __builder.CloseElement();
                        __builder.AddMarkupContent(23, "\r\n                    ");
                        __builder.OpenElement(24, "div");
                        __builder.AddAttribute(25, "class", "tooltiparrow " + _currentArrow);
                        __builder.AddAttribute(26, "style", _currentArrowPosition);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
            }
        }

        public class BoundingClientRect
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double Top { get; set; }
            public double Right { get; set; }
            public double Bottom { get; set; }
            public double Left { get; set; }
        }

        public class WindowDimensions
        {
            public double Width { get; set; }
            public double Height { get; set; }
        }
    }
}
