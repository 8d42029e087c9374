/*
 * Renders a medal collection as a Panel. The Panel's heading is Header, its ingress area lists the
 * rich-text paragraphs followed by an optional link button, and its body is a row of medal images.
 * The image count drives both the panel size, chosen by ImagesAndTextOnRow, and the col-N class on
 * the image container. Everything is built by hand in BuildRenderTree, so each parameter is read
 * on every render.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks
{
    public class MedalCollectionBlock : ComponentBase
    {
        [Parameter] public string Header { get; set; } = "";
        [Parameter] public List<RichTextItem> Ingress { get; set; } = new();
        [Parameter] public List<ImageObject> Images { get; set; } = new();
        [Parameter] public LinkItem Link { get; set; } = new();

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Panel
            __builder.OpenComponent<Panel>(0);
            // The size is passed as a cast integer: with 3 images ImagesAndTextOnRow returns true
            // and PanelSizeStyle 1 is sent, while with 5 images 0 is sent.
            __builder.AddAttribute(1, "PanelSize", (Panel.PanelSizeStyle)(ImagesAndTextOnRow() ? 1 : 0));
            __builder.AddAttribute(2, "PanelBackgroundColor", BackgroundColor.white);
            __builder.AddAttribute(3, "PanelHeadingText", this.Header);
            __builder.AddAttribute(4, "PanelHeadingSize", FontStyle.h2m);
            __builder.AddAttribute(5, "UserClasses", "medal-collection block-margin");

            __builder.AddAttribute(6, "PanelIngress", (RenderFragment)(__builder2 =>
            {
                // If we have an ingress, let's display it
                if (Ingress != null)
                {
                    // Each paragraph gets its own FontType wrapper, and sequence numbers 7 to 11
                    // repeat on every pass of the loop, since Blazor's diffing ties these numbers
                    // to code position rather than to iteration.
                    foreach (RichTextItem paragraph in Ingress)
                    {
                        __builder2.OpenComponent<FontType>(7);
                        __builder2.AddAttribute(8, "Style", FontStyle.paragraph);
                        __builder2.AddAttribute(9, "MarginBottom", MarginBottomStyle.M);

                        __builder2.AddAttribute(10, "ChildContent", ((RenderFragment)(__builder3 =>
                        {
                            // An empty paragraph still produces an empty FontType with its bottom
                            // margin; only the markup content itself is skipped.
                            if (!string.IsNullOrEmpty(paragraph.ContentAsMarkup.ToString()))
                            {
                                __builder3.AddContent(11, paragraph.ContentAsMarkup);
                            }
                        })));

                        // end Font type component
                        __builder2.CloseComponent();
                    }

                }

                // The button appears only when the link has a title, and it receives the whole
                // LinkItem as its href parameter rather than a URL string.
                if (!string.IsNullOrEmpty(Link.Title))
                {
                    __builder2.OpenComponent<Button>(12);
                    __builder2.AddAttribute(13, "Type", Button.ButtonType.LinkPrimary);
                    __builder2.AddAttribute(14, "ButtonHrefLink", Link);
                    __builder2.AddAttribute(15, "ButtonText", Link.Title);

                    __builder2.CloseComponent();
                }


            }));

            __builder.AddAttribute(16, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(17, "div");
                // The class carries the image count, so three images give "img-container col-3"
                // and an empty list gives "img-container col-0".
                __builder2.AddAttribute(18, "class", $"img-container col-{Images.Count()}");

                foreach (ImageObject image in Images)
                {
                    __builder2.OpenElement(19, "div");
                    __builder2.AddAttribute(20, "class", $"medal-image");

                    __builder2.OpenElement(21, "img");
                    __builder2.AddAttribute(22, "src", image.ImageUrl);
                    __builder2.AddAttribute(23, "alt", image.ImageAltTag);
                    __builder2.CloseElement();

                    __builder2.CloseElement();
                }
                __builder2.CloseElement(); // End div img-container
            }));


            // end Panel component
            __builder.CloseComponent();
        
        }

        /// <summary>
        /// True for zero to three images and false from four upward.
        /// </summary>
        private bool ImagesAndTextOnRow()
        {
            if(Images.Count() < 4)
            {
                return true;
            }

            return false;

        }
    }
}
