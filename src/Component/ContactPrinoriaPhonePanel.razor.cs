/*
 * Builds by hand, without Razor markup, a grey panel that holds an expandable contact block for
 * private phone calls. The header shows the block title and a status line carrying
 * MaxWaitTimePhone. The body lists the ingress paragraphs, then the footnote paragraphs, then a
 * call button. Everything shown comes from the four parameters.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    public class ContactPrinoriaPhonePanel : ComponentBase
    {
        [Parameter]
        public bool isPhonePrivateVisible { get; set; }

        [Parameter]
        public ContactBlockItem CallPrivate { get; set; }

        [Parameter]
        public string PhoneStatus { get; set; }

        [Parameter]
        public string MaxWaitTimePhone { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals per call site so the renderer can match frames
            // between renders. Loops reuse the same numbers on each pass, which the diff accepts
            // because every iteration emits an identical sequence.
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelBackgroundColor", BackgroundColor.grey);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<ExpandableContainer>(3);
                panel.AddAttribute(4, "UserClasses", "contact call-private");
                panel.AddAttribute(5, "IsExpandable", true);
                panel.AddAttribute(6, "LinkPosition", HorizontalPosition.Right);
                // The header fragment is shown whether the container is expanded or not. The
                // Content fragment below holds the expandable part.
                panel.AddAttribute(7, "ContentHeader", (RenderFragment)(header =>
                {
                    header.OpenComponent<FontType>(8);
                    header.AddAttribute(9, "Style", Components.Prinoria.Models.FontStyle.h2sBlue);
                    header.AddAttribute(10, "ChildContent", (RenderFragment)(title =>
                    {
                        // A null CallPrivate gives a null title, which adds nothing to the header.
                        title.AddContent(11, CallPrivate?.Content.Title);
                    }));
                    header.CloseComponent();
                    header.AddMarkupContent(12, "\r\n\r\n                ");
                    header.OpenElement(13, "div");
                    // The CSS class is "status " followed by PhoneStatus. For example, a
                    // PhoneStatus of "open" gives "status open", and a null PhoneStatus leaves
                    // just "status ".
                    header.AddAttribute(14, "class", "status " + PhoneStatus);
                    header.OpenComponent<FontType>(15);
                    header.AddAttribute(16, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                    header.AddAttribute(17, "ChildContent", (RenderFragment)(waitTime =>
                    {
                        waitTime.AddContent(18, MaxWaitTimePhone);
                    }));
                    header.CloseComponent();
                    header.CloseElement();
                }));
                panel.AddAttribute(19, "Content", (RenderFragment)(content =>
                {
                    // A null CallPrivate, Ingress or Footnote is left out, as an empty list would be.
                    if (CallPrivate?.Content.Ingress != null)
                    foreach (RichTextItem paragraph in CallPrivate.Content.Ingress)
                    {
                        // Each ingress paragraph gets its own small-paragraph FontType, in list
                        // order.
                        content.OpenComponent<FontType>(20);
                        content.AddAttribute(21, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                        content.AddAttribute(22, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(23, paragraph.ContentAsMarkup);
                        }));
                        content.CloseComponent();
                    }

                    if (CallPrivate?.Footnote != null)
                    foreach (RichTextItem paragraph in CallPrivate.Footnote)
                    {
                        // Footnote paragraphs follow all ingress paragraphs and use the smaller
                        // mini style.
                        content.OpenComponent<FontType>(24);
                        content.AddAttribute(25, "Style", Components.Prinoria.Models.FontStyle.mini);
                        content.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(27, paragraph.ContentAsMarkup);
                        }));
                        content.CloseComponent();
                    }

                    content.OpenComponent<Button>(28);
                    // The button is rendered even when isPhonePrivateVisible is false. In that
                    // case only the "disabled" class is added, and the link is still passed on.
                    // When the flag is true, the class string is empty.
                    content.AddAttribute(29, "UserClasses", !isPhonePrivateVisible ? "disabled" : "");
                    content.AddAttribute(30, "Type", Button.ButtonType.Secondary);
                    content.AddAttribute(31, "positionButton", Button.ButtonPosition.center);
                    // If CallPrivate is null, the button gets a null link.
                    content.AddAttribute(32, "ButtonHrefLink", CallPrivate?.ButtonLink);
                    content.AddAttribute(33, "ChildContent", (RenderFragment)(label =>
                    {
                        // The fixed label is used when CallPrivate, its ButtonLink, or the link's
                        // Title is null.
                        label.AddContent(34, CallPrivate?.ButtonLink?.Title != null ? CallPrivate.ButtonLink.Title : "Ring oss");
                    }));
                    content.CloseComponent();
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
