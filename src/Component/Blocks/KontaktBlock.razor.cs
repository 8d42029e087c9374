/*
 * Renders a contact block by wrapping everything in a Panel and passing it three render fragments:
 * a header with an optional icon and the title, the ingress paragraphs, and a button area. Every
 * parameter is read inside BuildRenderTree, so a re-render after a parameter change rebuilds all
 * three fragments. The block's own background enum is converted to the Panel's colour enum. The
 * CSS class string always begins with the block's fixed classes. The button area can hold caller
 * content, a caller-supplied custom button, or a default secondary Button built from
 * KontaktButton.
 */
using System.Collections.Generic;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class KontaktBlock : ComponentBase
    {
        [Inject] private IJSRuntime _jsRuntime { get; set; }

        private Dictionary<string, object> SelectableData { get; set; } = new Dictionary<string, object>()
        {
			{ "backgroundColor", BackgroundColorKontakt.blue },
            { "PillText", "piller" },
            { "KontaktButton", new LinkItem { Title = "Anmäl skada" } },
            { "IconImage", new IconItem { IconImageUrl = "/_content/Components.Prinoria/images/icons/Tips vänster.svg" } },
            { "TitleText", "Kontakta oss" },
            { "IngressText", new List<RichTextItem> { new RichTextItem { Content = "Behöver du hjälp eller har frågor? Tveka inte att ringa, mejla eller chatta med oss." } } },
        };

        /// <summary>
        /// has icon or not
        /// </summary>
        [Selectable(Display = SelectableAttribute.DisplayType.TrueFalse, DisplayName = "Show Icon", IsSelectable = true, PropertyName = "HasIcon", ValueForComponentTester = "True")]
        [Parameter] public bool HasIcon { get; set; } = false;

        /// <summary>
        /// IconImage
        /// </summary>
        [Parameter] public IconItem IconImage { get; set; } = new IconItem();
        /// <summary>
        /// PillText
        /// </summary>
        [Parameter] public string PillText { get; set; } = "";
        /// <summary>
        /// TitleText
        /// </summary>
        [Parameter] public string TitleText { get; set; } = "";
        /// <summary>
        /// PillColor
        /// </summary>
        [Parameter] public PillColour PillColor { get; set; } = PillColour.red;

        /// <summary>
        /// ShowButton
        /// </summary>
        [Selectable(Display = SelectableAttribute.DisplayType.TrueFalse, DisplayName = "Button", IsSelectable = true, PropertyName = "ShowButton", ValueForComponentTester = "True")]
        [Parameter] public bool ShowButton { get; set; } = true;

        /// <summary>
        /// UsingCustomButton
        /// </summary>
        [Parameter] public bool UsingCustomButton { get; set; } = false;
        /// <summary>
        /// KontaktButton
        /// </summary>
        [Parameter] public LinkItem KontaktButton { get; set; } = new LinkItem();

        /// <summary>
        /// PillVisible
        /// </summary>
        [Selectable(Display = SelectableAttribute.DisplayType.TrueFalse, DisplayName = "Pill", IsSelectable = true, PropertyName = "PillVisible", ValueForComponentTester = "True")]
        [Parameter] public bool PillVisible { get; set; } = false;

        /// <summary>
        /// IngressText
        /// </summary>
        [Parameter] public List<RichTextItem> IngressText { get; set; } = new List<RichTextItem>();

        /// <summary>
        /// backgroundColor
        /// </summary>
        [Selectable(typeof(BackgroundColorKontakt), DisplayName = "Bakgrund", IsSelectable = true, Display = SelectableAttribute.DisplayType.RadioGroup, ValueForComponentTester = "")]
        [Parameter] public BackgroundColorKontakt backgroundColor { get; set; } = BackgroundColorKontakt.grey;

        [Parameter] public RenderFragment CustomButton { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string UserClasses { get; set; }

        /// <summary>
        /// Each sequence number is tied to one call site so Blazor's diff can match frames between
        /// renders. Keep them literal and unique within this method when adding frames; nested
        /// fragments continue the same numbering instead of restarting at zero.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Panel>(0);
            // The enum cast maps by underlying numeric value, not by member name, so each
            // BackgroundColorKontakt member must share its number with the BackgroundColor member
            // it is meant to become.
            __builder.AddAttribute(1, "PanelBackgroundColor", (BackgroundColor)backgroundColor);
            // String concatenation treats a null UserClasses as empty, so with no caller classes
            // the Panel gets "kontaktblock block-margin " with a trailing space.
            __builder.AddAttribute(2, "UserClasses", "kontaktblock block-margin " + UserClasses);
            __builder.AddAttribute(3, "PillVisible", PillVisible);
            __builder.AddAttribute(4, "PanelPillText", PillText);
            __builder.AddAttribute(5, "PanelPillColor", PillColor);
            // The header fragment nests three levels: a Title, then its heading fragment holding
            // the optional Icon and a FontType, then the FontType's text.
            __builder.AddAttribute(6, "PanelHeaderContent", (RenderFragment)((headerBuilder) => {
                headerBuilder.OpenComponent<Title>(7);
                headerBuilder.AddAttribute(8, "TitleHeadingText", (RenderFragment)((headingBuilder) => {
                    // The icon needs both the HasIcon flag and a non-null URL; an empty URL string
                    // still passes this check, and HasIcon defaults to false, so callers must opt
                    // in.
                    if (IconImage?.IconImageUrl != null && HasIcon)
                    {
                        headingBuilder.OpenComponent<Icon>(9);
                        headingBuilder.AddAttribute(10, "ImgUrl", IconImage?.IconImageUrl);
                        headingBuilder.AddAttribute(11, "ImgAltTag", IconImage?.IconImageAltText);
                        headingBuilder.CloseComponent();
                    }
                    // The FontType heading is always emitted, even when the title is empty, so the
                    // heading element exists with no text in it.
                    headingBuilder.OpenComponent<FontType>(12);
                    headingBuilder.AddAttribute(13, "Style", FontStyle.h2mGreen);
                    headingBuilder.AddAttribute(14, "ChildContent", (RenderFragment)((titleBuilder) => {
                        if (!string.IsNullOrEmpty(TitleText))
                        {
                            titleBuilder.AddContent(15, TitleText);
                        }
                    }));
                    headingBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();
            }));
            __builder.AddAttribute(16, "PanelIngress", (RenderFragment)((ingressBuilder) => {
                // Expects a non-null list; the default empty list renders no paragraphs. Each item
                // reuses sequence numbers 17 to 21, which Blazor accepts inside a loop and diffs
                // item by item in order.
                foreach (var paragraph in IngressText)
                {
                    ingressBuilder.OpenComponent<FontType>(17);
                    ingressBuilder.AddAttribute(18, "Style", FontStyle.paragraphWhite);
                    ingressBuilder.AddAttribute(19, "MarginBottom", MarginBottomStyle.L);
                    ingressBuilder.AddAttribute(20, "ChildContent", (RenderFragment)((paragraphBuilder) => {
                        paragraphBuilder.AddContent(21, paragraph.ContentAsMarkup);
                    }));
                    ingressBuilder.CloseComponent();
                }
            }));
            __builder.AddAttribute(22, "PanelLinkButton", (RenderFragment)((buttonBuilder) => {
                // Caller ChildContent is placed before any button and is not governed by
                // ShowButton, so it still renders when the button is hidden.
                if (ChildContent != null)
                {
                    buttonBuilder.AddContent(23, ChildContent);
                }
                // ShowButton false suppresses both the custom and the default button.
                if (ShowButton)
                {
                    if (UsingCustomButton)
                    {
                        // With UsingCustomButton true, the CustomButton fragment is used as given
                        // and the KontaktButton title is not consulted.
                        buttonBuilder.AddContent(24, CustomButton);
                    }
                    else if (!string.IsNullOrEmpty(KontaktButton.Title))
                    {
                        // Reached only when ShowButton is true, UsingCustomButton is false and
                        // KontaktButton.Title is non-empty; a title with no Href still produces a
                        // button, and the button is always centred and of the Secondary type.
                        buttonBuilder.OpenComponent<Button>(25);
                        buttonBuilder.AddAttribute(26, "ButtonHrefLink", KontaktButton);
                        buttonBuilder.AddAttribute(27, "Type", Button.ButtonType.Secondary);
                        buttonBuilder.AddAttribute(28, "ButtonText", KontaktButton.Title);
                        buttonBuilder.AddAttribute(29, "positionButton", Button.ButtonPosition.center);
                        buttonBuilder.CloseComponent();
                    }
                }
            }));
            __builder.CloseComponent();
        }
    }
}
