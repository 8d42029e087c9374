using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// The block for Carousel with several cards that can be tabbed through.
    /// </summary>
    public partial class CarouselBlock : ComponentBase
    {
        /// <summary>
        /// The cards
        /// </summary>
        [Parameter]
        public List<Models.Blocks.CarouselCardItems> CardItems { get; set; } = new List<Models.Blocks.CarouselCardItems>();
        /// <summary>
        /// The title of the block
        /// </summary>
        [Parameter]
        public string Title { get; set; } = "";
        /// <summary>
        /// For the link to other pages
        /// </summary>
        [Parameter]
        public LinkItem MoreButton { get; set; } = new LinkItem();
        /// <summary>
        /// The background color of the block. 
        /// </summary>
        [Parameter]
        public Models.BackgroundColor CarouselBackground { get; set; } = Models.BackgroundColor.grey;
        /// <summary>
        /// Nullable because injection is the only thing that sets it. It is filled in before
        /// lifecycle methods run.
        /// </summary>
        [Inject]
        private NavigationManager? Navigation { get; set; }

        /// <summary>
        /// Background converter
        /// </summary>
        protected override void OnParametersSet()
        {
            // Runs on every parameter update, so the incoming colour is normalised each time the
            // parent renders. The enum name is passed as text; for example, grey stays grey, while
            // blue or any other colour becomes white.
            BackgroundColorHelper(this.CarouselBackground.ToString());
            // Called after the normalisation, so the base sees the adjusted CarouselBackground.
            base.OnParametersSet();
        }
        /// <summary>
        /// Only "white" and "grey" are recognised, and matching is exact and case-sensitive. Every
        /// other name, including names added to the enum later, falls back to white.
        /// </summary>
        private void BackgroundColorHelper(string bGColor)
        {
            //Jag fick inte Enum.TryConvert att fungera, därav detta enkla sätt.
            if (bGColor == "white") this.CarouselBackground = Models.BackgroundColor.white;
            else if (bGColor == "grey") this.CarouselBackground = Models.BackgroundColor.grey;
            else this.CarouselBackground = Models.BackgroundColor.white; //default om inget matchar

        }

        /// <summary>
        /// Blocks
        /// </summary>
        public class AllBlocks
        {
            /// <summary>
            /// Blocks
            /// </summary>
            public List<Models.Blocks.CarouselCardItems> blocks { get; set; } = new List<Models.Blocks.CarouselCardItems>();
        }
    }

}
