/*
 * Renders text as a heading, paragraph or div whose CSS classes come from lookup tables keyed by
 * Type, Style, Size and Weight. Type picks a class prefix such as heading or p, and the other
 * tables append suffixes to that prefix, so every computed class depends on Type first. The
 * resolved Style is cascaded as ParentStyle, letting a nested Typography without its own style
 * inherit it. Clicks go to OnClickCallBack.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

namespace Components.Prinoria.Component
{
    public class Typography : ComponentBase
    {
        /// <summary>
        /// Supplies the prefix used by the style, size and weight tables, and all five heading
        /// types share the prefix heading. A Type missing here makes the ElementTypes lookup throw
        /// KeyNotFoundException during rendering.
        /// </summary>
        Dictionary<ElementType, string> ElementTypeDic = new()
        {
            { ElementType.H1, "heading"},
            { ElementType.H2, "heading"},
            { ElementType.H2S, "heading"},
            { ElementType.H2M, "heading"},
            { ElementType.H2L, "heading"},
            { ElementType.Paragraph, "p"},
            { ElementType.Preamble, "preamble"},
            { ElementType.Content, "content"}
        };

        string ElementTypes => ElementTypeDic[Type];

        [Parameter]
        public ElementType Type { get; set; } = ElementType.H1;

        VisualStyle _style = VisualStyle.Default;
        [Parameter]
        public VisualStyle Style
        {
            get
            {
                try
                {
                    // An explicit style wins, then the cascaded parent style, then Primary. For
                    // example, _style Default with ParentStyle Secondary gives Secondary, both
                    // Default gives Primary, and _style Contrast gives Contrast whatever the
                    // parent is.
                    return _style == VisualStyle.Default ? ParentStyle == VisualStyle.Default ? VisualStyle.Primary : ParentStyle : _style;
                }
                catch (Exception e)
                {

                }
                return _style;
            }
            set
            {
                // Assigning Default is ignored, so once a non-default style is set the component
                // keeps it and the parent fallback no longer applies.
                if (value != VisualStyle.Default)
                    _style = value;
            }
        }

        Dictionary<VisualStyle, Func<Typography, string>> VisualStyleDic = new()
        {
            { VisualStyle.Default, i => i.ElementTypes + "--default" },
            { VisualStyle.Primary, i => i.ElementTypes + "--primary" },
            { VisualStyle.Secondary, i => i.ElementTypes + "--secondary" },
            { VisualStyle.Standard, i => i.ElementTypes + "--standard" },
            { VisualStyle.Contrast, i => i.ElementTypes + "--contrast" }
        };

        string VisualStyles => VisualStyleDic[Style](this);
        /// <summary>
        /// Extra css classes
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; }

        /// <summary>
        /// FontSize.Normal adds no suffix, yielding the bare prefix, such as heading, as its class.
        /// </summary>
        Dictionary<FontSize, Func<Typography, string>> FontSizeDic = new()
        {
            { FontSize.XXSmall, i => i.ElementTypes + "--xxsmall" },
            { FontSize.XSmall, i => i.ElementTypes + "--xsmall" },
            { FontSize.Small, i => i.ElementTypes + "--small" },
            { FontSize.Medium, i => i.ElementTypes + "--medium" },
            { FontSize.Large, i => i.ElementTypes + "--large" },
            { FontSize.XLarge, i => i.ElementTypes + "--xlarge" },
            { FontSize.Normal, i => i.ElementTypes ?? "" }
        };

        [Parameter]
        public FontSize Size { get; set; } = FontSize.Small;

        string FontSizes => FontSizeDic[Size](this);

        Dictionary<FontWeight, Func<Typography, string>> FontWeightDic = new()
        {
            { FontWeight.normal, i => i.ElementTypes + "--normal" },
            { FontWeight.bold, i => i.ElementTypes + "--bold" },
            { FontWeight.bolder, i => i.ElementTypes + "--bolder" },
            { FontWeight.boldest, i => i.ElementTypes + "--boldest" },
        };

        [Parameter]
        public FontWeight Weight { get; set; } = FontWeight.normal;

        string FontWeights => FontWeightDic[Weight](this);

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> OnClickCallBack { get; set; }

        [CascadingParameter(Name="ParentStyle")]
        public VisualStyle ParentStyle { get; set; }

        /// <summary>
        /// For example, Type Paragraph, Style Primary, Size Small, Weight bold and null UserClasses
        /// give p--primary p--small p--bold followed by a trailing space.
        /// </summary>
        public string CssClasses => $"{VisualStyles} {FontSizes} {FontWeights} {UserClasses}";

        /// <summary>
        /// Renders one clickable text element with the given tag and css class
        /// </summary>
        void AddElement(RenderTreeBuilder builder, int sequence, string tag, string cssClass)
        {
            // Uses four consecutive sequence numbers, sequence to sequence + 3, for the element,
            // class, click handler and content.
            builder.OpenElement(sequence, tag);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallBack));
            builder.AddContent(sequence + 3, ChildContent);
            builder.CloseElement();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Cascading the resolved Style, not the raw parameter, means a child sees the fallback
            // result rather than Default.
            __builder.OpenComponent<CascadingValue<VisualStyle>>(0);
            __builder.AddAttribute(1, "Value", Style);
            __builder.AddAttribute(2, "Name", "ParentStyle");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
            {
                // Each case reserves its own block of four sequence numbers, starting at 4 and
                // spaced four apart, so blocks never overlap; H2M at 16, for instance, uses 16 to
                // 19.
                switch (Type)
                {
                    case ElementType.H1:
                        AddElement(__builder2, 4, "h1", "h1 " + CssClasses);
                        break;
                    case ElementType.H2:
                        AddElement(__builder2, 8, "h2", "h2 " + CssClasses);
                        break;
                    case ElementType.H2L:
                        AddElement(__builder2, 12, "h2", "h2-l " + CssClasses);
                        break;
                    case ElementType.H2M:
                        AddElement(__builder2, 16, "h2", "h2-m " + CssClasses);
                        break;
                    case ElementType.H2S:
                        AddElement(__builder2, 20, "h2", "h2-s " + CssClasses);
                        break;
                    case ElementType.Paragraph:
                        AddElement(__builder2, 24, "p", "paragraph " + CssClasses);
                        break;
                    case ElementType.Preamble:
                        AddElement(__builder2, 28, "div", "preamble " + CssClasses);
                        break;
                    case ElementType.Content:
                        // Content puts no fixed type class before the computed classes, unlike
                        // every other case.
                        AddElement(__builder2, 32, "div", CssClasses);
                        break;
                }
            }));
            __builder.CloseComponent();
        }
    }
}
