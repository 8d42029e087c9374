/*
 * Data for one article card: pill text, title, rich-text ingress, image, date and URL, none given
 * a default value.
 */
using System;
using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    public class ArticleCard
    {
        public string PillText { get; set; }
        public string Title { get; set; }
        public List<RichTextItem> Ingress { get; set; }
        public ImageObject Image { get; set; }
        public DateTime Date { get; set; }
        public string Url { get; set; }
    }
}
