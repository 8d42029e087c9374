/*
 * Renders a one-column content block: an outer Container carrying size and background classes,
 * holding a Panel with heading, image, optional splash image, ingress paragraphs, an optional
 * quote and an optional link button. The BlockSize setter also decides BackgroundColorBlock, which
 * is the colour the Container receives. Computed properties turn parameter state into CSS class
 * strings that are re-evaluated on every render. The link button and the "haslinkbuttonsibling"
 * class both depend on LinkButton.Href being non-empty, and the quote and the "has-citat" class
 * both depend on hasCitat.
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
    public class OneColumnContent : ComponentBase
    {
        [Inject] private IJSRuntime _jsRuntime { get; set; }

        private Dictionary<string, object> SelectableData { get; set; } = new Dictionary<string, object>()
        {
            { "BackgroundColorBlock", BackgroundColor.blue },
            { "BackgroundColorContent", BackgroundColor.blue },
            { "BlockSize", BlockSize.Default },
            { "ContentItem", new ContentItem(){ Content = "Enligt Svenskt Kvalitetsindex 2019 har vi Sveriges nöjdaste kunder inom motorförsäkring och vi är dessutom störst på mc-försäkring. Det är inget slutmål, bara en början.",
                                              HeadingText = "Vårt mål - Sveriges nöjdaste kunder" } },
            { "LinkButton", new LinkItem(){Title = "Läs mer", Href = "somelink" } } ,
            { "Image", new ImageObject() { ImageUrl = "https://www.insurer.example/media/125205/jakthundar_fagel_i_munnen.jpg", ImageAltTag = "dog with duck" } },
            { "SplashImage", new ImageObject() { ImageUrl = "https://www.insurer.example/media/124397/pratbubbla-xl.svg", ImageAltTag = "test" } },
        };

        /// <summary>
        /// "PanelLinkButtonStyle
        /// </summary>
        [Parameter] public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;
        /// <summary>
        /// "BackgroundColorBlock
        /// </summary>
        [Parameter] public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.blue;
        /// <summary>
        /// "BackgroundColorContent
        /// </summary>
        [Selectable(typeof(BackgroundColor), DisplayName = "Bakgrund", IsSelectable = true, Display = SelectableAttribute.DisplayType.RadioGroupColor, ValueForComponentTester = "")]
        [Parameter] public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.blue;
        /// <summary>
        /// The field initializer does not run the BlockSize setter, so until BlockSize is assigned,
        /// BackgroundColorBlock keeps its own default of blue rather than the white that Default
        /// would otherwise set.
        /// </summary>
        BlockSize _BlockSize = BlockSize.Default;
        /// <summary>
        /// "ContentItem
        /// </summary>
        [Parameter] public ContentItem ContentItem { get; set; } = new ContentItem() { Content = "CONTENT 1", HeadingText = "CONTENT HEADING TEXT 1" };
        /// <summary>
        /// "LinkButton
        /// </summary>
        [Parameter] public LinkItem LinkButton { get; set; } = new LinkItem();
        /// <summary>
        /// "Image
        /// </summary>
        [Parameter] public ImageObject Image { get; set; } = new ImageObject();
        /// <summary>
        /// SplashImage
        /// </summary>
        [Parameter] public ImageObject SplashImage { get; set; } = new ImageObject();
        /// <summary>
        /// ShowImageButton
        /// </summary>
        [Parameter] public bool ShowImageButton { get; set; } = true;
        /// <summary>
        /// ShowSplashButton
        /// </summary>
        [Selectable(Display = SelectableAttribute.DisplayType.TrueFalse, DisplayName = "Splash", IsSelectable = true, PropertyName = "ShowSplashButton", ValueForComponentTester = "True")]
        [Parameter] public bool ShowSplashButton { get; set; } = true;

        /// <summary>
        /// user defined classes
        /// </summary>
        [Parameter] public string UserClasses { get; set; }


        /// <summary>
        /// Has Citat node
        /// </summary>
        private bool hasCitat => Citat != null && !string.IsNullOrEmpty(Citat.Content);

        /// <summary>
        /// Class string for UserClasses
        /// </summary>
        private string UserClassString => (!string.IsNullOrEmpty(LinkButton.Href) ? "haslinkbuttonsibling" : "") + (hasCitat ? " has-citat" : "");

        /// <summary>
        /// Class string for Container
        /// </summary>
        private string ContainerClassString => $" container-{BlockSize}  {UserClasses} ContentPuff  block-margin {(!string.IsNullOrEmpty(Image?.ImageUrl) ? $" content-image " : "" )}";

        /// <summary>
        /// Sätter även BackgroundColorBlock beroende på BlockSize.
        /// </summary>
        [Selectable(typeof(OneColumnContentContainerSizeSelectableValues), DisplayName = "Bakgrund", IsSelectable = true, Display = SelectableAttribute.DisplayType.RadioGroup, ValueForComponentTester = "")]
        [Parameter] public BlockSize BlockSize
        {
            get { return _BlockSize; }

            set
            {
                _BlockSize = value;

                // The setter copies BackgroundColorContent as it stands at the moment of
                // assignment, so the result depends on parameter assignment order. If
                // BackgroundColorContent or BackgroundColorBlock is assigned after BlockSize, the
                // later assignment determines what the Container shows.
                if (_BlockSize == BlockSize.Default)
                {
                    BackgroundColorBlock = BackgroundColor.white; // EJ med Container-bakgrundsfärg, vi vill få mousover-effekt i block-layouten;
                }
                else
                {
                    // Non-default sizes make the outer Container share the inner Panel's colour,
                    // for example Content blue gives a blue Container too.
                    BackgroundColorBlock = BackgroundColorContent;
                }
            }
        }


        /// <summary>
        /// Citat som räknas med i citatet-layouten och simulerade sidorna ligger inte i alla block
        /// </summary>
        [Parameter] public ContentItem Citat { get; set; }

        protected override void OnInitialized()
        {

        }

        /// <summary>
        /// Sequence numbers are fixed per call site for Blazor's diffing and continue through
        /// nested fragments; keep them literal and unique when adding frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, "UserClasses", ContainerClassString);
            // Outer colour comes from BackgroundColorBlock, which the BlockSize setter may have
            // overwritten, while the Panel below uses BackgroundColorContent directly.
            __builder.AddAttribute(2, "ContainerBackgroundColorStyle", BackgroundColorBlock);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((containerBuilder) => {
                containerBuilder.OpenComponent<Panel>(4);
                containerBuilder.AddAttribute(5, "PanelHeadingText", ContentItem.HeadingText);
                containerBuilder.AddAttribute(6, "PanelHeadingSize", FontStyle.h2l);
                containerBuilder.AddAttribute(7, "PanelBackgroundColor", BackgroundColorContent);
                containerBuilder.AddAttribute(8, "ImageObj", Image);
                // Passing null when ShowSplashButton is false hides the splash image while leaving
                // the SplashImage parameter intact.
                containerBuilder.AddAttribute(9, "SplashImageObj", ShowSplashButton ? SplashImage : null);
                containerBuilder.AddAttribute(10, "UserClasses", UserClassString);
                containerBuilder.AddAttribute(11, "PanelIngress", (RenderFragment)((ingressBuilder) => {
                    // Both ContentItem and its RichTextItems must be non-null here; each rich text
                    // item becomes one paragraph, with sequence numbers 12 to 15 reused per
                    // iteration.
                    foreach (var paragraph in ContentItem.RichTextItems)
                    {
                        ingressBuilder.OpenComponent<FontType>(12);
                        ingressBuilder.AddAttribute(13, "Style", FontStyle.paragraph);
                        ingressBuilder.AddAttribute(14, "ChildContent", (RenderFragment)((paragraphBuilder) => {
                            paragraphBuilder.AddContent(15, paragraph.ContentAsMarkup);
                        }));
                        ingressBuilder.CloseComponent();
                    }
                }));
                containerBuilder.AddAttribute(16, "ChildContent", (RenderFragment)((citatBuilder) => {
                    if (hasCitat)
                    {
                        citatBuilder.OpenComponent<FontType>(17);
                        citatBuilder.AddAttribute(18, "Style", FontStyle.paragraph);
                        citatBuilder.AddAttribute(19, "UserClasses", "citat");
                        citatBuilder.AddAttribute(20, "ChildContent", (RenderFragment)((citatTextBuilder) => {
                            // Casting to MarkupString makes Blazor insert the quote's HTML as
                            // markup rather than escaping it as text.
                            citatTextBuilder.AddContent(21, (MarkupString)Citat.Content);
                        }));
                        citatBuilder.CloseComponent();
                    }
                }));
                containerBuilder.AddAttribute(22, "PanelLinkButton", (RenderFragment)((buttonBuilder) => {
                    // Only Href is checked; a link with an Href but an empty Title still renders a
                    // button with no text, styled by PanelLinkButtonStyle, which defaults to
                    // Piller.
                    if (!string.IsNullOrEmpty(LinkButton.Href))
                    {
                        buttonBuilder.OpenComponent<Button>(23);
                        buttonBuilder.AddAttribute(24, "ButtonHrefLink", LinkButton);
                        buttonBuilder.AddAttribute(25, "Type", PanelLinkButtonStyle);
                        buttonBuilder.AddAttribute(26, "ButtonText", LinkButton.Title);
                        buttonBuilder.CloseComponent();
                    }
                }));
                containerBuilder.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
