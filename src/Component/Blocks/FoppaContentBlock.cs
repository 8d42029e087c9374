/*
 * Renders a content block: an optional manus line above a panel that shows a title, an image,
 * ingress paragraphs and an optional pill-style link button. Two computed class strings tie the
 * markup to the data. ContainerClassString marks the outer container when an image URL is set, and
 * UserClassString marks the panel when a link Href is set. The same Href test also gates the
 * button, so the panel class and the button appear together or not at all.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class FoppaContentBlock : ComponentBase
    {
        [Inject] IJSRuntime _jsRuntime { get; set; }

        [Parameter]
        public string? UserClasses { get; set; }

        [Parameter]
        public string? Title { get; set; } = "";

        [Parameter]
        public List<RichTextItem>? Ingress { get; set; } = new List<RichTextItem>();

        [Parameter]
        public string? ManusText { get; set; } = "";

        [Parameter]
        public LinkItem LinkButton { get; set; } = new LinkItem();

        [Parameter]
        public ImageObject Image { get; set; } = new ImageObject();

        /// <summary>
        /// Returns "haslinkbuttonsibling" when LinkButton.Href has text and an empty string
        /// otherwise; it is evaluated again on each render.
        /// </summary>
        private string UserClassString
        {
            get =>
                !string.IsNullOrEmpty(LinkButton.Href)
                    ? "haslinkbuttonsibling" : "";
        }

        /// <summary>
        /// Appends the fixed classes to UserClasses. A null UserClasses concatenates as empty,
        /// giving " ContentPuff foppa block-margin" with a leading space. For example, UserClasses
        /// "wide" with ImageUrl "a.jpg" gives "wide ContentPuff foppa block-margin content-image".
        /// A null Image is caught by the null-conditional and adds no image class.
        /// </summary>
        private string ContainerClassString
        {
            get =>
                UserClasses + " ContentPuff foppa block-margin" + (!string.IsNullOrEmpty(Image?.ImageUrl)
                    ? " content-image" : "");
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            #region <Container>
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ContainerClassString));
            #region ChildContent
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                // The manus text sits outside and before the panel, and is left out entirely when
                // it is null or empty.
                if (!string.IsNullOrEmpty(ManusText))
                {
                    #region <Fonttype>
                    __builder2.OpenComponent<FontType>(3);
                    __builder2.AddAttribute(4, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.manus));
                    #region ChildContent
                    __builder2.AddAttribute(5, "ChildContent", (RenderFragment)((__builder3) => {
                        __builder3.AddContent(6, ManusText);
                    }));
                    #endregion
                    __builder2.CloseComponent();
                    #endregion
                }
                #region <Panel>
                __builder2.OpenComponent<Panel>(7);
                // Title is passed even when empty; because its default is an empty string, Panel
                // receives "" rather than null unless a parent passes null.
                __builder2.AddAttribute(8, "PanelHeadingText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Title));
                __builder2.AddAttribute(9, "PanelHeadingSize", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.h2l));
                // The image is passed to the panel as given; the default ImageObject is non-null,
                // so the panel receives an object even when no image is set.
                __builder2.AddAttribute(10, "ImageObj", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.ImageObject>(Image));
                __builder2.AddAttribute(11, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(UserClassString));
                #region <PanelIngress>
                __builder2.AddAttribute(12, "PanelIngress", (RenderFragment)((__builder3) => {
                    // Ingress defaults to an empty list, and a parent passing null is treated as
                    // empty.
                    foreach (var paragraph in Ingress ?? new List<RichTextItem>())
                    {
                        #region <Fonttype>
                        __builder3.OpenComponent<FontType>(13);
                        __builder3.AddAttribute(14, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.paragraph));
                        __builder3.AddAttribute(15, "ChildContent", (RenderFragment)((__builder4) => {
                            // Unlike the ingress in CategoryBlock, each paragraph here has no
                            // MarginBottom set.
                            __builder4.AddContent(16, paragraph.ContentAsMarkup);
                        }));
                        __builder3.CloseComponent();
                        #endregion
                    }
                }));
                #endregion
                #region <PanelLinkButton>
                __builder2.AddAttribute(17, "PanelLinkButton", (RenderFragment)((__builder3) => {
                    // This is gated on Href, not Title, so a link with an Href but no Title still
                    // renders a button, with a null or empty label.
                    if (!string.IsNullOrEmpty(LinkButton.Href))
                    {
                    // The button is wrapped in a plain Container that is given no classes of its
                    // own.
                    __builder3.OpenComponent<Container>(18);
                    #region ChildContent
                    __builder3.AddAttribute(19, "ChildContent", (RenderFragment)((__builder4) => {
                        #region <Button>
                        __builder4.OpenComponent<Button>(20);
                        __builder4.AddAttribute(21, "ButtonHrefLink", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<LinkItem>(LinkButton));
                        __builder4.AddAttribute(22, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonType>(Button.ButtonType.Piller));
                        __builder4.AddAttribute(23, "ButtonText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(LinkButton.Title));
                        __builder4.CloseComponent();
                        #endregion
                    }));
                    #endregion
                    __builder3.CloseComponent();
                    }
                }));
                #endregion
                __builder2.CloseComponent();
                #endregion
            }));
            #endregion
            __builder.CloseComponent();
            #endregion
        }
    }
}
