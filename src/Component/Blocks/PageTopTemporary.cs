/*
 * Renders a temporary page-top block from its parameters in one BuildRenderTree pass. A
 * HeadContent adds a stylesheet link to the document head. A container then holds a background div
 * with the heading, a USP list and optional desktop and mobile images. Below it, a grey panel with
 * a red pill wraps a transparent inner panel that lists the purchase-box paragraphs.
 */
using Microsoft.AspNetCore.Components.Web;
using Components.Prinoria.Component.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks
{
    public class PageTopTemporary : ComponentBase
    {

        [Inject]
        private HttpClient httpClient { get; set; }

        [Parameter]
        public string Title { get; set; } = "";

        [Parameter]
        public Prinoria.Models.ImageObject Image { get; set; } = new();
        
        [Parameter]
        public Prinoria.Models.ImageObject ImageMobile { get; set; } = new();
        
        /// <summary>
        /// Each RichTextItem becomes one paragraph, in list order. An empty list leaves the inner
        /// panel empty.
        /// </summary>
        [Parameter]
        public List<Prinoria.Models.Blocks.RichTextItem> TemporaryKopRuta { get; set; } = new();
      
        /// <summary>
        /// Appended as-is to the heading container's classes, after "pagetopheading ".
        /// </summary>
        [Parameter]
        public string UspPlacement { get; set; } = "";

        [Parameter]
        public List<string> UspList { get; set; } = new();

        [Parameter]
        public string PillText{ get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // HeadContent places its child markup in the page head, loading the Radzen material
            // base stylesheet while this component is rendered.
            builder.OpenComponent<HeadContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(head => head.AddMarkupContent(2, "<link rel=\"stylesheet\" href=\"_content/Radzen.Blazor/css/material-base.css\">")));
            builder.CloseComponent();
            // Literal whitespace between elements, emitted as its own markup frame.
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.OpenComponent<Layout.Container>(4);
            builder.AddAttribute(5, "UserClasses", "pagetop temp pagetop-margin");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                // The div with the pagetop-background-image class wraps both the heading container
                // and the images.
                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "pagetop-background-image");
                content.OpenComponent<Layout.Container>(9);
                content.AddAttribute(10, "UserClasses", "pagetopheading " + UspPlacement);
                content.AddAttribute(11, "ChildContent", (RenderFragment)(heading =>
                {
                    heading.OpenComponent<Layout.FontType>(12);
                    heading.AddAttribute(13, "Style", Prinoria.Models.FontStyle.h1White);
                    // Title is cast to MarkupString, so it is rendered as raw HTML.
                    heading.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, (MarkupString)this.Title)));
                    heading.CloseComponent();
                    heading.AddMarkupContent(16, "\r\n                ");
                    // The USP strings go to the UspList component unchanged.
                    heading.OpenComponent<UspList>(17);
                    heading.AddAttribute(18, "UspStrings", this.UspList);
                    heading.CloseComponent();
                }));
                content.CloseComponent();
                // The desktop and mobile images are emitted together, only when Image.ImageUrl is
                // not the empty string.
                if (Image.ImageUrl != "")
                {
                    content.OpenElement(19, "img");
                    content.AddAttribute(20, "class", "desktop");
                    content.AddAttribute(21, "src", Image.ImageUrl);
                    content.AddAttribute(22, "alt", Image.ImageAltTag);
                    content.CloseElement();
                    content.AddMarkupContent(23, "\r\n                ");
                    content.OpenElement(24, "img");
                    content.AddAttribute(25, "class", "mobile");
                    // Falls back to the desktop URL when the mobile URL is null or empty. The alt
                    // text still comes from ImageMobile.
                    content.AddAttribute(26, "src", !string.IsNullOrEmpty(ImageMobile.ImageUrl) ? ImageMobile.ImageUrl : Image.ImageUrl);
                    content.AddAttribute(27, "alt", ImageMobile.ImageAltTag);
                    content.CloseElement();
                }
                content.CloseElement();
                content.AddMarkupContent(28, "\r\n\r\n        ");
                content.OpenComponent<Panel>(29);
                content.AddAttribute(30, "PanelBackgroundColor", Prinoria.Models.BackgroundColor.grey);
                content.AddAttribute(31, "UserClasses", "product-start");
                // The pill is always shown in red, with text from PillText.
                content.AddAttribute(32, "PillVisible", true);
                content.AddAttribute(33, "PanelPillText", PillText);
                content.AddAttribute(34, "PanelPillColor", Prinoria.Models.PillColour.red);
                content.AddAttribute(35, "ChildContent", (RenderFragment)(outer =>
                {
                    outer.OpenComponent<Panel>(36);
                    outer.AddAttribute(37, "PanelBackgroundColor", Prinoria.Models.BackgroundColor.transparent);
                    outer.AddAttribute(38, "UserClasses", "product-start-init panel-underlay");
                    outer.AddAttribute(39, "ChildContent", (RenderFragment)(inner =>
                    {
                        // Sequence numbers 40 to 43 repeat on each iteration, as Blazor expects
                        // inside loops. The paragraphs are matched by order between renders.
                        foreach (var text in TemporaryKopRuta)
                        {
                            inner.OpenComponent<Layout.FontType>(40);
                            inner.AddAttribute(41, "Style", Prinoria.Models.FontStyle.paragraph);
                            // Each item's ContentAsMarkup is rendered as the paragraph's content.
                            inner.AddAttribute(42, "ChildContent", (RenderFragment)(paragraph => paragraph.AddContent(43, text.ContentAsMarkup)));
                            inner.CloseComponent();
                        }
                    }));
                    outer.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
