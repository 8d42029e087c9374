/*
 * Renders a styled button, or an anchor when a link with a non-empty href is supplied. Its CSS
 * classes come from looking up each enum parameter in a private dictionary and appending the user
 * classes. Button clicks go through DoOnClick, which blocks overlapping clicks, can show a spinner
 * while the awaited onclick callback runs, and resets that state in a finally block. IsWaiting and
 * the in-progress flag are the state shared between the click handler and the render method.
 */
using Microsoft.AspNetCore.Components;
using Components.Prinoria;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    public class Button : ComponentBase
    {
        /// <summary>
        /// Static spinner markup, appended as raw HTML after the content whenever IsWaiting is
        /// true.
        /// </summary>
        private const string SpinnerMarkup = "<div class=\"button-spinner loader\"><svg class=\"circular\"><circle class=\"path\" stroke=\"black\" cx=\"15\" cy=\"15\" r=\"10\" fill=\"none\" stroke-width=\"2\" stroke-miterlimit=\"10\"></circle></svg></div>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Every member of each enum has an entry in its dictionary, so any named value
            // resolves. With all defaults the result is "    btn btn-primary ripple", because the
            // four empty entries still add their separating spaces.
            var baseClasses = ButtonRightImageDic[RightImage] + " " + ButtonPositionDic[positionButton] + " " + ButtonLeftImageDic[LeftImage] + " " + ButtonLinkColorDic[LinkColor] + " " + ClassString;
            var waitingClass = IsWaiting ? " waiting " : "";
            // Content is hidden only while waiting with the indicator enabled, so the spinner
            // takes the place of the text.
            var showContent = !IsWaiting || !UseWaitIndicator;

            // isLink is true when a link object is present and its Href is anything other than the
            // empty string, including null.
            if (isLink)
            {
                // Sequence numbers are fixed per call site, and the two branches use separate
                // ranges so the renderer diffs correctly when the element switches between anchor
                // and button. The anchor gets no onclick, so DoOnClick is never reached from it.
                builder.OpenElement(0, "a");
                builder.AddAttribute(1, "class", baseClasses + "  islink \r\n            " + UserClasses + " " + waitingClass);
                builder.AddAttribute(2, "disabled", Disabled);
                // The position of the captured attributes matters: they override class and
                // disabled above, while href, target and style below override any captured values
                // with the same name.
                builder.AddMultipleAttributes(3, extraAttributes);
                builder.AddAttribute(4, "href", ButtonHrefLink.Href);
                builder.AddAttribute(5, "target", ButtonHrefLink.Target);
                builder.AddAttribute(6, "style", "text-decoration:none;");
                if (showContent)
                {
                    builder.OpenElement(7, "span");
                    builder.AddContent(8, string.IsNullOrEmpty(ButtonText) ? "" : ButtonText);
                    builder.AddMarkupContent(9, "\r\n                ");
                    builder.AddContent(10, ChildContent);
                    builder.CloseElement();
                }
                if (IsWaiting)
                {
                    builder.AddMarkupContent(11, SpinnerMarkup);
                }
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(12, "button");
                // A literal disabled class is added alongside the disabled attribute so it can be
                // styled.
                builder.AddAttribute(13, "class", baseClasses + " " + UserClasses + " " + waitingClass + " " + (Disabled ? "disabled" : ""));
                // Binding DoOnClick instead of the onclick parameter applies the disabled,
                // re-entrancy and wait-indicator logic.
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoOnClick));
                // Without an onclick handler the button is type submit and submits an enclosing
                // form.
                builder.AddAttribute(15, "type", type);
                builder.AddAttribute(16, "disabled", Disabled);
                builder.AddMultipleAttributes(17, extraAttributes);
                if (showContent)
                {
                    builder.OpenElement(18, "span");
                    builder.AddContent(19, string.IsNullOrEmpty(ButtonText) ? "" : ButtonText);
                    builder.AddMarkupContent(20, "\r\n                ");
                    builder.AddContent(21, ChildContent);
                    builder.CloseElement();
                }
                if (IsWaiting)
                {
                    builder.AddMarkupContent(22, SpinnerMarkup);
                }
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Any attribute set by the caller that matches no parameter lands here and is splatted
        /// onto the rendered element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> extraAttributes { get; set; }

        

        [Parameter]
        public ButtonType Type { get; set; } = ButtonType.Primary;

        public string BtnType
        {
            get
            {
                return ButtonTypeDic[Type];
            }
        }
        /// <summary>
        /// A new ButtonType member needs an entry here, or the lookup in BtnType throws during
        /// rendering.
        /// </summary>
        private Dictionary<ButtonType, string> ButtonTypeDic = new Dictionary<ButtonType, string>
        {
            {ButtonType.Primary, "btn-primary" },
            {ButtonType.Secondary, "btn-secondary" },
            {ButtonType.SecondaryAsLink, "btn-secondary btn-link-secondary-aslink" },
            {ButtonType.Piller, "btn-piller" },
             {ButtonType.PillerBlue, "btn-piller blue" },
            {ButtonType.PrimaryPiller, "btn-primary btn-primary-piller" },
            {ButtonType.PrimaryPillerSmall, "btn-primary btn-primary-piller btn-primary-piller-small" },
            {ButtonType.PrimaryPillerLarge, "btn-primary btn-primary-piller btn-primary-piller-large" },
            {ButtonType.SecondaryPiller, "btn-secondary btn-secondary-piller" },
            {ButtonType.SecondaryPillerSmall, "btn-secondary btn-secondary-piller btn-secondary-piller-small" },
            {ButtonType.SecondaryPillerLarge, "btn-secondary btn-secondary-piller btn-secondary-piller-large" },
            { ButtonType.LinkPrimary, "btn-link-primary" },
            { ButtonType.LinkPrimaryPiller, "btn-link-primary btn-link-primary-piller" },
            { ButtonType.LinkPrimaryWithHref, "btn-link-primary" },
            { ButtonType.LinkSecondary, "btn-link-secondary" },
            { ButtonType.LinkSecondaryPiller, "btn-link-secondary btn-link-secondary-piller" },
            { ButtonType.LinkSecondaryWithHref, "btn-link-secondary btn-link-secondary-withhref" },
            { ButtonType.Remove, "btn-remove" },
            { ButtonType.RemoveBlack, "btn-remove black" },
            { ButtonType.Add, "btn-add" },
            { ButtonType.UnderlineLink, "btn-underline-link" },
            { ButtonType.BoxButton, "btn-box" },
            { ButtonType.RemoveIcon, "btn-remove-icon" },
            { ButtonType.TooltipIcon, "btn-tooltip-icon" },
            { ButtonType.DotsIcon, "btn-dots-icon" },
            { ButtonType.TextAndIcon, "btn-text-icon" },
            { ButtonType.Invisible, "btn-invisible" },
            { ButtonType.PrimaryText, "btn-primary-text" }
        };

        [Parameter]
        public ButtonRightImage RightImage { get; set; } = ButtonRightImage.none;

        private Dictionary<ButtonRightImage, string> ButtonRightImageDic = new Dictionary<ButtonRightImage, string>
        {
            {ButtonRightImage.Arrow, "arrow" },
            {ButtonRightImage.none, "" },
        };


        [Parameter]
        public ButtonLeftImage LeftImage { get; set; } = ButtonLeftImage.none;

        private Dictionary<ButtonLeftImage, string> ButtonLeftImageDic = new Dictionary<ButtonLeftImage, string>
        {
            {ButtonLeftImage.Remove, "left-image remove" },
            {ButtonLeftImage.Edit, "left-image edit" },
            {ButtonLeftImage.view, "left-image view" },
            {ButtonLeftImage.bankID, "left-image bank-id"},
            {ButtonLeftImage.none, "" },
        };


        [Parameter]
        public ButtonLinkColor LinkColor { get; set; } = ButtonLinkColor.primary;

        private Dictionary<ButtonLinkColor, string> ButtonLinkColorDic = new Dictionary<ButtonLinkColor, string>
        {
            {ButtonLinkColor.green, "green" },
            {ButtonLinkColor.primary, "" },
        };

        [Parameter]
        public ButtonPosition positionButton { get; set; } = ButtonPosition.none;

        private Dictionary<ButtonPosition, string> ButtonPositionDic = new Dictionary<ButtonPosition, string>
        {
            {ButtonPosition.center, "position-center" },
            {ButtonPosition.none, "" },
        };

        [Parameter]
        public string ButtonText { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> onclick { get; set; }

        public string type => onclick.HasDelegate ? "button" : "submit";

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool UseWaitIndicator { get; set; } = false;

        /// <summary>
        /// Set to true only by DoOnClick, and only when UseWaitIndicator is on.
        /// </summary>
        protected bool IsWaiting { get; set; } = false;
        private bool _clickEventInProgress = false;

        protected async Task DoOnClick(MouseEventArgs args)
        {
            // The await below yields, so a second click can arrive while the first callback is
            // pending, and it is dropped unless AllowMultiClick is set. This return sits outside
            // the try so that a dropped click does not clear the flag held by the running one.
            if (_clickEventInProgress && !AllowMultiClick)
                return;
            try
            {

                // Returning here still runs the finally block, which re-renders with cleared
                // state.
                if (Disabled)
                    return;
                _clickEventInProgress = true;
                if (UseWaitIndicator)
                {
                    IsWaiting = true;
                    // Forces a render before awaiting, so the spinner shows and the content is
                    // hidden while the callback runs.
                    StateHasChanged();
                }
                await onclick.InvokeAsync(args);
            }
            finally
            {
                // Runs after the callback completes or throws, and after the disabled return, so
                // the button is unlocked and the spinner removed.
                _clickEventInProgress = false;
                IsWaiting = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// With Ripple false this yields "btn btn-primary " with a trailing space.
        /// </summary>
        private string ClassString => "btn " + BtnType + " " + (Ripple ? "ripple" : "");

        [Parameter]
        public bool Ripple { get; set; } = true;

        [Parameter]
        public LinkItem ButtonHrefLink { get; set; } = null;

        [Parameter]
        public bool AllowMultiClick { get; set; } = false;

        private bool isLink => ButtonHrefLink != null && ButtonHrefLink?.Href != "";

        /// <summary>
        /// This runs once, so only the link object present at first initialization gets the "_top"
        /// default. It sets Target on the caller's own object.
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

        /// <summary>
        /// Each of these enums is the key type of one class dictionary above.
        /// </summary>
        public enum ButtonLeftImage { Remove = 0, Edit, view, bankID, none };
        public enum ButtonPosition { center = 0, none };
        public enum ButtonType { Primary = 0, Secondary, SecondaryAsLink, Piller, PillerBlue, PrimaryPiller, PrimaryPillerSmall, PrimaryPillerLarge, SecondaryPiller, SecondaryPillerSmall, SecondaryPillerLarge, LinkPrimary, LinkPrimaryPiller, LinkPrimaryWithHref, LinkSecondary, LinkSecondaryPiller, LinkSecondaryWithHref, Remove, RemoveBlack, Add, UnderlineLink, BoxButton, RemoveIcon, TooltipIcon, DotsIcon, TextAndIcon, Invisible, PrimaryText };
        public enum ButtonRightImage { Arrow = 0, none };
        public enum ButtonLinkColor { green = 0, primary };

    }
}
