/*
 * Renders an FAQ as a TabSet of AccordionMultiSelect tabs built from Faq.Accordions, with each tab
 * showing a markup title and an answer panel. Items that carry their own accordion render a nested
 * FAQList in place of an answer, so the tree nests as deep as the data does. The TabSet instance
 * is captured into FaqListReference and cascaded to those nested lists, which is why a second
 * render follows the first.
 */
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component;

public class FAQList : ComponentBase
{
    [Parameter]
    public string UserClasses { get; set; } = "";

    [Parameter]
    public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.Faq;

    [Parameter]
    public Accordion Faq { get; set; } = new();

    [Parameter]
    public string ContainerContentUserClasses { get; set; } = "";

    [Parameter]
    public OpenDirection OpenDirection { get; set; } = OpenDirection.down;

    [Parameter]
    public bool SEOSafe { get; set; } = false;

    [Parameter]
    public string? CloseTitle { get; set; } = null;

    /// <summary>
    /// Filled by the reference capture in BuildRenderTree once the TabSet has rendered, so it is
    /// still null while the first render builds the nested cascade.
    /// </summary>
    private TabSet<AccordionMultiSelect> FaqListReference { get; set; } = null!;

    [CascadingParameter]
    public TabSet<AccordionMultiSelect> FaqInFaq { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Faq starts as a new Accordion, so this guard only skips rendering when a parent passes
        // null explicitly.
        if (Faq != null)
        {
            // The fixed sequence numbers let the renderer match frames between renders, so each
            // must stay constant for its source position rather than be computed.
            __builder.OpenComponent<TabSet<AccordionMultiSelect>>(0);
            __builder.AddAttribute(1, "Style", DisplayStyle);
            __builder.AddAttribute(2, "AutoClose", false);
            __builder.AddAttribute(3, "Data", Faq?.Accordions);
            // With UserClasses "faq" and a non-null Accordions list, the TabSet gets "faq
            // haschildfaq"; with null Accordions it gets just "faq".
            __builder.AddAttribute(4, "UserClasses", UserClasses + (Faq?.Accordions != null ? " haschildfaq" : ""));
            __builder.AddAttribute(5, "OpenDirection", OpenDirection);
            __builder.AddAttribute(6, "SEOSafe", SEOSafe);
            // Titles are cast to MarkupString, so any HTML in a title is rendered as markup rather
            // than escaped text.
            __builder.AddAttribute(7, "Title", (RenderFragment<TabSet<AccordionMultiSelect>.Tab>)(context => titleBuilder =>
            {
                if (DisplayStyle == DisplayStyle.FaqList)
                {
                    if (context.Data.accordion != null)
                    {
                        titleBuilder.AddContent(8, (MarkupString)GetTitle(context));
                    }
                    else
                    {
                        titleBuilder.AddContent(9, (MarkupString)GetTitle(context));
                    }
                }
                else
                {
                    titleBuilder.AddContent(10, (MarkupString)GetTitle(context));
                }
            }));
            __builder.AddAttribute(11, "Content", (RenderFragment<TabSet<AccordionMultiSelect>.Tab>)(context => contentBuilder =>
            {
                contentBuilder.OpenComponent<Container>(12);
                contentBuilder.AddAttribute(13, "UserClasses", "AcceptedAnswer");
                contentBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(answerBuilder =>
                {
                    // A nested item replaces the answer with a child FAQList in FaqList style; the
                    // child inherits SEOSafe but leaves OpenDirection, CloseTitle and UserClasses
                    // at their defaults.
                    if (context.Data.accordion != null)
                    {
                        // The cascaded value is this list's own TabSet, so each nested level
                        // receives its direct parent under the name "FaqListReference".
                        answerBuilder.OpenComponent<CascadingValue<TabSet<AccordionMultiSelect>>>(15);
                        answerBuilder.AddAttribute(16, "Value", FaqListReference);
                        answerBuilder.AddAttribute(17, "Name", "FaqListReference");
                        answerBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(childBuilder =>
                        {
                            childBuilder.OpenComponent<FAQList>(19);
                            childBuilder.AddAttribute(20, "SEOSafe", SEOSafe);
                            childBuilder.AddAttribute(21, "DisplayStyle", DisplayStyle.FaqList);
                            childBuilder.AddAttribute(22, "Faq", context.Data.accordion);
                            childBuilder.CloseComponent();
                        }));
                        answerBuilder.CloseComponent();
                    }
                    else
                    {
                        // A prebuilt fragment, when present, renders ahead of the answer's
                        // paragraphs, and both can appear together.
                        if (context.Data.AcceptedAnswer?.renderFragment != null)
                        {
                            answerBuilder.AddContent(23, context.Data.AcceptedAnswer.renderFragment);
                        }

                        // Without an AcceptedAnswer, the item's own Text paragraphs are used
                        // instead, each wrapped in a paragraph-styled FontType holding its markup.
                        if (context.Data.AcceptedAnswer != null)
                        {
                            foreach (var paragraph in context.Data.AcceptedAnswer.text)
                            {
                                answerBuilder.OpenComponent<FontType>(24);
                                answerBuilder.AddAttribute(25, "Style", FontStyle.paragraph);
                                answerBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(paragraphBuilder => paragraphBuilder.AddContent(27, paragraph.ContentAsMarkup)));
                                answerBuilder.CloseComponent();
                            }
                        }
                        else
                        {
                            foreach (var paragraph in context.Data.Text)
                            {
                                answerBuilder.OpenComponent<FontType>(28);
                                answerBuilder.AddAttribute(29, "Style", FontStyle.paragraph);
                                answerBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(paragraphBuilder => paragraphBuilder.AddContent(31, paragraph.ContentAsMarkup)));
                                answerBuilder.CloseComponent();
                            }
                        }
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            // This runs after the TabSet renders, so FaqListReference is assigned only after the
            // nested level's cascade has already been built once.
            __builder.AddComponentReferenceCapture(32, value => FaqListReference = (TabSet<AccordionMultiSelect>)value);
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// Returns CloseTitle in place of the item title while its tab is open. For example, with
    /// CloseTitle "Close", an open tab shows "Close" and a closed one shows Data.Title. A null
    /// CloseTitle leaves titles unchanged.
    /// </summary>
    private string GetTitle(TabSet<AccordionMultiSelect>.Tab context)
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

    /// <summary>
    /// The extra render after the first one rebuilds the tree now that FaqListReference is set, so
    /// nested lists receive the captured TabSet rather than null.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            StateHasChanged();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
    }
}
