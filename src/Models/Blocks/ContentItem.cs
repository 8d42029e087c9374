/*
 * Content block data: a coloured pill, heading, plain text, rich-text items and an optional link,
 * with most members starting empty.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    public class ContentItem
    {
        public PillColour PillColor { get; set; } = PillColour.none;
        public string HeadingText { get; set; } = "";
        public string Content { get; set; } = "";
        public List<RichTextItem> RichTextItems { get; set; } = new List<RichTextItem>();
        /// <summary>
        /// LinkText and LinkUrl are separate values, and this flag starts false.
        /// </summary>
        public bool HasLink { get; set; } = false;
        public string LinkText { get; set; } = "";
        public string LinkUrl { get; set; } = "";


        public string? PillText { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless a caller supplies a fragment.
        /// </summary>
        public RenderFragment ContentFragment { get; set; }

    }
}
