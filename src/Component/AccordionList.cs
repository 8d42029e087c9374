/*
 * Renders a list of expandable items as a TabSet of AccordionMultiSelect tabs. It feeds the tabs
 * from AccordionData and supplies one fragment for each tab's title and one for its body. A body
 * either nests a further AccordionList for the item's own sub-accordion or prints the item's
 * answer or text as paragraphs, so the list recurses as deep as the data goes. A nested list
 * receives only SEOSafe, a fixed Accordion style and its data, so its other parameters keep their
 * defaults.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class AccordionList : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // AccordionData defaults to an empty Accordion, so nothing renders only when a caller
            // passes null explicitly.
            if (AccordionData != null)
            {
                // The sequence numbers given to the builder are fixed per source position so
                // Blazor's diffing can match frames between renders; they must stay constant and
                // unique within this method.
                __builder.OpenComponent<TabSet<AccordionMultiSelect>>(0);
                __builder.AddAttribute(1, "Style", DisplayStyle);
                __builder.AddAttribute(2, "AutoClose", false);
                __builder.AddAttribute(3, "Data", (IEnumerable<AccordionMultiSelect>)AccordionData?.Accordions);
                __builder.AddAttribute(4, "UserClasses", UserClasses);
                __builder.AddAttribute(5, "OpenDirection", OpenDirection);
                __builder.AddAttribute(6, "SEOSafe", SEOSafe);
                __builder.AddAttribute(7, "Title", new RenderFragment<TabSet<AccordionMultiSelect>.Tab>(context => __builder2 =>
                {
                    // TitleTemplate has a non-null default that prints context.Data.Title, so the
                    // GetTitle branches below run only when a caller sets TitleTemplate to null,
                    // and CloseTitle has an effect only then.
                    if (TitleTemplate != null)
                    {
                        __builder2.AddContent(8, TitleTemplate(context));
                    }
                    else
                    {
                        if (DisplayStyle == DisplayStyle.FaqList)
                        {
                            if (context.Data.accordion != null)
                            {
                                __builder2.AddContent(9, GetTitle(context));
                            }
                            else
                            {
                                __builder2.AddContent(10, GetTitle(context));
                            }
                        }
                        else
                        {
                            __builder2.AddContent(11, GetTitle(context));
                        }
                    }
                }));
                // Body of each tab, wrapped in a Container carrying the AcceptedAnswer class.
                __builder.AddAttribute(12, "Content", new RenderFragment<TabSet<AccordionMultiSelect>.Tab>(context => __builder2 =>
                {
                    // Either do an accordion inside an accordion or add the content to the context, not both!
                    __builder2.OpenComponent<Container>(13);
                    __builder2.AddAttribute(14, "UserClasses", "AcceptedAnswer");
                    __builder2.AddAttribute(15, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        // An item with its own accordion gets a nested AccordionList instead of
                        // text, which makes the component recursive; that item's answer and text
                        // are then not rendered.
                        if (context.Data.accordion != null)
                        {
                            // The nested list is wrapped in a cascading value named
                            // AccordionListReference that passes on this component's own
                            // ChildAccordion.
                            __builder3.OpenComponent<CascadingValue<TabSet<AccordionMultiSelect>>>(16);
                            __builder3.AddAttribute(17, "Value", ChildAccordion);
                            __builder3.AddAttribute(18, "Name", "AccordionListReference");
                            __builder3.AddAttribute(19, "ChildContent", (RenderFragment)(__builder4 =>
                            {
                                __builder4.OpenComponent<AccordionList>(20);
                                __builder4.AddAttribute(21, "SEOSafe", SEOSafe);
                                __builder4.AddAttribute(22, "DisplayStyle", DisplayStyle.Accordion);
                                __builder4.AddAttribute(23, "AccordionData", context.Data.accordion);
                                __builder4.CloseComponent();
                            }));
                            __builder3.CloseComponent();
                        }
                        else
                        {
                            // When AcceptedAnswer has a prepared render fragment it is shown
                            // first, and the next block still prints its text paragraphs after it.
                            if (context.Data.AcceptedAnswer?.renderFragment != null)
                            {
                                __builder3.AddContent(24, context.Data.AcceptedAnswer?.renderFragment);
                            }
                            // AcceptedAnswer takes precedence over the item's own Text; each
                            // rich-text item becomes one paragraph-styled FontType holding its
                            // ContentAsMarkup.
                            if (context.Data.AcceptedAnswer != null)
                            {
                                foreach (RichTextItem paragraph in context.Data.AcceptedAnswer.text)
                                {
                                    __builder3.OpenComponent<FontType>(25);
                                    __builder3.AddAttribute(26, "Style", FontStyle.paragraph);
                                    __builder3.AddAttribute(27, "ChildContent", (RenderFragment)(__builder4 =>
                                    {
                                        __builder4.AddContent(28, paragraph.ContentAsMarkup);
                                    }));
                                    __builder3.CloseComponent();
                                }
                            }
                            else
                            {
                                // Used only when there is no AcceptedAnswer, rendering the item's
                                // Text paragraphs the same way.
                                foreach (RichTextItem paragraph in context.Data.Text)
                                {
                                    __builder3.OpenComponent<FontType>(30);
                                    __builder3.AddAttribute(31, "Style", FontStyle.paragraph);
                                    __builder3.AddAttribute(32, "ChildContent", (RenderFragment)(__builder4 =>
                                    {
                                        __builder4.AddContent(33, paragraph.ContentAsMarkup);
                                    }));
                                    __builder3.CloseComponent();
                                }
                            }
                        }
                    }));
                    __builder2.CloseComponent();
                }));
                // Keeps the TabSet instance created by this render in AccordionListReference once
                // it is attached; it is added after all attributes, as the render tree builder
                // expects for component frames.
                __builder.AddComponentReferenceCapture(34, value =>
                {
                    AccordionListReference = (TabSet<AccordionMultiSelect>)value;
                });
                __builder.CloseComponent();
            }
        }

        /// <summary>
        /// Picks the title text. When CloseTitle is set and the tab is open it replaces the item
        /// title; otherwise the item's Title is shown. For example, CloseTitle "Hide" gives "Hide"
        /// for an open tab and the item's own title for a closed one.
        /// </summary>
        public string GetTitle(TabSet<AccordionMultiSelect>.Tab context)
        {
            if (CloseTitle != null && context.Open)
            {
                return CloseTitle;
            }
            else
            {
                return context.Data.Title;
            }
        }


        private TabSet<AccordionMultiSelect> AccordionListReference { get; set; }

        /// <summary>
        /// Receives an unnamed cascading TabSet from an ancestor; this value is re-cascaded to
        /// nested lists.
        /// </summary>
        [CascadingParameter]
        public TabSet<AccordionMultiSelect> ChildAccordion { get; set; }

        /// <summary>
        /// Overrides the current Content.User part, add more classes as a string, not an CSS object!
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; } = "";

        /// <summary>
        /// Overrides the standard display style Default = Faq
        /// </summary>
        [Parameter]
        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.Faq;

        /// <summary>
        /// Its Accordions become the tabs, and setting it to null suppresses all output.
        /// </summary>
        [Parameter]
        public Accordion AccordionData { get; set; } = new Accordion();

        [Parameter]
        public string ContainerContentUserClasses { get; set; } = "";

        /// <summary>
        /// Defaults to accordion opening down, but if set to opening up, content will be shifted above the open button, else this has no use.
        /// </summary>
        [Parameter]
        public OpenDirection OpenDirection { get; set; } = OpenDirection.down;

        [Parameter]
        public bool SEOSafe { get; set; } = false;

        /// <summary>
        /// Null by default, in which case open tabs keep their own title.
        /// </summary>
        [Parameter]
        public string CloseTitle { get; set; } = null;

        /// <summary>
        /// For when you want to go busy spec and format more than just the Select data
        /// </summary>
        [Parameter]
        public RenderFragment<TabSet<AccordionMultiSelect>.Tab> TitleTemplate { get; set; } =
            context => builder =>
            {
                // The default title is the item's Title as plain content.
                builder.AddContent(0, context.Data.Title);
            };
    }
}
