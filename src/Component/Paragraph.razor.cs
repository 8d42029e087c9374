/*
 * Renders paragraph text in one of two ways depending on Type. The pNormal, p400 and psmall types
 * produce a plain p element whose classes come from the type and UserClasses. Every other type is
 * passed to a Typography component along with size, style, weight and classes, with the element
 * type looked up in Mapping.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Paragraphs type components
    /// </summary>
    public class Paragraph : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; } 

        /// <summary>
        /// Only P has an entry, and the Typography branch reads this table with the indexer for
        /// every type outside the three plain-p types.
        /// </summary>
        private Dictionary<ParagraphType, ElementType> Mapping = new Dictionary<ParagraphType, ElementType>
        {
            { ParagraphType.P, ElementType.Paragraph }
        };

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// The default P is not one of the plain-p types, so by default the paragraph renders
        /// through Typography.
        /// </summary>
        [Parameter]
        public ParagraphType Type { get; set; } = ParagraphType.P;

        [Parameter]
        public FontSize Size { get; set; } = FontSize.Normal;

        [Parameter]
        public VisualStyle Style { get; set; } = VisualStyle.Standard;

        [Parameter]
        public FontWeight Weight { get; set; } = FontWeight.normal;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // These three types bypass Typography and build the p element here.
            if (Type == ParagraphType.pNormal || Type == ParagraphType.p400 || Type == ParagraphType.psmall)
            {
                builder.OpenElement(0, "p");
                // Example: p400 with UserClasses "x" gives "paragraph p-400   x"; the empty psmall
                // segment and the double space leave extra blanks, and a null UserClasses simply
                // adds nothing.
                builder.AddAttribute(1, "class", "paragraph " + (Type == ParagraphType.p400 ? "p-400" : "") + " " + (Type == ParagraphType.psmall ? "p-small" : "") + "  " + UserClasses);
                builder.AddContent(2, ChildContent);
                builder.CloseElement();
            }
            else
            {
                // Size, Style and Weight are passed only on this branch; the plain-p branch
                // ignores them.
                builder.OpenComponent<Typography>(3);
                builder.AddAttribute(4, "Type", Mapping[Type]);
                builder.AddAttribute(5, "Size", Size);
                builder.AddAttribute(6, "Style", Style);
                builder.AddAttribute(7, "Weight", Weight);
                builder.AddAttribute(8, "UserClasses", UserClasses);
                builder.AddAttribute(9, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(10, ChildContent)));
                builder.CloseComponent();
            }
        }
    }
}
