/*
 * Renders a two-column content block with an image panel beside a text panel that holds a heading,
 * paragraphs and an optional link button, all built by hand through RenderTreeBuilder.
 * BuildRenderTree hands two render fragments to ContainerTwoColumns, and the text fragment nests
 * further fragments for the paragraphs and the button. ImageRight only changes the container's
 * class list; the image always fills the first column slot.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Component.Blocks
{

    public class TwoColumnImage : ComponentBase
    {
        [Inject] private IJSRuntime _jsRuntime { get; set; }

        [Parameter] public string Header { get; set; } = "";
        [Parameter] public List<RichTextItem> Ingress { get; set; }
            = new List<RichTextItem>();
        [Parameter] public FontStyle HeaderSize { get; set; }
            = FontStyle.h2l;
        [Parameter] public bool ImageRight { get; set; } = false;
        [Parameter] public ImageObject Image { get; set; }
            = new ImageObject();
        [Parameter] public LinkItem LinkButton { get; set; }
            = new LinkItem();
        /// <summary>
        /// With ImageRight false this yields "TwoColumn-ContentImage block-margin " with a trailing
        /// space; with true it ends in "reverse".
        /// </summary>
        private string containerClassString
        {
            get
            {
                return $"TwoColumn-ContentImage block-margin {(ImageRight ? "reverse" : "")}";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ContainerTwoColumns>(0);
            builder.AddAttribute(1, "UserClasses", containerClassString);
            // Sequence numbers continue through the fragment methods (3–5, 7–20), so each source
            // position keeps one fixed number for Blazor's diffing.
            builder.AddAttribute(2, "Column1Content", (RenderFragment)RenderImageColumn);
            builder.AddAttribute(6, "Column2Content", (RenderFragment)RenderTextColumn);
            builder.CloseComponent();
        }

        private void RenderImageColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(3);
            builder.AddAttribute(4, "PanelBackgroundColor", BackgroundColor.none);
            builder.AddAttribute(5, "ImageObj", Image);
            builder.CloseComponent();
        }

        private void RenderTextColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(7);
            builder.AddAttribute(8, "PanelHeadingText", Header);
            builder.AddAttribute(9, "PanelHeadingSize", HeaderSize);
            builder.AddAttribute(10, "PanelBackgroundColor", BackgroundColor.none);
            builder.AddAttribute(11, "PanelIngress", (RenderFragment)RenderIngress);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)RenderLinkButton);
            builder.CloseComponent();
        }

        private void RenderIngress(RenderTreeBuilder builder)
        {
            // An empty Ingress list renders nothing. Each iteration reuses sequences 12–15, as a
            // loop body does.
            foreach (RichTextItem paragraph in Ingress)
            {
                builder.OpenComponent<FontType>(12);
                builder.AddAttribute(13, "Style", FontStyle.paragraph);
                builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
                {
                    // The lambda captures this iteration's paragraph, so each FontType shows its
                    // own text as markup.
                    content.AddContent(15, paragraph.ContentAsMarkup);
                }));
                builder.CloseComponent();
            }
        }

        private void RenderLinkButton(RenderTreeBuilder builder)
        {
            // A missing link or empty Href leaves the fragment empty, so the panel gets no button.
            if (LinkButton == null || string.IsNullOrEmpty(LinkButton.Href))
            {
                return;
            }

            builder.OpenComponent<Button>(17);
            builder.AddAttribute(18, "Type", Button.ButtonType.PillerBlue);
            // The whole LinkItem is passed as the link, and its Title is passed separately as the
            // label.
            builder.AddAttribute(19, "ButtonHrefLink", LinkButton);
            builder.AddAttribute(20, "ButtonText", LinkButton.Title);
            builder.CloseComponent();
        }
    }
}
