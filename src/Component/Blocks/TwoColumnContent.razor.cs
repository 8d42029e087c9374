/*
 * Renders a two-column content block by handing ContainerTwoColumns a computed class string and
 * two render fragments, one per column. The left column builds a Panel from LeftColumn's heading
 * and rich text, followed by its optional content fragment, left button and link list. The right
 * column builds a Panel with the images and content background colour, showing either the Citat
 * quote or RightColumn's own content, then the right button. Static helpers return fragments for
 * paragraphs, buttons and links that the column methods reuse, and each piece reads the current
 * parameters whenever the tree is built.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class TwoColumnContent : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public ContentItem? LeftColumn { get; set; }
        [Parameter]
        public List<LinkItem>? LinkItemList { get; set; }
        [Parameter]
        public LinkItem? LeftLinkButton { get; set; }
        [Parameter]
        public ImageObject? Image { get; set; }
        [Parameter]
        public ImageObject? SplashImage { get; set; }
        [Parameter]
        public ContentItem RightColumn { get; set; }
        [Parameter]
        public LinkItem? RightLinkButton { get; set; }
        [Parameter]
        public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;
        [Parameter]
        public BlockSize BlockSize { get; set; } = BlockSize.ExtraLarge;
        [Parameter]

        public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;
        [Parameter]
        public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.none;

        [Parameter]
        public ContentItem? Citat { get; set; }


        [Inject] private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// True only when a quote object exists and has non-empty Content; it makes the right
        /// column show the quote instead of its own content and gives that panel the has-citat
        /// class.
        /// </summary>
        private bool hasCitat => Citat != null && !string.IsNullOrEmpty(Citat.Content);

        /// <summary>
        /// Joins size, block colour, caller classes and fixed classes with spaces; for example
        /// ExtraLarge, none and "x" give " container-ExtraLarge none x TwoColumn-Content
        /// block-margin ", with " content-image " appended when either link button exists and its
        /// Href is not the empty string.
        /// </summary>
        private string ContainerClassString =>
            " container-" + BlockSize.ToString() + " " + BackgroundColorBlock.ToString() + " " + UserClasses + " TwoColumn-Content block-margin " +
            ((LeftLinkButton != null && LeftLinkButton.Href != "") || (RightLinkButton != null && RightLinkButton.Href != "") ? " content-image " : "");

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The column methods are passed as RenderFragment delegates, so ContainerTwoColumns
            // decides where they run and they read the parameters at that time.
            builder.OpenComponent<ContainerTwoColumns>(0);
            builder.AddAttribute(1, "UserClasses", ContainerClassString);
            builder.AddAttribute(2, "Column1Content", (RenderFragment)RenderLeftColumn);
            builder.AddAttribute(3, "Column2Content", (RenderFragment)RenderRightColumn);
            builder.CloseComponent();
        }

        private void RenderLeftColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelHeadingText", LeftColumn.HeadingText);
            builder.AddAttribute(2, "PanelHeadingSize", FontStyle.h2l);
            builder.AddAttribute(3, "PanelBackgroundColor", BackgroundColor.none);
            // The left column's rich text paragraphs always go into the ingress slot, while the
            // ChildContent below holds only the optional extras.
            builder.AddAttribute(4, "PanelIngress", (RenderFragment)(ingress => ingress.AddContent(0, RenderParagraphs(LeftColumn.RichTextItems))));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Each optional piece has its own sequence number (0, 1, 2), so when one appears
                // or disappears between renders the diff can still match the others.
                if (LeftColumn.ContentFragment != null)
                {
                    content.AddContent(0, LeftColumn.ContentFragment);
                }
                if (LeftLinkButton != null && !string.IsNullOrEmpty(LeftLinkButton.Href))
                {
                    // The left button always uses the PillerBlue style; PanelLinkButtonStyle
                    // affects only the right button.
                    content.AddContent(1, RenderButton(LeftLinkButton, Button.ButtonType.PillerBlue));
                }
                if (LinkItemList != null)
                {
                    // Virtualize is switched off, and RenderLink serves as the template for each
                    // LinkItem in the list.
                    content.OpenComponent<LinkList<LinkItem>>(2);
                    content.AddAttribute(3, "Virtualize", false);
                    // ToList passes a new list each render, so LinkList always receives a changed
                    // LinkItemList parameter.
                    content.AddAttribute(4, "LinkItemList", LinkItemList.ToList());
                    content.AddAttribute(5, "ChildContent", (RenderFragment<LinkItem>)RenderLink);
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void RenderRightColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelHeadingText", RightColumn.HeadingText);
            builder.AddAttribute(2, "PanelHeadingSize", FontStyle.h2l);
            builder.AddAttribute(3, "PanelBackgroundColor", BackgroundColorContent);
            builder.AddAttribute(4, "ImageObj", Image);
            builder.AddAttribute(5, "SplashImageObj", SplashImage);
            builder.AddAttribute(6, "PanelPillColor", PillColour.red);
            builder.AddAttribute(7, "UserClasses", hasCitat ? "has-citat" : "");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                // Without a quote, ContentFragment takes precedence and RichTextItems are rendered
                // only when it is null, so the two never appear together.
                if (!hasCitat)
                {
                    if (RightColumn.ContentFragment != null)
                    {
                        content.AddContent(0, RightColumn.ContentFragment);
                    }
                    else
                    {
                        content.AddContent(1, RenderParagraphs(RightColumn.RichTextItems));
                    }
                }
                else
                {
                    content.OpenComponent<FontType>(2);
                    content.AddAttribute(3, "Style", FontStyle.paragraph);
                    content.AddAttribute(4, "UserClasses", "citat");
                    // Citat.Content is cast to MarkupString, so its HTML is rendered as markup
                    // rather than as escaped text.
                    content.AddAttribute(5, "ChildContent", (RenderFragment)(quote => quote.AddContent(0, (MarkupString)Citat.Content)));
                    content.CloseComponent();
                }
                if (RightLinkButton != null && !string.IsNullOrEmpty(RightLinkButton.Href))
                {
                    content.AddContent(6, RenderButton(RightLinkButton, PanelLinkButtonStyle));
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The items are enumerated only when the returned fragment runs, producing one
        /// paragraph-styled FontType per RichTextItem from its ContentAsMarkup; an empty list
        /// renders nothing.
        /// </summary>
        private static RenderFragment RenderParagraphs(List<RichTextItem> items) => builder =>
        {
            foreach (var paragraph in items)
            {
                builder.OpenComponent<FontType>(0);
                builder.AddAttribute(1, "Style", FontStyle.paragraph);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, paragraph.ContentAsMarkup)));
                builder.CloseComponent();
            }
        };

        private static RenderFragment RenderButton(LinkItem link, Button.ButtonType type) => builder =>
        {
            // The whole LinkItem is passed as the button's link, and its Title becomes the button
            // text.
            builder.OpenComponent<Button>(0);
            builder.AddAttribute(1, "Type", type);
            builder.AddAttribute(2, "ButtonHrefLink", link);
            builder.AddAttribute(3, "ButtonText", link.Title);
            builder.CloseComponent();
        };

        private static RenderFragment RenderLink(LinkItem link) => builder =>
        {
            builder.OpenComponent<FontType>(0);
            builder.AddAttribute(1, "LinkHref", link.Href);
            // Any Target other than "_self" is mapped through TargetEnum, so "_blank" yields that
            // item's TargetEnum value, while "_self" is set directly to LinkTargetType._self.
            builder.AddAttribute(2, "LinkTarget", link.Target != "_self" ? link.TargetEnum : LinkTargetType._self);
            builder.AddAttribute(3, "Style", FontStyle.link);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, link.Title)));
            builder.CloseComponent();
        };
    }
}
