/*
 * Renders a white Panel holding one or two comparison tables of MomentObject rows with string
 * column headings. The panel's heading and ingress come from BlockTitle, BlockTitleStyle and
 * Ingress, and its body is drawn by RenderComparisons. The first table runs in IsUmbraco mode,
 * with headings, icons and a check or cross symbol per coverage entry. A second table without
 * headings lists the special covers when there are any. RenderRowHeader and RenderParagraphs build
 * the row labels and the rich-text paragraphs that both tables share.
 */
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;

namespace Components.Prinoria.Component
{
    public class ComparisonTable : ComponentBase
    {
        [Inject] private IJSRuntime _jsRuntime { get; set; }
        /// <summary>
        /// Passed through to Comparison, which compares it to lowercased headings, so it must be
        /// lowercase to highlight a column.
        /// </summary>
        [Parameter]
        public string ChosenValue { get; set; } = "";
        [Parameter]
        public string ColumnCount { get; set; } = "3";
        [Parameter]
        public string BlockTitle { get; set; } = "";
        [Parameter]
        public FontStyle BlockTitleStyle { get; set; } = FontStyle.h2l;
        [Parameter]
        public List<RichTextItem> Ingress { get; set; } = new List<RichTextItem>();
        [Parameter]
        public string ClauseTitle { get; set; } = "";
        [Parameter]
        public List<string> CoverHeaders { get; set; } = new List<string>();
        [Parameter]
        public List<IconItem> Icons { get; set; } = new List<IconItem>();
        [Parameter]
        public List<MomentObject> Items { get; set; } = new List<MomentObject>();
        [Parameter]
        public string SpecialHeader { get; set; } = "";
        [Parameter]
        public List<MomentObject> SpecialCovers { get; set; } = new List<MomentObject>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelHeadingText", BlockTitle);
            builder.AddAttribute(2, "PanelHeadingSize", BlockTitleStyle);
            builder.AddAttribute(3, "UserClasses", "comparison-panel block-margin");
            builder.AddAttribute(4, "PanelBackgroundColor", BackgroundColor.white);
            builder.AddAttribute(5, "PanelIngress", RenderParagraphs(Ingress));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderComparisons);
            builder.CloseComponent();
        }

        private void RenderComparisons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Comparison<string, MomentObject>>(0);
            builder.AddAttribute(1, "IsUmbraco", true);
            builder.AddAttribute(2, "CoverHeaders", CoverHeaders);
            builder.AddAttribute(3, "Header", ClauseTitle);
            builder.AddAttribute(4, "Icon", Icons);
            builder.AddAttribute(5, "Items", Items);
            builder.AddAttribute(6, "ChosenValue", ChosenValue);
            // Each entry in item.Covered becomes one symbol div, in list order: bock-symbol when
            // Checked and kryss-symbol otherwise.
            builder.AddAttribute(7, "UmbracoComparisonTemplate", (object)new Func<MomentObject, RenderFragment>(item => symbols =>
            {
                foreach (IsCovered c in item.Covered)
                {
                    symbols.AddMarkupContent(0, "<div class=\"comparisontable-symbol " + (c.Checked ? "bock-symbol" : "kryss-symbol") + "\"></div>");
                }
            }));
            // Capitalises only the first character, so "självrisk" becomes "Självrisk". Header
            // needs at least one character, since index 0 is read.
            builder.AddAttribute(8, "ComparisonRowTemplate", (RenderFragment<MomentObject>)(coverrow =>
                RenderRowHeader(coverrow.Header[0].ToString().ToUpper() + coverrow.Header.Substring(1))));
            builder.AddAttribute(9, "ComparisonDescriptionTemplate", (RenderFragment<MomentObject>)(coverrow => RenderParagraphs(coverrow.Content)));
            builder.CloseComponent();

            // The second table appears if either a special heading or at least one special cover
            // is set; with only a heading it shows the title and no rows.
            if (SpecialHeader != "" || SpecialCovers.Count >= 1)
            {
                builder.OpenComponent<Comparison<string, MomentObject>>(10);
                // The typed null makes Comparison add no-headers and leave the heading and symbol
                // columns empty. IsUmbraco stays false and no ComparisonTemplate is passed, which
                // works because that template is only called when headings exist.
                builder.AddAttribute(11, "CoverHeaders", (List<string>)null);
                builder.AddAttribute(12, "Header", SpecialHeader);
                builder.AddAttribute(13, "Items", SpecialCovers);
                // Special rows keep their header text as given, without capitalisation.
                builder.AddAttribute(14, "ComparisonRowTemplate", (RenderFragment<MomentObject>)(coverrow => RenderRowHeader(coverrow.Header)));
                builder.AddAttribute(15, "ComparisonDescriptionTemplate", (RenderFragment<MomentObject>)(coverrow => RenderParagraphs(coverrow.Content)));
                builder.CloseComponent();
            }
        }

        private static RenderFragment RenderRowHeader(string text) => builder =>
        {
            builder.OpenComponent<FontType>(0);
            builder.AddAttribute(1, "Style", FontStyle.paragraph500);
            builder.AddAttribute(2, "UserClasses", "accordion-pil");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(4, text)));
            builder.CloseComponent();
        };

        /// <summary>
        /// The list is read when the fragment renders, not when it is created, so later changes to
        /// the same list show on the next render. Each item becomes its own FontType paragraph
        /// holding its ContentAsMarkup.
        /// </summary>
        private static RenderFragment RenderParagraphs(List<RichTextItem> paragraphs) => builder =>
        {
            foreach (RichTextItem paragraph in paragraphs)
            {
                builder.OpenComponent<FontType>(0);
                builder.AddAttribute(1, "Style", FontStyle.paragraph);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(3, paragraph.ContentAsMarkup)));
                builder.CloseComponent();
            }
        };
    }
}
