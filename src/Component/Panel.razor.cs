/*
 * Renders a page section as one outer div whose class list is assembled from the enum-valued style
 * parameters, the CSS lookup tables and which images are set. Inside it, BuildRenderTree emits
 * blocks in a fixed order: an image strip, an optional pill, the heading with ingress and child
 * content, the FAQ list, the link list, the link button and the footer. The heading either renders
 * directly or is handed to an ExpandableContainer when Expandable is set. The private Has*
 * properties and Get* helpers read the image backing properties and decide which img elements
 * appear and with what src and alt.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Components.Prinoria.Models.prinoria.se;
using Selector = Components.Prinoria.Component.Utils.SelectableAttribute;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Page panel component, defines a section of a webpage
    /// </summary>
    public class Panel : ComponentBase
    {
		/// <summary>
		/// Top-margin choices; MarginTopStyleDic turns each into a CSS class, and none adds no
		/// class.
		/// </summary>
		public enum MarginTopStyle
		{
            none,
            mt50,
            mt30,
            mt10
        }

        /// <summary>
        /// Width choices for the panel, turned into CSS classes by PanelSizeStyleDic; full also
        /// wraps the pill in a container.
        /// </summary>
        public enum PanelSizeStyle
        {
            standard,
            full,
            fullscreen,
            maxarticle
        }

        /// <summary>
        /// Centered adds the centered-heading class to the outer div; Normal adds nothing.
        /// </summary>
        public enum PanelHeaderStyle
        {
            Normal, //default
            Centered //Whole header is centered
        }

        /// <summary>
        /// The outer class string reads this table with the indexer, so any PanelSize value passed
        /// in needs an entry here.
        /// </summary>
        private Dictionary<PanelSizeStyle, string> PanelSizeStyleDic = new Dictionary<PanelSizeStyle, string>
        {
            {PanelSizeStyle.standard, "" },
            {PanelSizeStyle.full, "full-width" },
            {PanelSizeStyle.fullscreen, "fullscreen-width" },
            {PanelSizeStyle.maxarticle, "maxarticle-width" }
        };

        /// <summary>
        /// Maps PanelBackgroundColor to its CSS class; like the other tables it is read by indexer,
        /// so every color the parameter can carry needs an entry.
        /// </summary>
        private Dictionary<BackgroundColor, string> BackgroundColorStyleDic = new Dictionary<BackgroundColor, string>
        {
            {BackgroundColor.grey, "grey-bg" },
            {BackgroundColor.blue, "blue-bg" },
            {BackgroundColor.white, "white-bg" },
            {BackgroundColor.none, "no-bg" },
            {BackgroundColor.transparent, "transparent-bg" },
            {BackgroundColor.beige, "beige-bg" }
        };

        /// <summary>
        /// Maps PanelMarginTopStyle to a spacing class; none yields an empty segment in the class
        /// string.
        /// </summary>
        Dictionary<MarginTopStyle, string> MarginTopStyleDic = new Dictionary<MarginTopStyle, string>
        {
            {MarginTopStyle.none, "" } ,
            {MarginTopStyle.mt10, "mt-10" } ,
            {MarginTopStyle.mt30, "mt-30" } ,
            {MarginTopStyle.mt50, "mt-50" }
        };

        /// <summary>
        /// Supplies the second class on the pill span, after "pill"; transparent adds no colour
        /// class.
        /// </summary>
        Dictionary<PillColour, string> PillColorStyleDic = new Dictionary<PillColour, string>
        {
            {PillColour.red, "red" },
            {PillColour.green, "green" },
            {PillColour.purple, "purple" },
            {PillColour.none, "none" },
            {PillColour.transparent, "" }
        };

        [Parameter] public RenderFragment PanelFooter { get; set; }

        /// <summary>
        /// True for any value other than the empty string; when it is false the PanelIngress
        /// fragment is rendered in the ingress slot instead.
        /// </summary>
        private bool hasPanelIngressText
        {
            get { return PanelIngressText != ""; }
        }

        /// <summary>
        /// A non-empty text makes a Secondary Button render when no PanelLinkButton fragment is
        /// given, and it also counts as content below the heading in GetHeadingMarginClass.
        /// </summary>
        private bool hasPanelLinkButtonText => !string.IsNullOrEmpty(PanelLinkButtonText);

        /// <summary>
        /// Wrapped by the handler BuildRenderTree attaches to the outer div; it is called only
        /// while ClickEnabled is true.
        /// </summary>
        [Parameter] public EventCallback<MouseEventArgs> onclick { get; set; }
        /// <summary>
        /// The click handler is attached to the outer div in every render; this flag only decides
        /// whether it forwards to onclick.
        /// </summary>
        [Parameter] public bool ClickEnabled { get; set; } = false;

        /// <summary>
        /// Inserted right after "panel" in the outer class list, so callers can add their own
        /// classes.
        /// </summary>
        [Parameter] public string UserClasses { get; set; } = string.Empty;

        [Selector(typeof(PanelSizeStyle), DisplayName = "Panel storlek", IsSelectable = true)]
        [Parameter] public PanelSizeStyle PanelSize { get; set; } = PanelSizeStyle.standard;
        [Selector(typeof(PanelBackgroundColorSelectableValues), DisplayName = "Background color", IsSelectable = true, ValueForComponentTester = "", Display = SelectableAttribute.DisplayType.RadioGroupColor)]
        [Parameter] public BackgroundColor PanelBackgroundColor { get; set; } = BackgroundColor.grey;
        [Selector(typeof(PillColour), DisplayName = "Pill color", IsSelectable = true)]
        [Parameter] public PillColour PanelPillColor { get; set; } = PillColour.green;
        [Selector(typeof(FontStyle), DisplayName = "Heading size", IsSelectable = true)]
        [Parameter] public FontStyle PanelHeadingSize { get; set; } = FontStyle.h1;

        [Parameter] public PanelHeaderStyle panelHeaderStyle { get; set; } = PanelHeaderStyle.Normal;

        [Parameter] public MarginTopStyle PanelMarginTopStyle { get; set; } = MarginTopStyle.none;

        [Selector(DisplayName = "", IsSelectable = false, ValueForComponentTester = "Pris")]
        [Parameter] public string PanelPillText { get; set; } = "";

        [Selector(DisplayName = "", IsSelectable = false, ValueForComponentTester = "Panel heading")]
        [Parameter] public string PanelHeadingText { get; set; } = "";
        /// <summary>
        /// Used only when PanelIngressText is empty; the text parameter wins when both are set.
        /// </summary>
        [Parameter] public RenderFragment PanelIngress { get; set; } = null;
       
        [Selector(DisplayName = "", IsSelectable = false, ValueForComponentTester = "Ingress texterna")]
        [Parameter] public string PanelIngressText { get; set; } = "";

        [Selector(DisplayName = "Has Pill", IsSelectable = true, PropertyName = "PillVisible", ValueForComponentTester = "True", Display = SelectableAttribute.DisplayType.TrueFalse)]
        [Parameter] public bool PillVisible { get; set; } = false;

        [Parameter] public RenderFragment ChildContent { get; set; } = null;

        [Parameter] public string PanelLinkButtonText { get; set; } = "";

        [Parameter] public RenderFragment PanelLinkButton { get; set; } = null;

        [Parameter]
        public RenderFragment PanelLinkList { get; set; } = null;

        [Parameter] public bool Expandable { get; set; } = false;

        /// <summary>
        /// Starts as an empty Accordion; the FAQ block renders only when its Accordions list has at
        /// least one item.
        /// </summary>
        [Parameter]
        public Accordion FaqList { get; set; } = new Accordion();

        /// <summary>
        /// Holds sample values, most keyed by the names of this component's parameters, with a FAQ
        /// entry holding one question and a two-paragraph answer; BuildRenderTree does not read it.
        /// </summary>
        public virtual Dictionary<string, object> SelectableData { get; set; } = new Dictionary<string, object>
        {
            { "FaqList", new Accordion() { rubrik = "TEST",
                                            Accordions = new List<AccordionMultiSelect>(){
                                                new AccordionMultiSelect(){ Title = "Some text", AcceptedAnswer = new AcceptedAnswer(){ text= new List<Components.Prinoria.Models.Blocks.RichTextItem>(){ new Components.Prinoria.Models.Blocks.RichTextItem(){ Content = "paragraph 1 of the answer", HtmlTag = "p"}, new Components.Prinoria.Models.Blocks.RichTextItem() { Content = "paragraph 2 of the answer", HtmlTag ="p"} } } }
                                            }
                                          }
            },
            { "PanelPillText", "Pris" },
            { "PanelHeadingText", "Heading" },
            { "PanelIngressText", "Ingress text" },
            { "PanelSize", PanelSizeStyle.standard },
            { "PanelBackgroundColor", BackgroundColor.grey },
            { "PanelPillColor", PillColour.green },
            { "PanelHeadingSize", FontStyle.h2mGreen },
            { "PanelLinkButtonText", "Link button" },        
            { "Image", new ImageObject() 
                      }
        };

        /// <summary>
        /// Collects any attributes the caller passes that match no parameter; they are added to the
        /// outer div right after its class.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

        /// <summary>
        /// Reads and writes the private _ImageObj, which HasImage, HasPanelImages and the Get*
        /// helpers use.
        /// </summary>
        [Parameter]
        public ImageObject ImageObj { get => _ImageObj; set => _ImageObj = value; }

        [Parameter]
        public ImageObject SplashImageObj { get => _SplashImageObj; set => _SplashImageObj = value; }

        [Parameter] public List<ImageObject> PanelImages { get; set; } = null;

        [Parameter]
        public RenderFragment ImagePanelContent { get; set; } = null;

        [Parameter] public RenderFragment PanelHeaderContent { get; set; } = null;

        private ImageObject _ImageObj { get; set; } = null;

        private ImageObject _SplashImageObj { get; set; } = null;

        /// <summary>
        /// True when the content image URL is non-empty, the splash image URL is non-empty, or
        /// PanelImages has at least one item; any one is enough to emit the panel-images wrapper.
        /// </summary>
        private bool HasPanelImages => !(string.IsNullOrEmpty(_ImageObj?.ImageUrl) &&
                                         string.IsNullOrEmpty(_SplashImageObj?.ImageUrl) &&
                                         (PanelImages == null || PanelImages.Count <= 0));

        private bool HasImage => _ImageObj != null && _ImageObj.ImageUrl != "";

        /// <summary>
        /// Also counts PanelImages entries typed splash, yet GetSplashSource returns a URL only
        /// from _SplashImageObj; such list entries are drawn by the PanelImages loop instead.
        /// </summary>
        private bool HasSplashImage => (_SplashImageObj != null && _SplashImageObj.ImageUrl != "") ||
                                          PanelImages?.Where(pi => pi.ImageType == ImageObjectType.splash).Count() > 0;

        [Parameter]
        public string ImageTitle { get; set; }

        private bool HasTitle => !string.IsNullOrEmpty(ImageTitle);

        /// <summary>
        /// Sequence numbers are fixed literals per source position so the renderer can diff
        /// successive renders; the loop over PanelImages reuses 19 to 22 for each image.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The lambda is built with this component as receiver, and it calls onclick without
            // awaiting it.
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) =>
            {
                if (ClickEnabled)
                {
                    onclick.InvokeAsync(e);
                }
            }));
            // Empty segments still add their separating spaces. Example: UserClasses "", mt30,
            // blue, full, Normal and no images give "panel  mt-30 blue-bg full-width" followed by
            // trailing spaces. A splash image with a non-default ImageType adds that type's name
            // in lower case; with the default type it adds "splash".
            builder.AddAttribute(2, "class", "panel " + UserClasses + " " + MarginTopStyleDic[PanelMarginTopStyle] + " " + BackgroundColorStyleDic[PanelBackgroundColor] + " " + PanelSizeStyleDic[PanelSize]
                + " " + (panelHeaderStyle == PanelHeaderStyle.Centered ? "centered-heading" : "")
                + " " + (!string.IsNullOrEmpty(_SplashImageObj?.ImageUrl)
                    ? (_SplashImageObj.ImageType != default(ImageObjectType) ? _SplashImageObj.ImageType.ToString().ToLower() : "splash")
                    : "")
                + " " + (!string.IsNullOrEmpty(_ImageObj?.ImageUrl) ? "contentimage" : "")
                + " " + (PanelImages != null && PanelImages.Count > 0 ? "panelimages" : ""));
            // Placed after the class attribute, so extra attributes from the caller land on the
            // same outer div.
            builder.AddMultipleAttributes(3, AdditionalAttributes);

            // Everything image-related sits inside a single panel-images div that renders only
            // when at least one image source exists.
            if (HasPanelImages)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "panel-images");
                // Caller-supplied image content goes first, before any img element built from the
                // image objects.
                if (ImagePanelContent != null)
                {
                    builder.AddContent(6, ImagePanelContent);
                }
                // The caption under the content image appears only when ImageTitle is non-empty
                // and a content image is shown.
                if (HasImage)
                {
                    builder.OpenElement(7, "img");
                    builder.AddAttribute(8, "class", "content-image");
                    builder.AddAttribute(9, "src", GetImageSource());
                    builder.AddAttribute(10, "alt", GetImageAlt());
                    builder.CloseElement();
                    if (HasTitle)
                    {
                        builder.OpenComponent<FontType>(11);
                        builder.AddAttribute(12, "Style", FontStyle.paragraphSmall);
                        builder.AddAttribute(13, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(14, ImageTitle)));
                        builder.CloseComponent();
                    }
                }

                // An empty or whitespace result skips the splash img; GetSplashSource gives a URL
                // only when _SplashImageObj is set.
                string splashSource = GetSplashSource();
                if (!string.IsNullOrWhiteSpace(splashSource))
                {
                    builder.OpenElement(15, "img");
                    builder.AddAttribute(16, "class", "splash-image");
                    builder.AddAttribute(17, "src", splashSource);
                    builder.AddAttribute(18, "alt", GetSplashAlt());
                    builder.CloseElement();
                }

                // Each list entry becomes its own img, in list order, after the content and splash
                // images.
                if (PanelImages != null && PanelImages.Count > 0)
                {
                    foreach (ImageObject image in PanelImages)
                    {
                        builder.OpenElement(19, "img");
                        // The class comes from the image type's name, so a splash-typed entry gets
                        // "splash-image", the same class as the splash img above.
                        builder.AddAttribute(20, "class", image.ImageType.ToString().ToLower() + "-image");
                        builder.AddAttribute(21, "src", image.ImageUrl);
                        builder.AddAttribute(22, "alt", image.ImageAltTag);
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
            }

            // The pill shows only when PillVisible is true; its text alone does not make it
            // appear.
            if (PillVisible)
            {
                // Only full-width panels wrap the pill in a pill-container div, and the matching
                // close below is guarded by the same flag.
                bool inPillContainer = PanelSize == PanelSizeStyle.full;
                if (inPillContainer)
                {
                    builder.OpenElement(23, "div");
                    builder.AddAttribute(24, "class", "pill-container");
                }
                builder.OpenElement(25, "span");
                builder.AddAttribute(26, "class", "pill " + PillColorStyleDic[PanelPillColor]);
                builder.OpenComponent<FontType>(27);
                // A red pill uses the pillWhite text style, and every other colour uses pill.
                builder.AddAttribute(28, "Style", PanelPillColor == PillColour.red ? FontStyle.pillWhite : FontStyle.pill);
                // The text is cast to MarkupString, so it is emitted as raw HTML, not escaped
                // text; the heading and ingress texts are handled the same way.
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(pillBuilder => pillBuilder.AddContent(30, (MarkupString)PanelPillText)));
                builder.CloseComponent();
                builder.CloseElement();
                if (inPillContainer)
                {
                    builder.CloseElement();
                }
            }

            // In expandable mode the heading becomes the container's always-visible header and
            // ChildContent becomes the part that expands, with chevron spans as the toggle content
            // and empty toggle texts.
            if (Expandable)
            {
                builder.OpenComponent<ExpandableContainer>(31);
                builder.AddAttribute(32, "IsExpandable", true);
                builder.AddAttribute(33, "ExpandText", "");
                builder.AddAttribute(34, "ContractText", "");
                builder.AddAttribute(35, "ExpandContent", (RenderFragment)(expandBuilder => expandBuilder.AddMarkupContent(36, "<span class=\"chevron-open\"></span>")));
                builder.AddAttribute(37, "ContractContent", (RenderFragment)(contractBuilder => contractBuilder.AddMarkupContent(38, "<span class=\"chevron-close\"></span>")));
                builder.AddAttribute(39, "ContentHeader", (RenderFragment)(headerBuilder =>
                {
                    // PanelHeaderContent only decides whether this header block appears; the
                    // fragment itself is not rendered in this branch.
                    if (PanelHeaderContent != null || PanelHeadingText != "")
                    {
                        headerBuilder.OpenElement(40, "div");
                        headerBuilder.AddAttribute(41, "class", "panel-heading " + GetHeadingMarginClass());
                        headerBuilder.OpenComponent<FontType>(42);
                        // The expandable header always uses h3Black and ignores PanelHeadingSize.
                        headerBuilder.AddAttribute(43, "Style", FontStyle.h3Black);
                        headerBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(45, (MarkupString)PanelHeadingText)));
                        headerBuilder.CloseComponent();
                        // Same rule as the plain branch: ingress text wins, otherwise the
                        // PanelIngress fragment fills the slot.
                        if (hasPanelIngressText)
                        {
                            headerBuilder.OpenComponent<FontType>(46);
                            headerBuilder.AddAttribute(47, "Style", FontStyle.paragraph);
                            headerBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(49, (MarkupString)PanelIngressText)));
                            headerBuilder.CloseComponent();
                        }
                        else
                        {
                            headerBuilder.AddContent(50, PanelIngress);
                        }
                        headerBuilder.CloseElement();
                    }
                }));
                // With no ChildContent the expandable part is rendered empty; the container is
                // still created.
                builder.AddAttribute(51, "Content", (RenderFragment)(contentBuilder =>
                {
                    if (ChildContent != null)
                    {
                        contentBuilder.AddContent(52, ChildContent);
                    }
                }));
                builder.CloseComponent();
            }
            else
            {
                // The heading div appears if either a custom header fragment or heading text is
                // present.
                if (PanelHeaderContent != null || PanelHeadingText != "")
                {
                    builder.OpenElement(53, "div");
                    builder.AddAttribute(54, "class", "panel-heading " + GetHeadingMarginClass());
                    // A custom header fragment replaces the heading text entirely, and its
                    // presence also drops the mb-35 margin in GetHeadingMarginClass.
                    if (PanelHeaderContent != null)
                    {
                        builder.AddContent(55, PanelHeaderContent);
                    }
                    else if (PanelHeadingText != "")
                    {
                        builder.OpenComponent<FontType>(56);
                        builder.AddAttribute(57, "Style", PanelHeadingSize);
                        builder.AddAttribute(58, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(59, (MarkupString)PanelHeadingText)));
                        builder.CloseComponent();
                    }
                    // The ingress text or fragment stays inside the heading div, after the heading
                    // itself.
                    if (hasPanelIngressText)
                    {
                        builder.OpenComponent<FontType>(64);
                        builder.AddAttribute(65, "Style", FontStyle.paragraph);
                        builder.AddAttribute(66, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(67, (MarkupString)PanelIngressText)));
                        builder.CloseComponent();
                    }
                    else
                    {
                        builder.AddContent(68, PanelIngress);
                    }
                    builder.CloseElement();
                }
                if (ChildContent != null)
                {
                    builder.AddContent(69, ChildContent);
                }
            }

            // The null-conditional chain makes a null FaqList or a null Accordions list skip the
            // block, since a null count is not greater than zero.
            if (FaqList?.Accordions?.Count > 0)
            {
                builder.OpenComponent<FAQList>(70);
                builder.AddAttribute(71, "Faq", FaqList);
                builder.CloseComponent();
            }

            if (PanelLinkList != null)
            {
                builder.AddContent(72, PanelLinkList);
            }

            // A supplied link-button fragment takes precedence; the text-based Secondary Button is
            // built only when no fragment is given.
            if (PanelLinkButton != null)
            {
                builder.AddContent(73, PanelLinkButton);
            }
            else if (hasPanelLinkButtonText)
            {
                builder.OpenComponent<Button>(74);
                builder.AddAttribute(75, "ButtonText", PanelLinkButtonText);
                builder.AddAttribute(76, "Type", Button.ButtonType.Secondary);
                builder.CloseComponent();
            }

            // The footer always comes last inside the outer div, wrapped in a panel-footer div.
            if (PanelFooter != null)
            {
                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "panel-footer");
                builder.AddContent(79, PanelFooter);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Returns "mb-35" when child content, a link-button fragment or link-button text follows
        /// and the heading comes from text, not from PanelHeaderContent. Example: ChildContent set
        /// and PanelHeaderContent null give "mb-35"; setting PanelHeaderContent gives "".
        /// </summary>
        private string GetHeadingMarginClass()
        {
            bool hasContentBelow = ChildContent != null || PanelLinkButton != null || hasPanelLinkButtonText;
            return hasContentBelow && PanelHeaderContent == null ? "mb-35" : "";
        }

        /// <summary>
        /// Returns the content image URL when HasImage holds, otherwise an empty string;
        /// GetImageAlt follows the same rule for the alt text.
        /// </summary>
        private string GetImageSource()
        {
            if (!HasImage) return "";

            if (_ImageObj != null)
            {
                return _ImageObj.ImageUrl;
            }
            return "";
        }

        private string GetImageAlt()
        {
            if (!HasImage) return "";

            if (_ImageObj != null)
            {
                return _ImageObj.ImageAltTag;
            }
            return "";
        }

        /// <summary>
        /// HasSplashImage may be true because of a splash entry in PanelImages, but only
        /// _SplashImageObj supplies a URL here, so that case still returns ""; GetSplashAlt mirrors
        /// this for the alt text.
        /// </summary>
        private string GetSplashSource()
        {
            if (!HasSplashImage) return "";

            if (_SplashImageObj != null)
            {
                return _SplashImageObj.ImageUrl;
            }
            return "";
        }

        private string GetSplashAlt ()
        {
            if (!HasSplashImage) return "";

            if (_SplashImageObj != null)
            {
                return _SplashImageObj.ImageAltTag;
            }
            return "";
        }

        /// <summary>
        /// Flips PillVisible, so the pill block is included or left out the next time the panel
        /// renders.
        /// </summary>
        public void PanelPillTextSwitch()
        {
            PillVisible = !PillVisible;
        }
    }
}
