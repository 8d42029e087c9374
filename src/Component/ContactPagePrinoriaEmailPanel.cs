/*
 * Renders a grey panel holding an expandable container. The container's header shows the email
 * block's title and its ingress paragraphs. Its body hosts a Form component followed by raw form
 * markup. Everything comes from parameters on each render and the component keeps no state of its
 * own, so changing any parameter rebuilds the tree from the outer Panel inward.
 */
using Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System;
using static Components.Prinoria.Component.Button;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// The ContactPagePrinoriaEmailPanel class is a component that represents the Prinoria Email contact panel on the Contact page.
    /// </summary>
    public class ContactPagePrinoriaEmailPanel : ComponentBase
    {
        /// <summary>
        /// Represents a Prinoria contact email block.
        /// </summary>
        [Parameter]
        public ContactEmailBlock Email { get; set; }
        
        /// <summary>
        /// Raw form markup from the CMS, rendered after the Form component, which receives FormId,
        /// Host and APIKey.
        /// </summary>
        [Parameter]
        public MarkupString Form { get; set; }
        
        /// <summary>
        /// Forwarded unchanged to the Form component's FormId; this panel neither checks nor
        /// transforms it.
        /// </summary>
        [Parameter]
        public Guid FormId { get; set; }
        
        /// <summary>
        /// Forwarded to the Form component under a different attribute name, HostString, so
        /// renaming either side must keep that attribute string in step.
        /// </summary>
        [Parameter]
        public string Host { get; set; }
        
        [Parameter]
        public string APIKey { get; set; }
        
        /// <summary>
        /// Sequence numbers 0 through 21 are fixed literals so Blazor's diff can match frames
        /// between renders; new content needs new unique literals, not computed ones. Nesting is
        /// expressed through RenderFragment lambdas, each with its own builder, and each Open must
        /// be paired with its Close on that same builder.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
            __builder.AddAttribute(1, "PanelBackgroundColor", Components.Prinoria.Models.BackgroundColor.grey);
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Components.Prinoria.Component.ExpandableContainer>(3);
                __builder2.AddAttribute(4, "UserClasses", "contact email");
                __builder2.AddAttribute(5, "IsExpandable", true);
                __builder2.AddAttribute(6, "LinkPosition", Components.Prinoria.Component.HorizontalPosition.Right);
                __builder2.AddAttribute(7, "ContentHeader", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(8);
                    __builder3.AddAttribute(9, "Style", Components.Prinoria.Models.FontStyle.h2sBlue);
                    __builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // The ?. short-circuits the whole member chain, so a null Email renders an
                        // empty title instead of throwing; once Email is set, Content is read
                        // without a check.
                        __builder4.AddContent(11, Email?.Content.Title);
                    }
                    ));
                    __builder3.CloseComponent();
                    // The guard lets a missing block or a null Ingress skip the paragraphs
                    // entirely. Each paragraph then gets its own FontType, and all of them reuse
                    // sequence 12, as loop frames normally do.
                    if (Email?.Content.Ingress != null)
                    foreach (var paragraph in Email.Content.Ingress)
                    {
                        __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(12);
                        __builder3.AddAttribute(13, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                        __builder3.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddContent(15, paragraph.ContentAsMarkup);
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                }
                ));
                __builder2.AddAttribute(16, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The Form component is opened and closed before the raw markup is added, so
                    // it renders first and the CMS markup follows it as a sibling rather than as
                    // its child.
                    __builder3.OpenComponent<Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder.Form>(17);
                    __builder3.AddAttribute(18, "FormId", FormId);
                    __builder3.AddAttribute(19, "HostString", Host);
                    __builder3.AddAttribute(20, "APIKey", APIKey);
                    __builder3.CloseComponent();
                    // MarkupString content is inserted as raw HTML without encoding, so whatever
                    // the CMS supplies appears verbatim below the rendered form.
                    __builder3.AddContent(21, Form);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
