/*
 * Renders a transparent Panel with class sender-info that lists each sender as a card: an optional
 * image, the name, an optional title, and then an optional bio. Nothing at all is rendered when
 * Senders is null or empty. The Panel receives the per-sender markup as its ChildContent fragment,
 * so the loop runs when the Panel renders that content, not when this method runs.
 */
namespace Components.Prinoria.Component.Blocks.Article;

using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;
using static Components.Prinoria.Component.Layout.FontType;
using Components.Prinoria.Component.Layout;


public partial class Avsändare : ComponentBase
{
    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Senders { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if (Senders?.Count() > 0)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
            __builder.AddAttribute(1, "UserClasses", "sender-info");
            __builder.AddAttribute(2, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.BackgroundColor.transparent));
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The fragment reads Senders when the Panel invokes it, so the list is checked
                // again at that point rather than relying on the outer test.
                if (Senders?.Count() > 0)
                {
                    // Every iteration reuses the same sequence numbers and no key is set, so on
                    // re-render Blazor matches sender cards by their position in the list.
                    foreach (var sender in Senders)
                    {
                        __builder2.OpenElement(4, "div");
                        __builder2.AddAttribute(5, "class", "sender");
                        // The image is omitted when ImageUrl is null or empty. The alt attribute
                        // is set from ImageAltTag as given, even if that is empty.
                        if (!string.IsNullOrEmpty(sender.ImageUrl))
                        {
                            __builder2.OpenElement(6, "img");
                            __builder2.AddAttribute(7, "alt", sender.ImageAltTag);
                            __builder2.AddAttribute(8, "src", sender.ImageUrl);
                            __builder2.CloseElement();
                        }
                        __builder2.OpenElement(9, "div");
                        __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(10);
                        __builder2.AddAttribute(11, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraph));
                        __builder2.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenElement(13, "span");
                            // The name is written on every card, even when it is empty, so each
                            // card keeps its name span.
                            __builder3.AddContent(14, sender.Name);
                            __builder3.CloseElement();
                        }
                        ));
                        __builder2.CloseComponent();
                        // Title gets its own smaller paragraph line only when it has text.
                        if (!string.IsNullOrEmpty(sender.Title))
                        {
                            __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(15);
                            __builder2.AddAttribute(16, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                            __builder2.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.AddContent(18, sender.Title);
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                        __builder2.CloseElement();
                        // These two closes end the inner text div and then the outer sender div,
                        // so the bio below sits after the card as a sibling inside the Panel, not
                        // within it.
                        __builder2.CloseElement();
                        if (!string.IsNullOrEmpty(sender.Bio))
                        {
                            __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(19);
                            __builder2.AddAttribute(20, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                            __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.AddContent(22, sender.Bio);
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
