/*
 * Renders the small-image page top block as a container holding an optional breadcrumb and a
 * two-column layout. The left column is a panel with the heading and the ingress paragraphs, and
 * the right column is an image wrapper. All content comes from the four parameters, which are read
 * each time the component renders. No state is kept between renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen.Blazor;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models;

namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// Has no event handlers or lifecycle overrides, so output changes only when the parent passes
    /// new parameter values.
    /// </summary>
    public class PageTopSmall : ComponentBase
    {
        /// <summary>
        /// Each parameter starts as an empty object, so a parent that omits it still renders
        /// without null checks. A parent that explicitly passes null for Ingress or Image would
        /// make the loop or the URL check below throw.
        /// </summary>
        [Parameter]
        public BreadcrumbData Breadcrumb { get; set; } = new BreadcrumbData();
        [Parameter]
        public string Rubrik { get; set; } = "";
        [Parameter]
        public List<RichTextItem> Ingress { get; set; } = new List<RichTextItem>();
        [Parameter]
        public ImageObject Image { get; set; } = new ImageObject();

        /// <summary>
        /// The integer passed with each call is a fixed sequence number that Blazor uses to match
        /// output across renders. Numbers must stay constant per code position and rise in code
        /// order, not be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Layout.Container>(0);
            __builder.AddAttribute(1, "UserClasses", "pagetop small-image pagetop-margin" );
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Requires a non-null breadcrumb with ShowBreadcrumb set and at least two
                // ancestors. For example, one ancestor hides it and two show it.
                if (Breadcrumb != null && Breadcrumb.ShowBreadcrumb && !(Breadcrumb.Ancestors.Count() < 2)) // inte i förstasidelayout
                {
                    __builder2.OpenComponent<Components.Prinoria.Component.Blocks.Navigation.Breadcrumb>(3);
                    __builder2.AddAttribute(4, "BreadcrumbData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.Blocks.BreadcrumbData>(Breadcrumb));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<Components.Prinoria.Component.Layout.ContainerTwoColumns>(5);
                __builder2.AddAttribute(6, "UserClasses", "TwoColumn" );
                __builder2.AddAttribute(7, "Column1Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Panel>(8);
                    __builder3.AddAttribute(9, "PanelBackgroundColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.BackgroundColor>(Components.Prinoria.Models.BackgroundColor.none));
                    __builder3.AddAttribute(10, "PanelHeaderContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<Components.Prinoria.Component.Layout.FontType>(11);
                        __builder4.AddAttribute(12, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.FontStyle>(Components.Prinoria.Models.FontStyle.h1));
                        __builder4.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            // The cast to MarkupString inserts the heading as raw HTML, so tags
                            // inside Rubrik become elements instead of escaped text.
                            __builder5.AddContent(14, (Microsoft.AspNetCore.Components.MarkupString)Rubrik);
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.AddAttribute(15, "PanelIngress", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // Each paragraph reuses sequence numbers 16 to 20 on every pass, which is
                        // how Blazor expects loop output to be numbered. An empty list leaves the
                        // ingress slot empty.
                        foreach (RichTextItem paragraph in Ingress)
                        {
                            __builder4.OpenComponent<Components.Prinoria.Component.Layout.FontType>(16);
                            __builder4.AddAttribute(17, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.FontStyle>(Components.Prinoria.Models.FontStyle.preamble));
                            // Zero bottom margin keeps consecutive ingress paragraphs tight
                            // against each other.
                            __builder4.AddAttribute(18, "MarginBottom", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.MarginBottomStyle>(Components.Prinoria.Models.MarginBottomStyle.zero));
                            __builder4.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddContent(20, paragraph.ContentAsMarkup);
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.AddAttribute(21, "Column2Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(22, "div");
                    __builder3.AddAttribute(23, "class", "right-column-img");
                    // Only an exactly empty URL suppresses the img element. Any other value,
                    // including whitespace, still emits it.
                    if (Image.ImageUrl != "")
                    {
                        __builder3.OpenElement(24, "img");
                        __builder3.AddAttribute(25, "src", Image.ImageUrl);
                        __builder3.AddAttribute(26, "alt", Image.ImageAltTag);
                        __builder3.CloseElement();
                    }
                    // The wrapper div is closed outside the check, so the right column keeps its
                    // styled container even when no image is shown.
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
