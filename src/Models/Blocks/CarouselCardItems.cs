/*
 * Pairs a carousel card's name with its display model. Every model property starts non-null, so a
 * new instance has blue block and content backgrounds, the h2m heading style, the default block
 * size, and empty text, image, content list and link.
 */
using System.Collections.Generic;

namespace Components.Prinoria.Models.Blocks
{
    public class CarouselCardItems
    {
        public string Name { get; set; } = "";

        public CarouselCardModel Model { get; set; } = new CarouselCardModel();

        public class CarouselCardModel
        {
            public string UserClasses { get; set; } = "";
            public BlockSize BlockSize { get; set; } = BlockSize.Default;
            public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.blue;
            public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.blue;
            public FontStyle HeadingType { get; set; } = FontStyle.h2m;

            public string PillerText { get; set; } = "";

            public ImageObject Image { get; set; } = new ImageObject();

            public string HeadingText { get; set; } = "";

            public List<RichTextItem> Content { get; set; } = new List<RichTextItem>();
            public LinkItem LinkButton { get; set; } = new LinkItem();

            /// <summary>
            /// Starts false, so a card counts as inactive until a caller sets it.
            /// </summary>
            public bool IsActive { get; set; } = false;
        }
    }


}
