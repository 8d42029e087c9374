/*
 * Renders an accordion block inside a Container. It holds a transparent Panel showing only the
 * heading and ingress text, then a grey Panel with an optional pill that wraps an AccordionList
 * built from AccordionObject. AccordionList receives a title template that it calls for each tab
 * with that tab as context. The template draws a Title with the tab's icon and either
 * TitleItemText, shared by all tabs, or the tab's own title. The rendered AccordionList instance
 * is captured into _AccordionList through a reference callback.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks
{
    public class OneColumnAccordion : ComponentBase
    {
        [Parameter] public FontStyle HeadingType { get; set; } = FontStyle.h2l;
        /// <summary>
        /// With no initializer this holds the enum's default value unless set; it is read only by
        /// GenerateTitleTemplate, which is used only when TitleItemText is non-empty.
        /// </summary>
        [Parameter] public FontStyle TitleTemplateStyle { get; set; }
        [Parameter] public string TitleItemText { get; set; }

        [Parameter] public DisplayStyle ViewStyle { get; set; } = DisplayStyle.AccordionFullWidth;
        [Parameter] public Models.prinoria.se.Accordion AccordionObject { get; set; } = new();
        [Parameter] public string PanelHeading { get; set; } = "";
        [Parameter] public string PanelIngress { get; set; } = "";
        [Parameter] public string PillText { get; set; } = "";
        [Parameter] public bool PillVisible { get; set; } = false;
        [Parameter] public PillColour PillColor { get; set; } = PillColour.red;
        [Parameter] public bool SEOSafe { get; set; } = false;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree once AccordionList has rendered, so
        /// it is null during the first render.
        /// </summary>
        AccordionList _AccordionList { get; set; }

        /// <summary>
        /// Builds a fresh ImageObject on each call, setting only ImageUrl, so the icon follows the
        /// tab's current IconUrl on every render.
        /// </summary>
        private ImageObject GetIcon(string iconUrl) { 
            return new ImageObject() { ImageUrl = iconUrl };        
        }

        /// <summary>
        /// Returns a fragment that writes TitleItemText inside a FontType styled with
        /// TitleTemplateStyle. Both values belong to the component rather than to a tab, so every
        /// tab that uses it shows the same text. Its sequence numbers 31 to 34 lie above those used
        /// in BuildRenderTree.
        /// </summary>
        RenderFragment? GenerateTitleTemplate() {
            return (__builder2 =>
            {
                __builder2.OpenComponent<FontType>(31);
                __builder2.AddAttribute(32, "Style", TitleTemplateStyle);
                __builder2.AddAttribute(33, "ChildContent", ((RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(34, TitleItemText);
                })));
                __builder2.CloseComponent();
            });
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, "UserClasses", "onecolumnaccordion");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                // This first Panel gets no ChildContent, so it renders only the heading and the
                // ingress text.
                __builder2.OpenComponent<Panel>(3);
                __builder2.AddAttribute(4, "PanelBackgroundColor", BackgroundColor.transparent);
                __builder2.AddAttribute(5, "PanelHeadingText", PanelHeading);
                __builder2.AddAttribute(6, "PanelIngressText", PanelIngress);
                __builder2.AddAttribute(7, "PanelHeadingSize", HeadingType);
                __builder2.CloseComponent();

                // Literal whitespace placed between the two panels.
                __builder2.AddMarkupContent(8, "\r\n    ");

                __builder2.OpenComponent<Panel>(9);
                __builder2.AddAttribute(10, "PanelBackgroundColor", BackgroundColor.grey);
                __builder2.AddAttribute(11, "UserClasses", "");
                __builder2.AddAttribute(12, "PillVisible", PillVisible);
                __builder2.AddAttribute(13, "PanelPillText", PillText);
                __builder2.AddAttribute(14, "PanelPillColor", PillColor);
                __builder2.AddAttribute(15, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<AccordionList>(16);
                    __builder3.AddAttribute(17, "DisplayStyle", ViewStyle);
                    __builder3.AddAttribute(18, "AccordionData", AccordionObject);
                    __builder3.AddAttribute(19, "SEOSafe", SEOSafe);
                    // AccordionList invokes this template once per tab, passing the tab as
                    // context; context.Data supplies the IconUrl and Title used below.
                    __builder3.AddAttribute(20, "TitleTemplate", (RenderFragment<TabSet<Models.prinoria.se.AccordionMultiSelect>.Tab>)((TabSet<Models.prinoria.se.AccordionMultiSelect>.Tab context) => (RenderFragment)delegate (Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4)
                    {
                        __builder4.OpenComponent<Title>(21);
                        __builder4.AddAttribute(22, "IconImage", GetIcon(context.Data.IconUrl));
                        __builder4.AddAttribute(23, "MarginBottomStyle", TitleMarginBottomStyle.mb0);     

                        __builder4.AddAttribute(24, "TitleText", (RenderFragment)(__builder5 =>
                        {
                            // Check if TitleTemplate is used
                            if (!string.IsNullOrEmpty(TitleItemText))
                            {
                                // A non-empty TitleItemText replaces each tab's own title: with
                                // "Details" set, every tab reads "Details". When it is left empty
                                // or null, each tab falls back to its Data.Title in paragraph500.
                                __builder5.AddContent(25, GenerateTitleTemplate());
                            }
                            else
                            {
                                // Default type text
                                __builder5.OpenComponent<FontType>(26);
                                __builder5.AddAttribute(27, "Style", FontStyle.paragraph500);
                                __builder5.AddAttribute(28, "ChildContent", (RenderFragment)(__builder6 => {
                                    __builder6.AddContent(29, context.Data.Title);
                                }));
                                __builder5.CloseComponent();
                            }

                        }));

                        __builder4.CloseComponent();
                    }));
                    // Stores the rendered AccordionList instance in _AccordionList; the cast
                    // relies on the captured object being that component.
                    __builder3.AddComponentReferenceCapture(30, (object __value) => {
                        _AccordionList = (AccordionList)__value;
                    });
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
