/*
 * Shows collection page cards in the Carousel component, with a heading above them; each card
 * becomes a link holding an image, a title and a fixed "Alla artiklar" label. The heading and each
 * card title are added as raw markup, so any HTML inside them is rendered rather than shown as
 * text.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Collections.Generic;
using static Components.Prinoria.Component.Layout.FontType;



namespace Components.Prinoria.Component.Blocks.Collection_Page
{
    /// <summary>
    /// the CategoryCarousel razor component code (the HTMl part).
    /// </summary>
    public class CategoryCarousel : ComponentBase
    {
        /// <summary>
        /// the font size we give the carousel heading.
        /// </summary>
        [Parameter]
        public Components.Prinoria.Models.FontStyle HeaderSize { get; set; } = Components.Prinoria.Models.FontStyle.h2m;

        /// <summary>
        /// creates a string that is the heading.
        /// </summary>
        [Parameter]
        public string Header { get; set; }

        /// <summary>
        /// creates the list of all the categories. 
        /// </summary>
        [Parameter]
        public List<CollectionPageCard>? CategoryList { get; set; }


        /// <summary>
        /// a built in injection of js runtime.
        /// </summary>
        [Inject]
        private IJSRuntime _jsRuntime { get; set; }


        /// <summary>
        /// renders the carousel with the heading and a card for each category.
        /// </summary>
        /// <param name="builder">the render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals so Blazor can match frames between renders,
            // so keep each one constant and unique when lines are added or moved. CategoryList is
            // passed to the carousel as it is, even when it is null.
            builder.OpenComponent<Carousel<CollectionPageCard>>(0);
            builder.AddAttribute(1, "CarouselItems", CategoryList);
            builder.AddAttribute(2, "UserClasses", "category-carousel");
            // The heading style comes from HeaderSize, which defaults to h2m, so a caller that
            // sets only Header gets a heading the same size as the card titles.
            builder.AddAttribute(3, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<FontType>(4);
                header.AddAttribute(5, "Style", HeaderSize);
                header.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(7, (MarkupString)Header)));
                header.CloseComponent();
            }));
            // Builds the markup for one card; card.Link and card.Image are read without null
            // checks, so each card needs both set or rendering throws a NullReferenceException.
            builder.AddAttribute(8, "ItemTemplate", (RenderFragment<CollectionPageCard>)(card => item =>
            {
                item.OpenElement(9, "a");
                item.AddAttribute(10, "class", "category-card");
                item.AddAttribute(11, "href", card.Link.Href);
                item.AddAttribute(12, "target", card.Link.Target);
                item.OpenElement(13, "img");
                item.AddAttribute(14, "src", card.Image.ImageUrl);
                item.AddAttribute(15, "alt", card.Image.ImageAltTag);
                item.CloseElement();
                item.AddMarkupContent(16, "\r\n            ");
                // The "bottom" div groups the title and the arrow label beneath the image.
                item.OpenElement(17, "div");
                item.AddAttribute(18, "class", "bottom");
                item.OpenComponent<FontType>(19);
                item.AddAttribute(20, "Style", Components.Prinoria.Models.FontStyle.h2m);
                item.AddAttribute(21, "MarginBottom", Components.Prinoria.Models.MarginBottomStyle.M);
                item.AddAttribute(22, "ChildContent", (RenderFragment)(title => title.AddContent(23, (MarkupString)card.Title)));
                item.CloseComponent();
                item.AddMarkupContent(24, "\r\n                ");
                item.OpenComponent<FontType>(25);
                item.AddAttribute(26, "Style", Components.Prinoria.Models.FontStyle.paragraphWhite);
                item.AddAttribute(27, "UserClasses", "btn btn-link-primary arrow");
                // The label is the same fixed markup for every card; the surrounding anchor, not
                // this label, carries the card's link.
                item.AddAttribute(28, "ChildContent", (RenderFragment)(link => link.AddMarkupContent(29, "<span>Alla artiklar</span>")));
                item.CloseComponent();
                item.CloseElement();
                item.CloseElement();
            }));
            builder.CloseComponent();
        }

    }
}
