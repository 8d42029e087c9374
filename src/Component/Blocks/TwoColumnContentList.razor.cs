/*
 * Renders a two-column block with a heading above the columns: the left column lists icon items
 * through PuffContentList, and the right column is a Panel with images, a rich text ingress, an
 * optional content fragment and an optional link button. BuildRenderTree passes one heading
 * fragment and two column fragments to ContainerTwoColumns, which runs them against the current
 * parameters. Collection and object parameters default to new instances, so omitted ones are not
 * null when the fragments read their members.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class TwoColumnContentList : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; } = "";

        [Parameter]
        public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;
        [Parameter]
        public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.none;
        [Parameter]
        public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;
        [Parameter]
        public BlockSize BlockSize { get; set; } = BlockSize.Default;
        [Parameter]
        public string ContainerHeadingText { get; set; } = "";
        [Parameter]
        public List<IconItem> IconItems { get; set; } = new List<IconItem>();


        [Parameter]
        public ImageObject Image { get; set; } = new ImageObject();

        [Parameter]
        public ImageObject SplashImage { get; set; } = new ImageObject();

        [Parameter]
        public ContentItem RightColumn { get; set; } = new ContentItem();
        [Parameter]
        public LinkItem RightLinkButton { get; set; } = new LinkItem();


        [Inject] private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// Joins size, block colour and caller classes with fixed classes; the defaults give "
        /// container-Default none  TwoColumn-ContentList block-margin", with a double space where
        /// the empty UserClasses sits. Unlike TwoColumnContent, no content-image class is ever
        /// added.
        /// </summary>
        private string ContainerClassString =>
            " container-" + BlockSize.ToString() + " " + BackgroundColorBlock.ToString() + " " + UserClasses + " TwoColumn-ContentList block-margin";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ContainerTwoColumns>(0);
            builder.AddAttribute(1, "UserClasses", ContainerClassString);
            builder.AddAttribute(2, "ContainerHeading", (RenderFragment)RenderContainerHeading);
            builder.AddAttribute(3, "Column1Content", (RenderFragment)RenderIconColumn);
            builder.AddAttribute(4, "Column2Content", (RenderFragment)RenderRightColumn);
            builder.CloseComponent();
        }

        private void RenderContainerHeading(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FontType>(0);
            builder.AddAttribute(1, "Style", FontStyle.h2l);
            builder.AddAttribute(2, "MarginBottom", MarginBottomStyle.zero);
            // ContainerHeadingText is cast to MarkupString, so any HTML in it is rendered as
            // markup rather than escaped.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, (MarkupString)ContainerHeadingText)));
            builder.CloseComponent();
        }

        private void RenderIconColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelBackgroundColor", BackgroundColor.none);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PuffContentList<IconItem>>(0);
                content.AddAttribute(1, "ListData", IconItems);
                // RenderIconItem is the per-item template; it receives a ListObject and reads the
                // IconItem fields through its Data property.
                content.AddAttribute(2, "Content", (RenderFragment<PuffContentList<IconItem>.ListObject>)RenderIconItem);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits a Heading followed by the item's paragraphs as siblings; the paragraphs use
        /// sequence numbers 4 to 7 so they stay distinct from the heading's 0 to 3.
        /// </summary>
        private static RenderFragment RenderIconItem(PuffContentList<IconItem>.ListObject iconItem) => builder =>
        {
            builder.OpenComponent<Heading>(0);
            builder.AddAttribute(1, "Type", Heading.HeadingType.NONE);
            // The icon slot is always supplied but stays empty when IconImageUrl is null or empty,
            // so an item without an image URL gets no Icon component.
            builder.AddAttribute(2, "IconContent", (RenderFragment)(icon =>
            {
                if (!string.IsNullOrEmpty(iconItem.Data.IconImageUrl))
                {
                    icon.OpenComponent<Icon>(0);
                    icon.AddAttribute(1, "ImgUrl", iconItem.Data.IconImageUrl);
                    icon.AddAttribute(2, "ImgAltTag", iconItem.Data.IconImageAltText);
                    icon.CloseComponent();
                }
            }));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(heading =>
            {
                heading.OpenComponent<FontType>(0);
                heading.AddAttribute(1, "Style", FontStyle.h3);
                heading.AddAttribute(2, "MarginBottom", MarginBottomStyle.zero);
                // HeadingText is also cast to MarkupString, so HTML in it is rendered unescaped.
                heading.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, (MarkupString)iconItem.Data.HeadingText)));
                heading.CloseComponent();
            }));
            builder.CloseComponent();

            // Each RichTextItem becomes a paragraph with a large bottom margin; an empty list
            // leaves just the heading.
            foreach (var paragraph in iconItem.Data.RichTextItems)
            {
                builder.OpenComponent<FontType>(4);
                builder.AddAttribute(5, "Style", FontStyle.paragraph);
                builder.AddAttribute(6, "MarginBottom", MarginBottomStyle.L);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, paragraph.ContentAsMarkup)));
                builder.CloseComponent();
            }
        };

        private void RenderRightColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelHeadingText", RightColumn.HeadingText);
            // The right panel heading uses h2m, whereas the container heading above uses h2l.
            builder.AddAttribute(2, "PanelHeadingSize", FontStyle.h2m);
            builder.AddAttribute(3, "PanelBackgroundColor", BackgroundColorContent);
            builder.AddAttribute(4, "ImageObj", Image);
            builder.AddAttribute(5, "SplashImageObj", SplashImage);
            // Rich text always goes into the ingress slot here, and ContentFragment alone fills
            // ChildContent, so both can appear together.
            builder.AddAttribute(6, "PanelIngress", (RenderFragment)(ingress =>
            {
                foreach (var paragraph in RightColumn.RichTextItems)
                {
                    ingress.OpenComponent<FontType>(0);
                    ingress.AddAttribute(1, "Style", FontStyle.paragraph);
                    ingress.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, paragraph.ContentAsMarkup)));
                    ingress.CloseComponent();
                }
            }));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                if (RightColumn.ContentFragment != null)
                {
                    content.AddContent(0, RightColumn.ContentFragment);
                }
            }));
            // The button goes into the panel's own PanelLinkButton slot rather than its
            // ChildContent, is built only when RightLinkButton.Href is non-empty, and takes its
            // style from PanelLinkButtonStyle.
            builder.AddAttribute(8, "PanelLinkButton", (RenderFragment)(button =>
            {
                if (!string.IsNullOrEmpty(RightLinkButton.Href))
                {
                    button.OpenComponent<Button>(0);
                    button.AddAttribute(1, "Type", PanelLinkButtonStyle);
                    button.AddAttribute(2, "ButtonHrefLink", RightLinkButton);
                    button.AddAttribute(3, "ButtonText", RightLinkButton.Title);
                    button.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }

}
