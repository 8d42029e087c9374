/*
 * Builds a two-column block by writing its render tree in code rather than markup. A
 * ContainerTwoColumns layout receives three render fragments: the heading, the left column and the
 * right column, each produced by a private method here. The left column is a Panel holding a
 * PuffContentList over IconItems, and the list calls back into BuildIconItem once per item. The
 * right column is a Panel filled from RightColumn, SplashImage, PillText and RightLinkButton. A
 * non-empty link Href both adds the "linkbutton" class to that panel and renders its Button, and
 * the sequence numbers run in one ascending series through all the methods.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks
{
    public class TwoColumnTextList : ComponentBase
    {
        [Parameter] public string UserClasses { get; set; }
        [Parameter] public string ContainerHeadingText { get; set; }
        [Parameter] public List<Models.Blocks.IconItem> IconItems { get; set; }
        [Parameter] public ImageObject SplashImage { get; set; }
        [Parameter] public Models.Blocks.ContentItem RightColumn { get; set; }
        [Parameter] public LinkItem RightLinkButton { get; set; }

        [Inject] private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// Applies to the whole block through ContainerClassString, while BackgroundColorContent
        /// only colours the right panel; the left panel is always given BackgroundColor.none.
        /// </summary>
        [Parameter] public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;
        [Parameter] public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.none;

        /// <summary>
        /// Used only for the right panel's link button, and only when that button is rendered.
        /// </summary>
        [Parameter] public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;

        //SIZE
        [Parameter] public BlockSize BlockSize { get; set; } = BlockSize.Default;

        /// <summary>
        /// Defaults to empty so the pill stays hidden unless a caller sets text.
        /// </summary>
        [Parameter] public string PillText { get; set; } = "";

        /// <summary>
        /// Enum values print as their member names, so the defaults with UserClasses "x" give "
        /// container-Default none x TwoColumn-ContentTextList block-margin"; a null UserClasses
        /// leaves an empty gap instead.
        /// </summary>
        private string ContainerClassString => $" container-{BlockSize.ToString()} {BackgroundColorBlock.ToString()} {UserClasses} TwoColumn-ContentTextList block-margin";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literal constants so the renderer can match frames between
            // renders; the jumps 2, 7 and 32 skip past the numbers used inside each fragment's
            // method.
            builder.OpenComponent<Layout.ContainerTwoColumns>(0);
            builder.AddAttribute(1, "UserClasses", ContainerClassString);
            builder.AddAttribute(2, "ContainerHeading", (RenderFragment)BuildContainerHeading);
            builder.AddAttribute(7, "Column1Content", (RenderFragment)BuildLeftColumn);
            builder.AddAttribute(32, "Column2Content", (RenderFragment)BuildRightColumn);
            builder.CloseComponent();
        }

        private void BuildContainerHeading(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Layout.FontType>(3);
            builder.AddAttribute(4, "Style", FontStyle.h2l);
            // The cast to MarkupString makes the heading text render as raw HTML instead of
            // encoded text.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, (MarkupString)ContainerHeadingText)));
            builder.CloseComponent();
        }

        private void BuildLeftColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(8);
            builder.AddAttribute(9, "PanelHeadingSize", FontStyle.h2l);
            builder.AddAttribute(10, "PanelBackgroundColor", BackgroundColor.none);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PuffContentList<Models.Blocks.IconItem>>(12);
                content.AddAttribute(13, "ListData", IconItems);
                // The list invokes this template once per entry; the outer lambda takes the list's
                // item wrapper and returns a fragment that hands its builder to BuildIconItem.
                content.AddAttribute(14, "Content",
                    (RenderFragment<PuffContentList<Models.Blocks.IconItem>.ListObject>)(iconItem => item => BuildIconItem(item, iconItem)));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildIconItem(RenderTreeBuilder builder, PuffContentList<Models.Blocks.IconItem>.ListObject iconItem)
        {
            builder.OpenComponent<Heading>(15);
            builder.AddAttribute(16, "Type", Heading.HeadingType.NONE);
            builder.AddAttribute(17, "IconContent", (RenderFragment)(icon =>
            {
                // With an empty or null URL the IconContent fragment still gets passed but emits
                // nothing, so no Icon component appears.
                if (!string.IsNullOrEmpty(iconItem.Data.IconImageUrl))
                {
                    icon.OpenComponent<Icon>(18);
                    icon.AddAttribute(19, "ImgUrl", iconItem.Data.IconImageUrl);
                    icon.AddAttribute(20, "ImgAltTag", iconItem.Data.IconImageAltText);
                    icon.CloseComponent();
                }
            }));
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(heading =>
            {
                heading.OpenComponent<Layout.FontType>(22);
                heading.AddAttribute(23, "Style", FontStyle.h3);
                heading.AddAttribute(24, "MarginBottom", MarginBottomStyle.zero);
                heading.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, (MarkupString)iconItem.Data.HeadingText)));
                heading.CloseComponent();
            }));
            builder.CloseComponent();

            // Paragraphs are added after the Heading closes, so they become its siblings inside
            // the list item, not its children; each loop pass reuses sequence 27, as repeated
            // content in a loop does.
            foreach (var paragraph in iconItem.Data.RichTextItems)
            {
                builder.OpenComponent<Layout.FontType>(27);
                builder.AddAttribute(28, "Style", FontStyle.paragraph);
                builder.AddAttribute(29, "MarginBottom", MarginBottomStyle.L);
                builder.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, paragraph.ContentAsMarkup)));
                builder.CloseComponent();
            }
        }

        private void BuildRightColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(33);
            // RightColumn is read here without a null check, so the caller must supply it; the
            // same holds for RightLinkButton below.
            builder.AddAttribute(34, "PanelHeadingText", RightColumn.HeadingText);
            builder.AddAttribute(35, "PanelHeadingSize", FontStyle.h2m);
            builder.AddAttribute(36, "PanelBackgroundColor", BackgroundColorContent);
            builder.AddAttribute(37, "SplashImageObj", SplashImage);
            builder.AddAttribute(38, "PanelPillColor", PillColour.red);
            builder.AddAttribute(39, "PanelPillText", PillText);
            // With the default PillText of "", PillVisible is false and the red pill is hidden.
            builder.AddAttribute(40, "PillVisible", !string.IsNullOrEmpty(PillText));
            // Uses the same Href test as the PanelLinkButton fragment, so the class appears
            // exactly when a button is rendered.
            builder.AddAttribute(41, "UserClasses", !string.IsNullOrEmpty(RightLinkButton.Href) ? "linkbutton" : "");
            builder.AddAttribute(42, "PanelIngress", (RenderFragment)(ingress =>
            {
                foreach (var paragraph in RightColumn.RichTextItems)
                {
                    ingress.OpenComponent<Layout.FontType>(43);
                    ingress.AddAttribute(44, "Style", FontStyle.paragraph);
                    ingress.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, paragraph.ContentAsMarkup)));
                    ingress.CloseComponent();
                }
            }));
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(content =>
            {
                // ContentFragment is optional; when it is null the panel's ChildContent renders
                // empty.
                if (RightColumn.ContentFragment != null)
                {
                    content.AddContent(48, RightColumn.ContentFragment);
                }
            }));
            builder.AddAttribute(49, "PanelLinkButton", (RenderFragment)(link =>
            {
                if (!string.IsNullOrEmpty(RightLinkButton.Href))
                {
                    link.OpenComponent<Button>(50);
                    // The whole LinkItem goes to the button as its link, while its Title is passed
                    // separately as the visible label.
                    link.AddAttribute(51, "ButtonHrefLink", RightLinkButton);
                    link.AddAttribute(52, "Type", PanelLinkButtonStyle);
                    link.AddAttribute(53, "ButtonText", RightLinkButton.Title);
                    link.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
