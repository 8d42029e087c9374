/*
 * Builds the author credit panel: a "Skriven av:" line listing author names with optional titles,
 * then a "Publicerad:" date and a "Senast uppdaterad:" date, each as small paragraph text inside a
 * transparent Panel with class author-info. The panel appears when there is at least one author or
 * a published date later than the default DateTime. Each inner section applies its own test, so
 * any subset of the three can show.
 */
namespace Components.Prinoria.Component.Blocks.Article;

using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using static Components.Prinoria.Component.Layout.FontType;
using Components.Prinoria.Component.Layout;

public partial class Författare : ComponentBase
{
    /// <summary>
    /// Holds default(DateTime), the earliest possible value. A date equal to it is treated like a
    /// missing date in the tests below.
    /// </summary>
    DateTime DefaultEmptyDate = new DateTime();

    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Authors { get; set; }

    [Parameter] public DateTime? PublishedDate { get; set; }

    [Parameter] public DateTime? UpdatedDate { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        // A null PublishedDate makes the lifted comparison false, so a panel with no authors needs
        // a real date later than DefaultEmptyDate.
        if (Authors?.Count() > 0 || (PublishedDate != null && PublishedDate > DefaultEmptyDate))
        {
            __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
            __builder.AddAttribute(1, "UserClasses", "author-info");
            __builder.AddAttribute(2, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.BackgroundColor.transparent));
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                if (Authors?.Count() > 0)
                {
                    __builder2.OpenElement(4, "div");
                    __builder2.AddAttribute(5, "class", "forfattare");
                    __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(6);
                    __builder2.AddAttribute(7, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                    __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(9, "<span>Skriven av: </span>");
                        foreach (var author in Authors)
                        {
                                __builder3.AddContent(10, author.Name);
                            // Only an exactly empty Title suppresses the comma, so a Name of A
                            // with a Title of B prints "A, B".
                            if (author.Title != "")
                            {
                                __builder3.AddContent(11, ", ");
                                 __builder3.AddContent(12, author.Title);
                            }
                            // Last() is compared by reference with the current element, which
                            // places a <br> between entries but not after the final one. With
                            // three authors, two breaks are emitted.
                            if (author != Authors.Last())
                            { 
                                __builder3.AddMarkupContent(13, "<br>");
                            }
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
                // A published date renders only when it is set and later than DefaultEmptyDate.
                // The yyyy-MM-dd format gives a four-digit year, a two-digit month and a two-digit
                // day joined by hyphens.
                if (PublishedDate > DefaultEmptyDate && PublishedDate != null)
                {
                    __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(14);
                    __builder2.AddAttribute(15, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                    __builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(17, "<span>Publicerad: </span>\r\n                ");
                        __builder3.AddContent(18, PublishedDate?.ToString("yyyy-MM-dd"));
                    }
                    ));
                    __builder2.CloseComponent();
                }
                // The updated date shows independently of the published one, so it can appear even
                // when no published date is given, as long as the panel itself rendered.
                if (UpdatedDate > DefaultEmptyDate && UpdatedDate != null)
                {
                    __builder2.OpenComponent<Components.Prinoria.Component.Layout.FontType>(19);
                    __builder2.AddAttribute(20, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Components.Prinoria.Models.FontStyle.paragraphSmall));
                    __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(22, "<span>Senast uppdaterad: </span>\r\n                ");
                        __builder3.AddContent(23, UpdatedDate?.ToString("yyyy-MM-dd"));
                    }
                    ));
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
        }
    }
}
