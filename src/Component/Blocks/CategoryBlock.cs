/*
 * Renders a white, standard-size panel of categorised links: an optional header, optional ingress
 * paragraphs, then one block per category section. BuildRenderTree hands each region to Panel as a
 * RenderFragment, so those lambdas run when Panel renders them and read the parameters as they are
 * at that moment. Each section gets an optional small heading and a two-column container with one
 * column per link. Each link is an anchor wrapping a Selectable and a Title, whose icon comes from
 * GetIcon. Only the parameters feed the output; nothing is stored between renders.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class CategoryBlock : ComponentBase
    {
        [Inject] IJSRuntime _jsRuntime { get; set; }

        [Parameter]
        public string? Header { get; set; }

        [Parameter]
        public List<RichTextItem>? Ingress { get; set; }

        [Parameter]
        public List<CategoryBlockSection> CategorySections { get; set; }

        /// <summary>
        /// Wraps a link's icon URL and alt text in a new ImageObject for Title's IconImage; it is
        /// called once per link on every render, so each render gets fresh objects.
        /// </summary>
        private ImageObject GetIcon(string iconUrl, string iconAltTag)
        {
            return new ImageObject()
            {
                ImageUrl = iconUrl,
                ImageAltTag = iconAltTag
            };
        }

        /// <summary>
        /// The integer given with each Open/Add call is a Blazor sequence number that the diff uses
        /// to match frames to code positions. Each call site keeps its own constant, and the same
        /// numbers repeat on every loop pass. That is expected, because no key is set and items are
        /// matched by their order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            #region <Panel>
            __builder.OpenComponent<Panel>(0);
            __builder.AddAttribute(1, "PanelSize", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Panel.PanelSizeStyle>(Panel.PanelSizeStyle.standard));
            __builder.AddAttribute(2, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BackgroundColor>(Models.BackgroundColor.white));
            __builder.AddAttribute(3, "UserClasses", "category-block block-margin");
            #region <PanelHeader>
            // When Header is null or empty this fragment adds nothing, so Panel receives a header
            // fragment that renders no content.
            __builder.AddAttribute(4, "PanelHeaderContent", (RenderFragment)((__builder2) => {
                if(!string.IsNullOrEmpty(Header))
                {
                    #region <Fonttype>
                    __builder2.OpenComponent<FontType>(5);
                    __builder2.AddAttribute(6, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontStyle>(Models.FontStyle.h2l));
                    #region ChildContent
                    __builder2.AddAttribute(7, "ChildContent", (RenderFragment)((__builder3) => {
                        __builder3.AddContent(8, Header);
                    }));
                    #endregion
                    __builder2.CloseComponent();
                    #endregion
                }
            }));
            #endregion
            #region <PanelIngress>
            __builder.AddAttribute(9, "PanelIngress", (RenderFragment)((__builder2) => {
                // A null Ingress renders no paragraphs; otherwise each RichTextItem becomes its
                // own paragraph-style FontType with a medium bottom margin, in list order.
                if (Ingress != null)
                {
                    foreach(var paragraph in Ingress)
                    {
                        #region <Fonttype>
                        __builder2.OpenComponent<FontType>(10);
                        {
                            __builder2.AddAttribute(11, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.paragraph));
                            __builder2.AddAttribute(12, "MarginBottom", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MarginBottomStyle>(MarginBottomStyle.M));
                            #region ChildContent
                            __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
                                if (paragraph.ContentAsMarkup.ToString() != null)
                                {
                                    __builder3.AddContent(14, paragraph.ContentAsMarkup);
                                }
                            }));
                            #endregion
                        }
                        __builder2.CloseComponent();
                        #endregion
                    }
                }
            }));
            #endregion
            #region <PanelContent>
            __builder.AddAttribute(15, "ChildContent", (RenderFragment)((__builder2) => {
                // CategorySections, and each section's Links below, are enumerated without a null
                // check, so both must be set by the caller; an empty list just renders nothing at
                // that level.
                foreach (var section in CategorySections)
                {
                    // A section with no header still renders its link columns; only the h2s
                    // heading is skipped.
                    if (!string.IsNullOrEmpty(section.Header))
                    {
                    #region <Fonttype>
                    __builder2.OpenComponent<FontType>(16);
                    __builder2.AddAttribute(17, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.h2s));
                    #region ChildContent
                    __builder2.AddAttribute(18, "ChildContent", (RenderFragment)((__builder3) => {
                        __builder3.AddContent(19, section.Header);
                    }));
                    #endregion
                    __builder2.CloseComponent();
                    #endregion
                    }
                    #region <Container>
                    // The outer container carries the two-columns class and each link gets a
                    // container with the column class, so how links are laid out in columns comes
                    // from those CSS classes.
                    __builder2.OpenComponent<Container>(20);
                    __builder2.AddAttribute(21, "UserClasses", "two-columns");
                    #region ChildContent
                    __builder2.AddAttribute(22, "ChildContent", (RenderFragment)((__builder3) => {
                        foreach (var link in section.Links)
                        {
                            #region <Container>
                            __builder3.OpenComponent<Container>(23);
                            __builder3.AddAttribute(24, "UserClasses", "column");
                            #region ChildContent
                            __builder3.AddAttribute(25, "ChildContent", (RenderFragment)((__builder4) => {
                                #region <a>
                                __builder4.OpenElement(26, "a");
                                __builder4.AddAttribute(27, "href", link.LinkItem.Href);
                                // Target falls back to "_top" only when it is null; an empty
                                // string is passed through unchanged as the target attribute.
                                __builder4.AddAttribute(28, "target", link.LinkItem.Target != null ? link.LinkItem.Target : "_top");
                                // The Selectable is opened inside the anchor, so the icon and
                                // title it wraps form the anchor's content.
                                __builder4.OpenComponent<Selectable>(29);
                                #region ChildContent
                                __builder4.AddAttribute(30, "ChildContent", (RenderFragment)((__builder5) => {
                                    #region <Title>
                                    __builder5.OpenComponent<Title>(31);
                                    __builder5.AddAttribute(32, "MarginBottomStyle", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.TitleMarginBottomStyle>(Models.TitleMarginBottomStyle.none));
                                    // The icon is built from the link's own IconUrl and
                                    // IconAltText, and missing values are passed on to Title as
                                    // they are.
                                    __builder5.AddAttribute(33, "IconImage", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ImageObject>(GetIcon(link.IconUrl, link.IconAltText)));
                                    #region <TitleHeadingText>
                                    __builder5.AddAttribute(34, "TitleHeadingText", (RenderFragment)((__builder6) => {
                                        #region <Fonttype>
                                        __builder6.OpenComponent<FontType>(35);
                                        __builder6.AddAttribute(36, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.paragraph500));
                                        #region ChildContent
                                        __builder6.AddAttribute(37, "ChildContent", (RenderFragment)((__builder7) => {
                                            // The link title uses the paragraph500 style, and
                                            // Title is given no bottom margin.
                                            __builder7.AddContent(38, link.LinkItem.Title);
                                        }));
                                        #endregion
                                        __builder6.CloseComponent();
                                        #endregion
                                    }));
                                    #endregion
                                    __builder5.CloseComponent();
                                    #endregion
                                }));
                                #endregion
                                // Close calls run in reverse of the open order: the Selectable
                                // component closes before the anchor element that contains it.
                                __builder4.CloseComponent();
                                __builder4.CloseElement();
                                #endregion
                            }));
                            #endregion
                            __builder3.CloseComponent();
                            #endregion
                        }
                    }));
                    #endregion
                    __builder2.CloseComponent();
                    #endregion
                }
            }));
            #endregion
            __builder.CloseComponent();
            #endregion
        }
    }
}
