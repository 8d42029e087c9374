using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// Carouselcard to be used in <see cref="CarouselBlock"/>
    /// </summary>
    public partial class CarouselCard : ComponentBase
    {
        /// <summary>
        /// Injected by Blazor before lifecycle methods run; it is never assigned by hand.
        /// </summary>
        [Inject] private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// User defined CSS classes
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; } = "";

        /// <summary>
        /// Size of the card. Default, semi and full
        /// </summary>
        [Parameter]
        public Models.BlockSize BlockSize { get; set; } = Models.BlockSize.Default;

        /// <summary>
        /// The overstaying color on the card
        /// </summary>
        [Parameter]
        public Models.BackgroundColor BackgroundColorBlock { get; set; } = Models.BackgroundColor.blue;

        /// <summary>
        /// The background color of the card itself
        /// </summary>
        [Parameter]
        public Models.BackgroundColor BackgroundColorContent { get; set; } = Models.BackgroundColor.white;

        /// <summary>
        /// The size of the heading.
        /// </summary>
        [Parameter]
        public Models.FontStyle HeadingType { get; set; } = Models.FontStyle.h2m;

        /// <summary>
        /// The text in the pill if the HasPill true
        /// </summary>
        [Parameter]
        public string PillerText { get; set; } = "";

        /// <summary>
        /// The img 
        /// </summary>
        [Parameter]
        public Models.ImageObject Image { get; set; } = new Models.ImageObject();

        /// <summary>
        /// The heading of the card
        /// </summary>
        [Parameter]
        public string HeadingText { get; set; } = "";

        /// <summary>
        /// Content that is an additon to the heading
        /// </summary>
        [Parameter]
        public List<RichTextItem> Content { get; set; } = new List<RichTextItem>();

        /// <summary>
        /// For the link to other pages
        /// </summary>
        [Parameter]
        public LinkItem LinkButton { get; set; } = new LinkItem();

        /// <summary>
        /// If the card will be blurred or not
        /// </summary>
        [Parameter]
        public bool IsActive { get; set; } = false;

        /// <summary>
        /// Get value of CSS class attribute on block container
        /// </summary>
        private string ContainerClassString => "carousel-card container-" + BlockSize.ToString() + " " + BackgroundColorBlock.ToString() + " " + UserClasses;

        /// <summary>
        /// Converter for head tag
        /// </summary>
        private object ConvertHeadingType()
        {
            // Looks up the FontStyle member whose name equals HeadingType's name and returns it
            // boxed. The markup casts the result back with (FontStyle).
            Type type = typeof(Models.FontStyle);
            Array valuesType = Enum.GetValues(type);
            object convertedEnum = null;
            // Stops at the first match, in the order Enum.GetValues returns the members. If
            // several members share a value, they all print as the same name, so any of them
            // matches.
            for (int i = 0; i < valuesType.Length; i++)
            {
                var value = valuesType.GetValue(i);
                // Names are compared as strings. A defined HeadingType such as h2m always finds
                // itself. A numeric value with no named member prints as digits, such as "42", and
                // matches nothing.
                if (value.ToString() == HeadingType.ToString())
                {
                    convertedEnum = value;
                    break;
                }
            }
            // This is null when no member matched. Casting null to FontStyle in the markup throws,
            // so only named FontStyle values should reach this method.
            return convertedEnum;
        }
    }
}
