/*
 * Renders a transparent Panel with class examiner-info that lists each examiner as a card: an
 * optional image, a fixed "Granskad och godkänd av" caption, the examiner name, an optional title,
 * and an optional bio after the card. Nothing renders when Examiners is null or empty. The cards
 * are built inside the Panel's ChildContent fragment, so the list is read when the Panel renders
 * that fragment.
 */
namespace Components.Prinoria.Component.Blocks.Article;

using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;
using static Components.Prinoria.Component.Layout.FontType;
using Components.Prinoria.Component.Layout;

public partial class Granskare : ComponentBase
{
    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Examiners { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if (Examiners?.Count() > 0)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
            __builder.AddAttribute(1, "UserClasses", "examiner-info");
            __builder.AddAttribute(2, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.BackgroundColor.transparent));
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // This second null and count test guards the moment the Panel runs the fragment,
                // which is separate from the outer check.
                if (Examiners?.Count() > 0)
                {
                    // No key is set and the sequence numbers repeat on each iteration, so on
                    // re-render examiner cards are matched by their list position.
                    foreach (var examiner in Examiners)
                    {
                        __builder2.OpenElement(4, "div");
                        __builder2.AddAttribute(5, "class", "examiner");
                        // A card has an img only when ImageUrl has text. Its alt attribute comes
                        // from ImageAltTag unchanged.
                        if (!string.IsNullOrEmpty(examiner.ImageUrl))
                        {
                            __builder2.OpenElement(6, "img");
                            __builder2.AddAttribute(7, "alt", examiner.ImageAltTag);
                            __builder2.AddAttribute(8, "src", examiner.ImageUrl);
                            __builder2.CloseElement();
                        }
                        __builder2.OpenElement(9, "div");
                        __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(10);
                        // The caption text is the same for every examiner and is styled with
                        // errorBlack. The name that follows uses paragraph500 with class
                        // examiner-name.
                        __builder2.AddAttribute(11, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.errorBlack));
                        __builder2.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.AddMarkupContent(13, "\r\n                            Granskad och godkänd av\r\n                        ");
                        }
                        ));
                        __builder2.CloseComponent();
                        // Adds literal line breaks and spaces between the caption and the name in
                        // the rendered HTML.
                        __builder2.AddMarkupContent(14, "\r\n\r\n                        ");
                        __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(15);
                        __builder2.AddAttribute(16, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraph500));
                        __builder2.AddAttribute(17, "UserClasses", "examiner-name");
                        __builder2.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenElement(19, "span");
                            __builder3.AddContent(20, examiner.Name);
                            __builder3.CloseElement();
                        }
                        ));
                        __builder2.CloseComponent();
                        // Unlike Avsändare, the title is gated by the ShowTitle flag rather than
                        // by whether Title has text. ShowTitle set to true with an empty Title
                        // still adds the title FontType, with empty content.
                        if (examiner.ShowTitle)
                        {
                            __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(21);
                            __builder2.AddAttribute(22, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                            __builder2.AddAttribute(23, "UserClasses", "examiner-title");
                            __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.AddContent(25, examiner.Title);
                            }));
                                __builder2.CloseComponent();
                        }
                        __builder2.CloseElement();
                        // Closes the inner text div and then the outer examiner div, so the bio is
                        // placed after the card as a sibling inside the Panel.
                        __builder2.CloseElement();
                        // The bio is skipped when it is null or empty.
                        if (!string.IsNullOrEmpty(examiner.Bio))
                        {
                            __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(26);
                            __builder2.AddAttribute(27, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                            __builder2.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.AddContent(29, examiner.Bio);
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                    }
                }
            }
            ));
            __builder.CloseComponent();
        }
    }
}
