/*
 * Renders a submit input whose CSS classes are assembled from several enum-to-class lookup tables,
 * and wraps the caller's onclick callback so that clicks are ignored while one is still running.
 * DoOnClick sets an in-progress flag, optionally re-renders with a waiting class, awaits the
 * callback, and then clears both in a finally block. Attributes the caller passes that match no
 * parameter are splatted onto the input after the fixed ones. OnInitialized gives a supplied
 * LinkItem a default Target before the first render.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class ButtonUmbracoForm : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "input");
            // Every enum value is looked up in its table, so a value with no entry throws
            // KeyNotFoundException. With all defaults this yields "    btn btn-primary ripple  ",
            // because empty entries and a null UserClasses add only spaces, which the browser
            // ignores.
            __builder.AddAttribute(1, "class", ButtonRightImageDic[RightImage] + " " + ButtonPositionDic[positionButton] + " " + ButtonLeftImageDic[LeftImage] + " " + ButtonLinkColorDic[LinkColor] + " " + ClassString + " " + UserClasses + " " + (IsWaiting ? " waiting " : ""));
            // The click goes through DoOnClick rather than straight to onclick, so the
            // repeat-click guard and the wait indicator apply.
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<Microsoft.AspNetCore.Components.Web.MouseEventArgs, Task>(this.DoOnClick)));
            __builder.AddAttribute(3, "type", "submit");
            // Blazor omits a boolean attribute whose value is false, so disabled appears in the
            // markup only when Disabled is true.
            __builder.AddAttribute(4, "disabled", Disabled);
            // Added after the fixed attributes, so a captured attribute with the same name, such
            // as class or type, wins over the value set above.
            __builder.AddMultipleAttributes(5, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IEnumerable<KeyValuePair<string, object>>>((IEnumerable<KeyValuePair<string, object>>)extraAttributes));
            __builder.CloseElement();
        }
        
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> extraAttributes { get; set; }
        
        public string BtnType => ButtonTypeDic[Type];
        public string type => !onclick.HasDelegate ? "submit" : "button";

        [Parameter]
        public string ButtonText { get; set; }
        [Parameter]
        public EventCallback<MouseEventArgs> onclick { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public ButtonType Type { get; set; } = ButtonType.Primary;
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public bool UseWaitIndicator { get; set; } = false;
        /// <summary>
        /// Only DoOnClick sets this, and only when UseWaitIndicator is true.
        /// </summary>
        protected bool IsWaiting { get; set; } = false;

        [Parameter] public bool Ripple { get; set; } = true;

        [Parameter] public string UserClasses { get; set; }

        [Parameter] public LinkItem ButtonHrefLink { get; set; } = null;

        [Parameter] public bool AllowMultiClick { get; set; } = false;

        /// <summary>
        /// Returns at once while an earlier click is still in progress unless AllowMultiClick is
        /// set. When Disabled is true the callback is skipped, but the finally block still runs and
        /// resets the flag.
        /// </summary>
        protected async Task DoOnClick(MouseEventArgs args)
        {
            if (_clickEventInProgress && !AllowMultiClick)
                return;
            try
            {
                if (!Disabled)
                {
                    _clickEventInProgress = true;


                    if (UseWaitIndicator)
                    {
                        IsWaiting = true;
                        // Re-rendering before the await lets the waiting class show while the
                        // callback is still running.
                        StateHasChanged();
                    }
                    // If no delegate was assigned to onclick, InvokeAsync completes without doing
                    // anything.
                    await onclick.InvokeAsync(args);
                }
            }
            finally
            {
                // Cleared in finally so that an exception thrown by the callback does not leave
                // the button permanently ignoring clicks.
                _clickEventInProgress = false;
                if (IsWaiting)
                {
                    IsWaiting = false;
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// For example, Type SecondaryPiller with Ripple on gives "btn btn-secondary
        /// btn-secondary-piller ripple", and with Ripple off a trailing space replaces "ripple".
        /// </summary>
        private string ClassString => "btn " + BtnType + " " + (Ripple ? "ripple" : "");

        private bool _clickEventInProgress = false;

        /// <summary>
        /// Every ButtonType member has an entry here, and several share classes; LinkPrimary and
        /// LinkPrimaryWithHref map to the same string.
        /// </summary>
        private Dictionary<ButtonType, string> ButtonTypeDic = new Dictionary<ButtonType, string>
        {
          { ButtonType.Primary, "btn-primary" },
          { ButtonType.Secondary, "btn-secondary" },
          { ButtonType.SecondaryAsLink, "btn-secondary btn-link-secondary-aslink" },
          { ButtonType.Piller, "btn-piller" },
          { ButtonType.PrimaryPiller, "btn-primary btn-primary-piller" },
          { ButtonType.PrimaryPillerSmall, "btn-primary btn-primary-piller btn-primary-piller-small" },
          { ButtonType.PrimaryPillerLarge, "btn-primary btn-primary-piller btn-primary-piller-large" },
          { ButtonType.SecondaryPiller, "btn-secondary btn-secondary-piller" },
          { ButtonType.SecondaryPillerSmall, "btn-secondary btn-secondary-piller btn-secondary-piller-small" },
          { ButtonType.SecondaryPillerLarge, "btn-secondary btn-secondary-piller btn-secondary-piller-large" },
          { ButtonType.LinkPrimary, "btn-link-primary" },
          { ButtonType.LinkPrimaryPiller, "btn-link-primary btn-link-primary-piller" },
          { ButtonType.LinkPrimaryWithHref, "btn-link-primary" },
          { ButtonType.LinkSecondary, "btn-link-secondary" },
          { ButtonType.LinkSecondaryPiller, "btn-link-secondary btn-link-secondary-piller" },
          { ButtonType.LinkSecondaryWithHref, "btn-link-secondary btn-link-secondary-withhref" },
          { ButtonType.Remove, "btn-remove" },
          { ButtonType.UnderlineLink, "btn-underline-link" },
          { ButtonType.Invisible, "btn-invisible" },
        };

        [Parameter] public ButtonRightImage RightImage { get; set; } = ButtonRightImage.none;
        private Dictionary<ButtonRightImage, string> ButtonRightImageDic = new Dictionary<ButtonRightImage, string>
        {
          { ButtonRightImage.Arrow, "arrow" },
          { ButtonRightImage.none, "" },
        };

        [Parameter] public ButtonLeftImage LeftImage { get; set; } = ButtonLeftImage.none;
        private Dictionary<ButtonLeftImage, string> ButtonLeftImageDic = new Dictionary<ButtonLeftImage, string>
        {
          { ButtonLeftImage.bankID, "left-image bank-id" },
          { ButtonLeftImage.none, "" },
        };

        [Parameter] public ButtonLinkColor LinkColor { get; set; } = ButtonLinkColor.primary;
        private Dictionary<ButtonLinkColor, string> ButtonLinkColorDic = new Dictionary<ButtonLinkColor, string>
        {
          { ButtonLinkColor.green, "green" },
          { ButtonLinkColor.primary, "" },
        };

        private bool isLink {  get { return ButtonHrefLink != null && ButtonHrefLink?.Href != ""; } }

        /// <summary>
        /// Sets Target to "_top" on the LinkItem instance passed in when its Target is null,
        /// leaving any Target already given untouched. Runs once, before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            if (ButtonHrefLink != null)
            {
                if (ButtonHrefLink.Target == null)
                {
                    ButtonHrefLink.Target = "_top";
                }
            }
        }

        [Parameter] public ButtonPosition positionButton { get; set; } = ButtonPosition.none;
        private Dictionary<ButtonPosition, string> ButtonPositionDic = new Dictionary<ButtonPosition, string>
        {
          { ButtonPosition.center, "position-center" },
          { ButtonPosition.none, "" },
        };

        /// <summary>
        /// These enum members are the keys of the lookup tables above, so adding a member needs a
        /// matching table entry or rendering throws.
        /// </summary>
        public enum ButtonLeftImage
        {
            bankID, none
        }
        public enum ButtonLinkColor
        {
            green, primary
        }
        public enum ButtonPosition
        {
            center, none
        }
        public enum ButtonRightImage
        {
            Arrow, none
        }
        public enum ButtonType
        {
            Primary, Secondary, SecondaryAsLink, Piller, PrimaryPiller, PrimaryPillerSmall, PrimaryPillerLarge, SecondaryPiller, SecondaryPillerSmall, SecondaryPillerLarge, LinkPrimary, LinkPrimaryPiller, LinkPrimaryWithHref, LinkSecondary, LinkSecondaryPiller, LinkSecondaryWithHref, Remove, UnderlineLink, Invisible
        }
    }
}
