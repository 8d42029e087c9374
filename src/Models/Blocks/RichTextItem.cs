/*
 * One rich-text fragment: an optional HTML tag name and its content.
 */
using Microsoft.AspNetCore.Components;
using System.Diagnostics.CodeAnalysis;

namespace Components.Prinoria.Models.Blocks
{
    public class RichTextItem
    {
        public string? HtmlTag { get; set; }

        public string? Content { get; set; }

        /// <summary>
        /// Casting to MarkupString makes Blazor render Content as raw HTML instead of encoding it.
        /// </summary>
        public MarkupString ContentAsMarkup => (MarkupString)Content;
    }
}
