/*
 * Renders a block made of a Container that holds three parts: a transparent heading panel with
 * ingress paragraphs, a grey panel with the main accordion list, and, when extra data exists, a
 * second grey panel with another accordion list. The render tree is built by hand with
 * RenderTreeBuilder. Both accordion panels receive the same display style, SEO flag and title
 * template logic. A non-empty TitleItemText replaces each item's own title. References to the
 * rendered AccordionList instances are captured into private properties after rendering.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component.Blocks
{
    public class OneColumnOmfattningsTabell : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are literal constants tied to each code position, which Blazor's diff
        /// uses to match frames between renders. Inside the ingress loop the same numbers repeat
        /// for every paragraph, as Razor-generated loops do.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            builder.AddAttribute(1, nameof(Container.UserClasses), "onecolumnaccordion onecolumnaccordion-omfattning block-margin");
            builder.AddAttribute(2, nameof(Container.ChildContent), new RenderFragment(containerBuilder =>
            {
                containerBuilder.OpenComponent<Panel>(3);
                containerBuilder.AddAttribute(4, nameof(Panel.PanelBackgroundColor), BackgroundColor.transparent);
                containerBuilder.AddAttribute(5, nameof(Panel.PanelHeadingText), PanelHeading);
                containerBuilder.AddAttribute(6, nameof(Panel.PanelHeadingSize), HeadingType);
                containerBuilder.AddAttribute(7, nameof(Panel.PanelIngress), new RenderFragment(ingressBuilder =>
                {
                    // Each RichTextItem becomes one paragraph-styled FontType. An empty list
                    // renders no paragraphs, and a null list would throw here, because foreach
                    // dereferences it.
                    foreach (var paragraph in PanelIngress)
                    {
                        ingressBuilder.OpenComponent<FontType>(8);
                        ingressBuilder.AddAttribute(9, nameof(FontType.Style), FontStyle.paragraph);
                        ingressBuilder.AddAttribute(10, nameof(FontType.ChildContent), new RenderFragment(paragraphBuilder =>
                        {
                            paragraphBuilder.AddContent(11, paragraph.ContentAsMarkup);
                        }));
                        ingressBuilder.CloseComponent();
                    }
                }));
                containerBuilder.CloseComponent();
                // Emits literal whitespace between the heading panel and the accordion panel,
                // matching what Razor markup would produce.
                containerBuilder.AddMarkupContent(12, "\r\n    ");

                containerBuilder.OpenComponent<Panel>(13);
                containerBuilder.AddAttribute(14, nameof(Panel.PanelBackgroundColor), BackgroundColor.grey);
                containerBuilder.AddAttribute(15, nameof(Panel.UserClasses), "");
                // The pill is shown only when PillText has text. For example, "" or null hides it,
                // and "Ny" shows it with PillColor.
                containerBuilder.AddAttribute(16, nameof(Panel.PillVisible), !string.IsNullOrEmpty(PillText));
                containerBuilder.AddAttribute(17, nameof(Panel.PanelPillText), PillText);
                containerBuilder.AddAttribute(18, nameof(Panel.PanelPillColor), PillColor);
                containerBuilder.AddAttribute(19, nameof(Panel.ChildContent), new RenderFragment(panelBuilder =>
                {
                    panelBuilder.OpenComponent<AccordionList>(20);
                    panelBuilder.AddAttribute(21, nameof(AccordionList.DisplayStyle), ViewStyle);
                    panelBuilder.AddAttribute(22, nameof(AccordionList.AccordionData), AccordionObject);
                    panelBuilder.AddAttribute(23, nameof(AccordionList.SEOSafe), SEOSafe);
                    // The cast gives the lambda the RenderFragment<Tab> type that
                    // AccordionList.TitleTemplate expects. The template reads the icon URL and the
                    // title from the tab's Data.
                    panelBuilder.AddAttribute(24, nameof(AccordionList.TitleTemplate), (RenderFragment<TabSet<AccordionMultiSelect>.Tab>)(context => titleBuilder =>
                    {
                        titleBuilder.OpenComponent<Title>(25);
                        titleBuilder.AddAttribute(26, nameof(Title.IconImage), GetIcon(context.Data.IconUrl));
                        titleBuilder.AddAttribute(27, nameof(Title.MarginBottomStyle), TitleMarginBottomStyle.mb0);
                        titleBuilder.AddAttribute(28, nameof(Title.TitleText), new RenderFragment(textBuilder =>
                        {
                            // When TitleItemText is set, every item shows that same text and
                            // context.Data.Title is ignored.
                            if (!string.IsNullOrEmpty(TitleItemText))
                            {
                                textBuilder.AddContent(29, GenerateTitleTemplate());
                            }
                            else
                            {
                                textBuilder.OpenComponent<FontType>(30);
                                textBuilder.AddAttribute(31, nameof(FontType.Style), FontStyle.paragraph500);
                                textBuilder.AddAttribute(32, nameof(FontType.ChildContent), new RenderFragment(fontBuilder =>
                                {
                                    // The cast to MarkupString makes Blazor insert the title as
                                    // raw HTML instead of encoding it.
                                    fontBuilder.AddContent(33, (MarkupString)context.Data.Title);
                                }));
                                textBuilder.CloseComponent();
                            }
                        }));
                        titleBuilder.CloseComponent();
                    }));
                    // Runs after this frame is rendered and stores the live AccordionList
                    // instance. The reference is unavailable during the first BuildRenderTree
                    // call.
                    panelBuilder.AddComponentReferenceCapture(34, value => _AccordionList = (AccordionList)value);
                    panelBuilder.CloseComponent();
                }));
                containerBuilder.CloseComponent();

                // The extra panel is skipped when AccordionExtraObject is null or its Accordions
                // sequence is empty. Count() enumerates the sequence to decide this.
                if (AccordionExtraObject != null && AccordionExtraObject.Accordions.Count() > 0)
                {
                    containerBuilder.OpenComponent<Panel>(35);
                    containerBuilder.AddAttribute(36, nameof(Panel.PanelBackgroundColor), BackgroundColor.grey);
                    containerBuilder.AddAttribute(37, nameof(Panel.UserClasses), "extras");
                    containerBuilder.AddAttribute(38, nameof(Panel.PillVisible), !string.IsNullOrEmpty(PillTillaggText));
                    containerBuilder.AddAttribute(39, nameof(Panel.PanelPillText), PillTillaggText);
                    containerBuilder.AddAttribute(40, nameof(Panel.PanelPillColor), PillColorTillagg);
                    containerBuilder.AddAttribute(41, nameof(Panel.ChildContent), new RenderFragment(panelBuilder =>
                    {
                        panelBuilder.OpenComponent<AccordionList>(42);
                        panelBuilder.AddAttribute(43, nameof(AccordionList.DisplayStyle), ViewStyle);
                        panelBuilder.AddAttribute(44, nameof(AccordionList.AccordionData), AccordionExtraObject);
                        panelBuilder.AddAttribute(45, nameof(AccordionList.SEOSafe), SEOSafe);
                        panelBuilder.AddAttribute(46, nameof(AccordionList.TitleTemplate), (RenderFragment<TabSet<AccordionMultiSelect>.Tab>)(context => titleBuilder =>
                        {
                            titleBuilder.OpenComponent<Title>(47);
                            titleBuilder.AddAttribute(48, nameof(Title.IconImage), GetIcon(context.Data.IconUrl));
                            titleBuilder.AddAttribute(49, nameof(Title.MarginBottomStyle), TitleMarginBottomStyle.mb0);
                            titleBuilder.AddAttribute(50, nameof(Title.TitleText), new RenderFragment(textBuilder =>
                            {
                                if (!string.IsNullOrEmpty(TitleItemText))
                                {
                                    textBuilder.AddContent(51, GenerateTitleTemplate());
                                }
                                else
                                {
                                    textBuilder.OpenComponent<FontType>(52);
                                    textBuilder.AddAttribute(53, nameof(FontType.Style), FontStyle.paragraph500);
                                    textBuilder.AddAttribute(54, nameof(FontType.ChildContent), new RenderFragment(fontBuilder =>
                                    {
                                        // Unlike the main list, the title is added as a plain
                                        // string here, so Blazor HTML-encodes any markup it
                                        // contains.
                                        fontBuilder.AddContent(55, context.Data.Title);
                                    }));
                                    textBuilder.CloseComponent();
                                }
                            }));
                            titleBuilder.CloseComponent();
                        }));
                        // Assigned only when the extra panel is actually rendered.
                        panelBuilder.AddComponentReferenceCapture(56, value => _AccordionExtraList = (AccordionList)value);
                        panelBuilder.CloseComponent();
                    }));
                    containerBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Filled by the reference-capture callbacks and null before the first render.
        /// _AccordionExtraList is never assigned while the extra panel is not rendered.
        /// </summary>
        AccordionList? _AccordionList { get; set; }
        AccordionList? _AccordionExtraList { get; set; }  

        /// <summary>
        /// Font style applied to TitleItemText by GenerateTitleTemplate. It has no effect when
        /// TitleItemText is empty.
        /// </summary>
        [Parameter]
        public FontStyle TitleTemplateStyle {  get; set; }

        [Parameter]
        public string? TitleItemText { get; set; }

        /// <summary>
        /// Wraps a bare URL in a new ImageObject for Title.IconImage. It returns a fresh object on
        /// every call, even for a null or empty URL.
        /// </summary>
        private ImageObject? GetIcon(string iconUrl)
        {
            return new ImageObject() { ImageUrl = iconUrl };
        }

        /// <summary>
        /// Returns a new delegate on each call. The delegate reads TitleTemplateStyle and
        /// TitleItemText when it runs, so it uses the parameter values current at render time.
        /// </summary>
        private RenderFragment? GenerateTitleTemplate()
        {

            return builder =>
            {
                // Sequence numbers restart at 0 because a RenderFragment passed to AddContent
                // renders in its own region, so they cannot clash with the caller's numbers.
                builder.OpenComponent<FontType>(0);
                builder.AddAttribute(1, nameof(FontType.Style), TitleTemplateStyle);
                builder.AddAttribute(2, nameof(FontType.ChildContent), new RenderFragment(builder1 =>
                    {
                            builder1.AddContent(3, TitleItemText);                       
                    }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Passed to the heading panel as PanelHeadingSize.
        /// </summary>
        [Parameter]
        public FontStyle HeadingType { get; set; } = FontStyle.h2l;

        /// <summary>
        /// Shared by both AccordionList instances as DisplayStyle.
        /// </summary>
        [Parameter]
        public DisplayStyle ViewStyle { get; set; } = DisplayStyle.AccordionFullWidth;

        /// <summary>
        /// Data for the main accordion list, which is rendered even when it holds no items.
        /// </summary>
        [Parameter]
        public Accordion AccordionObject { get; set; } = new Accordion();

        /// <summary>
        /// Data for the optional extra panel. Its item count decides whether that panel appears at
        /// all.
        /// </summary>
        [Parameter]
        public Accordion AccordionExtraObject { get; set; } = new Accordion();

        [Parameter]
        public string PanelHeading { get; set; } = "";

        /// <summary>
        /// Each entry becomes one ingress paragraph. It defaults to an empty list so the loop in
        /// BuildRenderTree has something to enumerate.
        /// </summary>
        [Parameter]
        public List<RichTextItem> PanelIngress { get; set; } = new List<RichTextItem>();

        [Parameter]
        public string PillText { get; set; } = "";

        [Parameter]
        public bool PillVisible { get; set; } = false;

        /// <summary>
        /// Colour of the main panel's pill, red unless set.
        /// </summary>
        [Parameter]
        public PillColour PillColor { get; set; } = PillColour.red;

        /// <summary>
        /// Pill text for the extra panel. As with PillText, a non-empty value makes the pill
        /// visible.
        /// </summary>
        [Parameter]
        public string PillTillaggText { get; set; } = "";

        [Parameter]
        public bool PillTillaggVisible { get; set; } = false;

        /// <summary>
        /// Colour of the extra panel's pill, green unless set.
        /// </summary>
        [Parameter]
        public PillColour PillColorTillagg { get; set; } = PillColour.green;


        /// <summary>
        /// Forwarded unchanged to both AccordionList instances as SEOSafe.
        /// </summary>
        [Parameter]
        public bool SEOSafe { get; set; } = false;

    }
}
