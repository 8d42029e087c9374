/*
 * Renders a grey panel holding an ExpandableContainer. The header shows the Q&A block's title and
 * ingress paragraphs, and the body is a single centred secondary Button linking to the block's
 * ButtonLink. All output is derived from the one QuestionsAndAnswers parameter on each render,
 * with no local state.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using System;
using static Components.Prinoria.Component.Button;


namespace Components.Prinoria.Component;
public class ContactPagePrinoriaQuestionsAndAnswersPanel : ComponentBase
{
  /// <summary>
  /// Single source for the title, ingress and button. A null value still renders the panel, with an
  /// empty heading and no paragraphs, and passes a null link and label to the Button.
  /// </summary>
  [Parameter]
  public Models.ContactBlockItem QuestionsAndAnswers { get; set; }


  /// <summary>
  /// Creates the panel for contact page with questions and answers
  /// </summary>
  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
        __builder.AddAttribute(1, "PanelBackgroundColor", Components.Prinoria.Models.BackgroundColor.grey);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Components.Prinoria.Component.ExpandableContainer>(3);
            // Unlike the email, chat and phone panels, this one sets no IsExpandable or
            // LinkPosition, so the container's own defaults apply.
            __builder2.AddAttribute(4, "UserClasses", "contact qa");
            __builder2.AddAttribute(5, "ContentHeader", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(6);
                __builder3.AddAttribute(7, "Style", Components.Prinoria.Models.FontStyle.h2sBlue);
                __builder3.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(9, QuestionsAndAnswers?.Content.Title);
                }
                ));
                __builder3.CloseComponent();
                // The null check must precede the loop, because foreach over a null collection
                // throws and the ?. in the loop expression only yields null without skipping
                // iteration.
                if (QuestionsAndAnswers?.Content.Ingress != null)
                foreach (var paragraph in QuestionsAndAnswers?.Content.Ingress)
                {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(10);
                    __builder3.AddAttribute(11, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                    __builder3.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(13, paragraph.ContentAsMarkup);
                    }
                    ));
                    __builder3.CloseComponent();
                }
            }
            ));
            __builder2.AddAttribute(14, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<Components.Prinoria.Component.Button>(15);
                __builder3.AddAttribute(16, "Type", Components.Prinoria.Component.Button.ButtonType.Secondary);
                __builder3.AddAttribute(17, "positionButton", Components.Prinoria.Component.Button.ButtonPosition.center);
                // The whole ButtonLink object goes to the Button, while its Title becomes the
                // child text. Both are null when QuestionsAndAnswers or ButtonLink is null.
                __builder3.AddAttribute(18, "ButtonHrefLink", QuestionsAndAnswers?.ButtonLink);
                __builder3.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(20, QuestionsAndAnswers?.ButtonLink?.Title);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
