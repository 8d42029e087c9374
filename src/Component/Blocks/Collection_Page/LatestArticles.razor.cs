/*
 * Renders a "Senaste artiklar" heading followed by one linked card per entry in ArticleCards, all
 * inside a Container with classes articles latest block-margin. Each card is an anchor to the
 * article URL wrapping a white Panel with a red pill, the article title, and an ingress excerpt
 * cut to 200 characters. The excerpt is worked out inside the innermost fragment each time it
 * renders. Any failure while reading it leaves the excerpt blank instead of breaking the list.
 */
namespace Components.Prinoria.Component.Blocks.Collection_Page;

using System;
using System.Collections.Generic;
using System.Linq;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Component.Layout;
using Microsoft.AspNetCore.Components;

public partial class LatestArticles : ComponentBase
{
    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticleCard> ArticleCards { get; set; }

    [Inject] private NavigationManager navman { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenComponent<Components.Prinoria.Component.Layout.Container>(0);
        __builder.AddAttribute(1, "UserClasses", "articles latest block-margin");
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(3);
            __builder2.AddAttribute(4, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.h2s));
            __builder2.AddAttribute(5, "UserClasses", "senaste_artiklar");
            __builder2.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(7, "Senaste artiklar");
            }
            ));
            __builder2.CloseComponent();
            // ArticleCards must be non-null when this renders, since the loop reads it directly.
            // Each iteration declares a fresh articleCard, so the fragments below capture their
            // own card rather than the last one.
            foreach (var articleCard in ArticleCards)
            {
                __builder2.OpenElement(8, "a");
                __builder2.AddAttribute(9, "href", articleCard.Url);
                // target _top opens the article in the topmost browsing context, replacing the
                // whole page even when this list is shown inside a frame.
                __builder2.AddAttribute(10, "target", "_top");
                __builder2.OpenComponent<Panel>(11);
                // The pill is shown on every card with the card's PillText and a fixed red colour.
                __builder2.AddAttribute(12, "PillVisible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(true));
                __builder2.AddAttribute(13, "PanelPillText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(articleCard.PillText));
                __builder2.AddAttribute(14, "PanelPillColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.PillColour.red));
                __builder2.AddAttribute(15, "UserClasses", "articlecard article");
                __builder2.AddAttribute(16, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.BackgroundColor.white));
                __builder2.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(18);
                    __builder3.AddAttribute(19, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.h2m));
                    __builder3.AddAttribute(20, "MarginBottom", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.MarginBottomStyle.M));
                    __builder3.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(22, articleCard.Title);
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(23, "\r\n                ");
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.Container>(24);
                    __builder3.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // Markup text
                        string ingress = "";

                        // ingress starts empty and changes only on success, so a null Ingress, a
                        // null first item or a null markup string all render an empty paragraph.
                        try
                        {
                            int maxLength = 200;
                            // First() throws on an empty Ingress sequence. The catch below
                            // swallows that, and any other exception from this lookup, leaving
                            // ingress empty.
                            if (articleCard?.Ingress?.First()?.ContentAsMarkup.ToString() != null)
                            {
                                // Strings longer than maxLength are cut to their first 200
                                // characters plus "...", so a 250-character value becomes 203
                                // characters. A value of exactly 200 characters is kept whole.
                                ingress = articleCard.Ingress.First().ContentAsMarkup.ToString().Length > maxLength ? articleCard.Ingress.First().ContentAsMarkup.ToString().Substring(0, maxLength) + "..." : articleCard.Ingress.First().ContentAsMarkup.ToString();
                            }
                        }
                        catch (Exception)
                        {
                        }

                        __builder4.OpenComponent<Components.Prinoria.Component.Layout.FontType>(26);
                        __builder4.AddAttribute(27, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraph));
                        __builder4.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            // AddContent with a string writes it as text, so the excerpt is
                            // HTML-encoded rather than parsed as markup.
                            __builder5.AddContent(29, ingress);
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
        }
        ));
        __builder.CloseComponent();
    }
}
