/*
 * Renders an expandable comparison table: a title and a row of column headings, then one clickable
 * row per item whose description opens and closes. BuildRenderTree wraps everything in a
 * Container, fills the two heading columns through RenderTitleColumn and RenderHeaderColumn, and
 * calls RenderRow for each item in order. Open rows are tracked by index in OpenRowIndexes, which
 * ToggleCoverData changes on click and RenderRow reads to pick classes. IsUmbraco chooses between
 * two styles: icon-and-label headings with a single symbol template per row, or class-based icons
 * with short labels and one ComparisonTemplate call per heading.
 */
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Components.Prinoria.Component
{
    public class Comparison<THeaderItem, TRowItem>: ComponentBase
    {
        [Parameter]
        public string ProductCategory { get; set; }
        /// <summary>
        /// Matched against each heading after the heading is lowercased, so only a lowercase value
        /// can select a column for the highlight class.
        /// </summary>
        [Parameter]
        public string ChosenValue { get; set; } = "";
        [Parameter]
        public List<THeaderItem> CoverHeaders { get; set; }
        /// <summary>
        /// Only read when IsUmbraco is true; each heading finds its icon by HeadingText, compared
        /// without regard to case.
        /// </summary>
        [Parameter]
        public List<IconItem> Icon {get; set;} = new List<IconItem>();
        [Parameter]
        public THeaderItem Header { get; set; }
        [Parameter]
        public RenderFragment<TRowItem> ComparisonDescriptionTemplate { get; set; }
        [Parameter]
        public Func<THeaderItem, TRowItem, RenderFragment> ComparisonTemplate { get; set; }
        [Parameter]
        public Func<TRowItem, RenderFragment> UmbracoComparisonTemplate { get; set; }
        [Parameter]
        public RenderFragment<TRowItem> ComparisonRowTemplate { get; set; }
        [Parameter]
        public bool IsUmbraco { get; set; } = false;
        /// <summary>
        /// May be null, in which case the table shows only its heading row and no item rows.
        /// </summary>
        [Parameter][AllowNull]
        public List<TRowItem> Items { get; set; }
        /// <summary>
        /// Indexes of expanded rows in the order they were opened; an index appears at most once
        /// because ToggleCoverData removes it when present instead of adding it again.
        /// </summary>
        private List<int> OpenRowIndexes { get; set; } = new List<int>();
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        /// <summary>
        /// Flips one row between open and closed. It is called from the row's click callback, which
        /// is created with this component as receiver, so the table renders again with the new
        /// state.
        /// </summary>
        private void ToggleCoverData(int ind)
        {
            if(OpenRowIndexes.Contains(ind))
            {
                OpenRowIndexes.Remove(ind);
            }
            else
            {
                OpenRowIndexes.Add(ind); 
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            // Only a null CoverHeaders adds no-headers; an empty list still counts as having
            // headings.
            builder.AddAttribute(1, "UserClasses", "comparisontable-container " + (CoverHeaders == null ? "no-headers" : ""));
            builder.AddAttribute(2, "HoverableContainer", false);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<ContainerTwoColumns>(4);
                container.AddAttribute(5, "Column1Content", (RenderFragment)RenderTitleColumn);
                container.AddAttribute(6, "Column2Content", (RenderFragment)RenderHeaderColumn);
                container.CloseComponent();

                // A null Items counts as zero rows, and the index i is passed along so each row's
                // open state and click handler refer to its position in Items.
                for (int i = 0; i < (Items?.Count ?? 0); i++)
                {
                    RenderRow(container, Items[i], i);
                }
            }));
            builder.CloseComponent();
        }

        private void RenderTitleColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FontType>(0);
            builder.AddAttribute(1, "Style", FontStyle.h2s);
            builder.AddAttribute(2, "MarginBottom", MarginBottomStyle.M);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, Header)));
            builder.CloseComponent();
        }

        private void RenderHeaderColumn(RenderTreeBuilder builder)
        {
            if (CoverHeaders == null)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-forsakring-container");
            foreach (THeaderItem header in CoverHeaders)
            {
                // Each heading must be non-null, since its ToString text is used for the
                // ChosenValue match, the icon lookup and the label.
                string headerText = header.ToString();
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "modal-forsakringar " + (headerText.ToLower() == ChosenValue ? " highlight " : ""));
                if (IsUmbraco)
                {
                    // A heading with no matching icon still gets its img element, with a null src.
                    IconItem icon = Icon.FirstOrDefault(x => x.HeadingText.ToLower() == headerText.ToLower());
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "modal-icons");
                    builder.OpenElement(6, "img");
                    builder.AddAttribute(7, "alt");
                    builder.AddAttribute(8, "src", icon?.IconImageUrl);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.OpenComponent<FontType>(9);
                    builder.AddAttribute(10, "Style", FontStyle.mini);
                    // The label is the heading with all spaces removed; for example "Hel XL" shows
                    // as "HelXL".
                    builder.AddAttribute(11, "ChildContent", (RenderFragment)(label => label.AddContent(12, headerText.Replace(" ", string.Empty))));
                    builder.CloseComponent();
                }
                else
                {
                    if (ProductCategory != null)
                    {
                        builder.OpenElement(13, "div");
                        // The class joins the category and the heading, both lowercased, with
                        // spaces removed from the heading: category "Bil" and heading
                        // "Helförsäkring L" give "bilhelförsäkringlfarg-icon-modal".
                        builder.AddAttribute(14, "class", "modal-icons " + ProductCategory.ToLower() + headerText.Replace(" ", string.Empty).ToLower() + "farg-icon-modal");
                        builder.CloseElement();
                    }
                    builder.OpenComponent<FontType>(15);
                    builder.AddAttribute(16, "Style", FontStyle.mini);
                    builder.AddAttribute(17, "ChildContent", (RenderFragment)(label => label.AddContent(18, GetShortHeader(headerText))));
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private void RenderRow(RenderTreeBuilder builder, TRowItem item, int index)
        {
            bool expanded = OpenRowIndexes.Any(x => x == index);
            // IndexOf gives -1 for a closed row, which equals Count - 1 only when no row is open.
            // Example: with rows opened in the order [2, 0], row 2 is expanded but not last and
            // gets no-underline, while row 0 was opened last and keeps underline.
            bool isLastExpanded = OpenRowIndexes.IndexOf(index) == OpenRowIndexes.Count - 1;

            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "class", "comparisontable-info-container " + (expanded && !isLastExpanded ? "no-underline" : "underline"));
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => ToggleCoverData(index)));
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "comparisontable-info " + (expanded ? "inveckla-pil" : "utveckla-pil"));
            // ComparisonRowTemplate and ComparisonDescriptionTemplate are invoked without a null
            // check, so every caller supplies both.
            builder.AddContent(25, ComparisonRowTemplate(item));
            builder.CloseElement();
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "comparisontable-symbol-container");
            // In Umbraco mode one template call draws all symbols for the row. Otherwise
            // ComparisonTemplate is called once per heading, so it must be set whenever
            // CoverHeaders is non-null and IsUmbraco is false.
            if (IsUmbraco)
            {
                if (Items != null && UmbracoComparisonTemplate != null)
                {
                    builder.AddContent(28, UmbracoComparisonTemplate(item));
                }
            }
            else if (CoverHeaders != null)
            {
                foreach (THeaderItem header in CoverHeaders)
                {
                    builder.AddContent(29, ComparisonTemplate(header, item));
                }
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            // The description is rendered for every row and only switches between the visible and
            // hidden classes, so its content stays in the tree while the row is closed.
            builder.AddAttribute(31, "class", "modal-description " + (OpenRowIndexes.Contains(index) ? "visible" : "hidden"));
            builder.AddContent(32, ComparisonDescriptionTemplate(item));
            builder.CloseElement();
        }

        /// <summary>
        /// Maps a full level name to a short column label, ignoring case. Exact names are checked
        /// before the substring rules, because "helförsäkring xl" also contains "hel". Unmatched
        /// names give an empty label. Without a ProductCategory, XL keeps its own label.
        /// </summary>
        private string GetShortHeader(string FullHeader)
        {
            if (FullHeader.ToLower() == "helförsäkring l")
                return "L";
            else if (FullHeader.ToLower() == "helförsäkring xl" && ProductCategory != null && (ProductCategory.ToLower().Contains("mc") || ProductCategory.ToLower().Contains("snöskoter")))
                return "Hel";
            else if (FullHeader.ToLower() == "helförsäkring xl")
                return "XL";
            else if (FullHeader.ToLower() == "helförsäkring xxl")
                return "XXL";
            else if (FullHeader.ToLower().Contains("halv"))
                return "Halv";
            else if (FullHeader.ToLower().Contains("hel"))
                return "Hel";
            else if (FullHeader.ToLower().Contains("trafik"))
                return "Trafik";
            else
                return "";
        }
        
    }
}
