/*
 * Renders a three-column text block by handing a ContainerThreeColumns component one render
 * fragment per column. ColumnContent builds each fragment as a Panel holding a Title (pill and
 * heading) followed by one paragraph per rich text item. The hasIkonImages flag is shared by two
 * parts: it adds a CSS class to the container class string and decides whether each column's image
 * is also passed to its Title as the icon.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Radzen;
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component.Blocks
{
    public class ThreeColumnText : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The container size is always extra-large, while the background color is passed both
            // to the container and to every column Panel.
            builder.OpenComponent<ContainerThreeColumns>(0);
            builder.AddAttribute(1, "UserClasses", ContainerClassString);
            builder.AddAttribute(2, "ContainerBackgroundColorStyle", BackgroundColorBlock);
            builder.AddAttribute(3, "ContainerSizeStyle", Prinoria.Models.ContainerSize.extralarge);
            builder.AddAttribute(4, "ColumnLeftContent", ColumnContent(LeftColumn, LeftColumnImage));
            builder.AddAttribute(5, "ColumnMiddleContent", ColumnContent(MiddleColumn, MiddleColumnImage));
            builder.AddAttribute(6, "ColumnRightContent", ColumnContent(RightColumn, RightColumnImage));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a lambda, so the Panel tree is built only when the container renders the
        /// fragment, using the IconItem and image captured for that column.
        /// </summary>
        private RenderFragment ColumnContent(Prinoria.Models.Blocks.IconItem column, Prinoria.Models.ImageObject image) => panel =>
        {
            panel.OpenComponent<Panel>(0);
            panel.AddAttribute(1, "PanelBackgroundColor", BackgroundColorBlock);
            panel.AddAttribute(2, "ImageObj", image);
            panel.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Title>(4);
                content.AddAttribute(5, "MarginBottomStyle", Prinoria.Models.TitleMarginBottomStyle.none);
                // When hasIkonImages is empty, the Title gets a fresh empty ImageObject; otherwise
                // it gets the same image that the Panel receives.
                content.AddAttribute(6, "IconImage", hasIkonImages != "" ? image : new Prinoria.Models.ImageObject());
                content.AddAttribute(7, "TitleText", (RenderFragment)(title =>
                {
                    title.OpenComponent<FontType>(8);
                    title.AddAttribute(9, "Style", Prinoria.Models.FontStyle.h3);
                    title.AddAttribute(10, "PillStyleColor", column.PillColor);
                    title.AddAttribute(11, "MarginBottom", Prinoria.Models.MarginBottomStyle.M);
                    title.AddAttribute(12, "PillText", column.PillText);
                    title.AddAttribute(13, "ChildContent", (RenderFragment)(heading =>
                    {
                        // The heading is cast to MarkupString, so it is rendered as raw HTML
                        // rather than encoded text.
                        heading.AddContent(14, (MarkupString)column.HeadingText);
                    }));
                    title.CloseComponent();
                }));
                content.CloseComponent();

                // Each paragraph reuses sequence numbers 15 to 18, because Blazor's render tree
                // diff expects a fixed number for each source location, even inside a loop; with
                // no rich text items, only the title is rendered.
                foreach (var paragraph in column.RichTextItems)
                {
                    content.OpenComponent<FontType>(15);
                    content.AddAttribute(16, "Style", Prinoria.Models.FontStyle.paragraph);
                    content.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(18, paragraph.ContentAsMarkup);
                    }));
                    content.CloseComponent();
                }
            }));
            panel.CloseComponent();
        };

        [Parameter]
        public string UserClasses { get; set; }
        [Parameter]
        public BlockSize BlockSize { get; set; } = BlockSize.Default;
        [Parameter]
        public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;
        private string ContainerClassString
        {
            get
            {
                // Example: with BlockSize.Default, background white, UserClasses "x" and at least
                // one icon URL set, this gives " container-Default bg-white x
                // ThreeColumn-ContentText  contentimages  block-margin "; a none background leaves
                // an empty slot instead of a bg- class.
                return ($" container-{(BlockSize)} {(this.BackgroundColorBlock != BackgroundColor.none ? "bg-" + this.BackgroundColorBlock : "")} {UserClasses} ThreeColumn-ContentText {hasIkonImages} block-margin ");
            }
        }
        [Parameter]
        public Prinoria.Models.Blocks.IconItem LeftColumn { get; set; } = new Prinoria.Models.Blocks.IconItem();
        [Parameter]
        public Prinoria.Models.Blocks.IconItem MiddleColumn { get; set; } = new Prinoria.Models.Blocks.IconItem();
        [Parameter]
        public Prinoria.Models.Blocks.IconItem RightColumn { get; set; } = new Prinoria.Models.Blocks.IconItem();
        [Parameter]
        public Prinoria.Models.ImageObject LeftColumnImage { get; set; } = new Prinoria.Models.ImageObject();
        [Parameter]
        public Prinoria.Models.ImageObject MiddleColumnImage { get; set; } = new Prinoria.Models.ImageObject();
        [Parameter]
        public Prinoria.Models.ImageObject RightColumnImage { get; set; } = new Prinoria.Models.ImageObject();

        private string hasIkonImages
        {
          get
          {
                // Returns " contentimages " only when the background is white or grey and at least
                // one column's IconImageUrl differs from the empty string; a null URL also counts
                // as different. Otherwise it returns "".
                return (this.BackgroundColorBlock == Prinoria.Models.BackgroundColor.white || this.BackgroundColorBlock == Prinoria.Models.BackgroundColor.grey) && (LeftColumn.IconImageUrl != ""  || MiddleColumn.IconImageUrl != ""  || RightColumn.IconImageUrl != ""  ) ? " contentimages ": "";
          }
        }
    }
}
