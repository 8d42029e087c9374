/*
 * Renders up to two white panels, report claim first and then my pages, each with an h2-style
 * title and one paragraph block per ingress item. A panel is emitted only when its content has a
 * non-empty title and a non-null Ingress list. An empty list therefore still yields a title-only
 * panel, while a missing title hides the whole panel.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Component.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class ContactPagePrinoriaClaimsMyPagesPanel : ComponentBase
    {
        [Parameter]
        public ContactContent ReportClaim { get; set; }
        [Parameter]
        public ContactContent MyPages { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each panel uses its own range of sequence numbers, so the renderer can tell them
            // apart when only one of them is present.
            if (!string.IsNullOrEmpty(ReportClaim?.Title) && ReportClaim?.Ingress != null)
            {
                builder.OpenComponent<Panel>(0);
                builder.AddAttribute(1, "UserClasses", "reportclaim");
                builder.AddAttribute(2, "PanelBackgroundColor", BackgroundColor.white);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(panelBuilder =>
                {
                    panelBuilder.OpenComponent<FontType>(4);
                    panelBuilder.AddAttribute(5, "Style", FontStyle.h2s);
                    panelBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.AddContent(7, ReportClaim?.Title);
                    }));
                    panelBuilder.CloseComponent();
                    // The guard above proves Ingress is non-null, so it is enumerated directly.
                    foreach (var paragraph in ReportClaim.Ingress)
                    {
                        panelBuilder.OpenComponent<FontType>(8);
                        panelBuilder.AddAttribute(9, "Style", FontStyle.paragraph);
                        panelBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(11, paragraph.ContentAsMarkup);
                        }));
                        panelBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            // Checked independently of ReportClaim, so the my pages panel can render on its own.
            if (!string.IsNullOrEmpty(MyPages?.Title) && MyPages?.Ingress != null)
            {
                builder.OpenComponent<Panel>(12);
                builder.AddAttribute(13, "UserClasses", "mypages");
                builder.AddAttribute(14, "PanelBackgroundColor", BackgroundColor.white);
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(panelBuilder =>
                {
                    panelBuilder.OpenComponent<FontType>(16);
                    panelBuilder.AddAttribute(17, "Style", FontStyle.h2s);
                    panelBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.AddContent(19, MyPages?.Title);
                    }));
                    panelBuilder.CloseComponent();
                    foreach (var paragraph in MyPages.Ingress)
                    {
                        panelBuilder.OpenComponent<FontType>(20);
                        panelBuilder.AddAttribute(21, "Style", FontStyle.paragraph);
                        panelBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(23, paragraph.ContentAsMarkup);
                        }));
                        panelBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }
    }
}
