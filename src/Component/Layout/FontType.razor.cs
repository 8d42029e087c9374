/*
 * Builds the CSS class string, bottom-margin class and body content for a text component from its
 * parameters. generateClassList maps the FontStyle member name to a base "font-type-..." class by
 * prefix, and getClassData appends a colour class or weight suffix found in that same name.
 * GetMarginBottomStyle lets an explicit MarginBottom win over a default tied to Style.
 * RenderContent prefers ChildContent and falls back to FontTypeText.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Layout
{
    public partial class FontType : ComponentBase
    {
        /// <summary>
        /// Weight numbers searched for as substrings of a FontStyle name; a match becomes a "-NNN"
        /// class suffix.
        /// </summary>
        List<int> Weights = new List<int>() { 200, 400, 500, 700 };
        /// <summary>
        /// Colour words searched for as substrings of a FontStyle name, in this order; a match
        /// becomes a separate lower-cased class, so "LightRed" yields "lightred".
        /// </summary>
        List<string> Colors = new List<string>() { "Green", "Black", "White", "LightRed","Blue"};

        [Parameter] public FontStyle Style { get; set; } = FontStyle.paragraph;
        [Parameter] public RenderFragment? ChildContent { get; set; }

        [Parameter] public PillColour PillStyleColor { get; set; } = PillColour.green;

        [Parameter] public string FontTypeText { get; set; }

        private bool HasText => !string.IsNullOrEmpty(FontTypeText);
        /// <summary>
        /// FontTypeText is used only when no ChildContent is given, and it is emitted as raw markup
        /// rather than encoded text; with neither set the result is null.
        /// </summary>
        private RenderFragment RenderContent()
        {
            if (HasText && ChildContent == null)
            {
                return builder => builder.AddMarkupContent(0, FontTypeText);
            }
            return ChildContent;
        } 

        [Parameter] public string LinkHref { get; set; } = "";
       
        [Parameter] public LinkTargetType LinkTarget { get; set; } = LinkTargetType._self;
        [Parameter] public EventCallback OnClick { get; set; }
        [Parameter] public string UserClasses { get; set; }
        [Parameter] public string AriaLabel { get; set; }
        [Parameter] public bool LinkStyle { get; set; }

        
        /// <summary>
        /// Returns one "mb-..." class.
        /// </summary>
        private string GetMarginBottomStyle()
        {
            var marginBottomValue = (uint)MarginBottom;
            // Any non-zero MarginBottom is an explicit choice and overrides the per-style default,
            // so "zero" still forces "mb-0" even on an h1.
            if (marginBottomValue != 0) // Not MarginBottomStyle.none
            {
                return MarginBottomStyleDic[MarginBottom];
            }
            // Styles not listed in the switch get no margin class at all.
            var result = "";
            switch (Style)
            {
                case FontStyle.h1:
                    result = MarginBottomStyleDic[MarginBottomStyle.XL];
                    break;
                case FontStyle.h2l:
                case FontStyle.h2m:
                    result = MarginBottomStyleDic[MarginBottomStyle.L];
                    break;
                case FontStyle.h2s:
                    result = MarginBottomStyleDic[MarginBottomStyle.S];
                    break;
                case FontStyle.h3:
                    result = MarginBottomStyleDic[MarginBottomStyle.M];
                    break;
                case FontStyle.preamble:
                case FontStyle.preambleWhite:
                    result = MarginBottomStyleDic[MarginBottomStyle.XXL];
                    break;
            }
            return result;
        }
        /// <summary>
        /// Left unset, this holds the default enum value 0, which selects the per-style default.
        /// </summary>
        [Parameter] public MarginBottomStyle MarginBottom { get; set; }
      
        /// <summary>
        /// Every MarginBottomStyle value that reaches GetMarginBottomStyle must be a key here,
        /// since the indexer is used rather than TryGetValue.
        /// </summary>
        private Dictionary<MarginBottomStyle, string> MarginBottomStyleDic = new Dictionary<MarginBottomStyle, string>
        {
            { MarginBottomStyle.none, "mb-0" },
            { MarginBottomStyle.zero, "mb-0" },
            { MarginBottomStyle.XXS, "mb-xxs" },
            { MarginBottomStyle.XS, "mb-xs" },
            { MarginBottomStyle.S, "mb-s" },
            { MarginBottomStyle.M, "mb-m" },
            { MarginBottomStyle.L, "mb-l" },
            { MarginBottomStyle.XL, "mb-xl" },
            { MarginBottomStyle.XXL, "mb-xxl" }
        };

        [Parameter] public string PillText { get; set; }

        /// <summary>
        /// Colour takes priority: a name holding both a colour and a weight gets only the colour
        /// class.
        /// </summary>
        private string getClassData(string fontStyle)
        {
            var color = Colors.Where(pw => fontStyle.Contains(pw.ToString())).FirstOrDefault();
            if (!string.IsNullOrEmpty(color))
            {
                return $" {color.ToLower()}";
            }
            // FirstOrDefault yields 0 for an int list with no match, which the check below treats
            // as no weight.
            var weight = Weights.Where(pw => fontStyle.Contains(pw.ToString())).FirstOrDefault();
            if (weight > 0)
            {
                return $"-{weight.ToString()}";
            }
            return "";
        }

        /// <summary>
        /// Prefixes are tested longest first where one contains another, such as
        /// "paragraphSmallLink" before "paragraphSmall" before "paragraph"; reordering would send
        /// the longer names to the shorter branch. For example, "preambleWhite" skips
        /// "preambleItalic", matches "preamble", and getClassData finds "White", giving
        /// "font-type-preamble white".
        /// </summary>
        private string generateClassList(FontStyle fontStyle)
        {
            var fontStyleClassStr = Enum.GetName(typeof(FontStyle), fontStyle);
            
            if (fontStyleClassStr.StartsWith("h1"))
            {
                return $"font-type-h1{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("h2l200Color"))
            {
                return $"font-type-h2-l-200{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("h2l"))
            {
                return $"font-type-h2-l{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("h2m"))
            {
                return $"font-type-h2-m{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("h2s"))
            {
                return $"font-type-h2-s{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("h3"))
            {
                return $"font-type-h3{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("paragraphItalic"))
            {
                return $"font-type-paragraph-italic{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("paragraphLink"))
            {
                return $"font-type-paragraph-link{getClassData(fontStyleClassStr)}";
            }
            // Emits two classes, "font-type-paragraph-small" and "link".
            if (fontStyleClassStr.StartsWith("paragraphSmallLink"))
            {
                return $"font-type-paragraph-small link{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("paragraphSmall"))
            {
                return $"font-type-paragraph-small{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("paragraph500Color"))
            {
                return $"font-type-paragraph-500{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("paragraph"))
            {
                return $"font-type-paragraph{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("preambleItalic"))
            {
                return $"font-type-preamble-italic{getClassData(fontStyleClassStr)}";
            }            
            if (fontStyleClassStr.StartsWith("preamble"))
            {
                return $"font-type-preamble{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("error"))
            {
                return $"font-type-error{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("miniLink"))
            {
                return $"font-type-mini-link{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("miniItalic"))
            {
                return $"font-type-mini-italic{getClassData(fontStyleClassStr)}";
            }
            if (fontStyleClassStr.StartsWith("mini"))
            {
                return $"font-type-mini{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("pill"))
            {
                return $"font-type-pill{getClassData(fontStyleClassStr)}";
            }

            if (fontStyleClassStr.StartsWith("manus"))
            {
                return $"font-type-manus{getClassData(fontStyleClassStr)}";
            }

            // A name matching no prefix gets no font class.
            return "";
        }
    }
}
