using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Collections.Generic;
using static Components.Prinoria.Component.Utils.SelectableAttribute;

namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// Display a One-column-text block with a title and content
    /// </summary>
    public partial class OneColumnText : ComponentBase
    {

        /// <summary>
        /// Injected by Blazor before the component's lifecycle methods run, so it is non-null from
        /// OnInitialized onward. It is never set by hand.
        /// </summary>
        [Inject] private IJSRuntime _jsRuntime {get;set;}
        /// <summary>
        /// Sample values keyed by the parameter names they match, e.g. "PillerText" pairs with the
        /// PillerText property. Each key must stay spelled exactly like its property, so renaming a
        /// parameter means renaming its key here too. Values include a block size, colours, a
        /// heading style, a pill text, an image, a content item with heading and body, and a link.
        /// </summary>
        private Dictionary<string, object> SelectableData { get; set; } = new Dictionary<string, object>()
        {
            { "BlockSize", Components.Prinoria.Models.BlockSize.Default },
            { "BackgroundColorBlock", Models.BackgroundColor.blue },
            { "BackgroundColorContent", Models.BackgroundColor.white },
            { "HeadingType", Models.FontStyle.h2l },
            { "PillerText", "Pris" },
            { "SplashImage", new Models.ImageObject() { ImageUrl = "someimageurl", ImageAltTag = "hello" }},
            { "ContentItem", new Models.Blocks.ContentItem() { Content = "This is content", HeadingText = "The heading" } },
            { "LinkButton", new LinkItem { Href = "http://something", Title = "Some link" } }
        };

        /// <summary>
        /// User defined CSS classes
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; }

        /// <summary>
        /// If there is a pill or not
        /// </summary>
        [Selectable(IsSelectable = true, DisplayName = "Has Pill", Display = DisplayType.TrueFalse, PropertyName = nameof(PillVisible), ValueForComponentTester = "True")]
        [Parameter]
        public bool PillVisible { get; set; } = false;

        /// <summary>
        /// Button link style
        /// </summary>
        [Parameter]
        public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;

        /// <summary>
        /// Container size
        /// </summary>
        [Selectable(typeof(Models.BlockSize), IsSelectable = true, DisplayName = "Size", Display = DisplayType.RadioGroup, ValueForComponentTester = "")]
        [Parameter]
        public Models.BlockSize BlockSize { get; set; } = Models.BlockSize.Default;

        /// <summary>
        /// Background color on the block
        /// </summary>
        [Selectable(typeof(Utils.PanelBackgroundColorSelectableValues), DisplayName = "Background color content", Display = DisplayType.RadioGroupColor, ValueForComponentTester = "")]
        [Parameter]
        public Models.BackgroundColor BackgroundColorBlock { get; set; } = Models.BackgroundColor.blue;

        /// <summary>
        /// Background color on the content
        /// </summary>
        [Selectable(typeof(Utils.PanelBackgroundColorSelectableValues), DisplayName = "Background color block", Display = DisplayType.RadioGroupColor, ValueForComponentTester = "")]
        [Parameter]
        public Models.BackgroundColor BackgroundColorContent { get; set; } = Models.BackgroundColor.white;

        /// <summary>
        /// Heading size
        /// </summary>
        [Selectable(typeof(Models.FontStyle), DisplayName = "Heading size", ValueForComponentTester = "")]
        [Parameter]
        public Models.FontStyle HeadingType { get; set; } = Models.FontStyle.h2l;

        /// <summary>
        /// Text i pill
        /// </summary>
        [Selectable(IsSelectable = false, DisplayName = "", ValueForComponentTester = "Pris")]
        [Parameter]
        public string PillerText { get; set; } = "";

        /// <summary>
        /// Splashimage
        /// </summary>
        [Parameter]
        public Models.ImageObject SplashImage { get; set; } = new Models.ImageObject();

        /// <summary>
        /// The content of the text
        /// </summary>
        [Parameter]
        public Models.Blocks.ContentItem ContentItem { get; set; } = new Models.Blocks.ContentItem();

        /// <summary>
        /// Quote if the text
        /// </summary>
        [Parameter]
        public Models.Blocks.ContentItem? Citat { get; set; }

        /// <summary>
        /// If link exists it becomes a button
        /// </summary>
        [Parameter]
        public LinkItem LinkButton { get; set; } = new LinkItem();

        /// <summary>
        /// Get value of CSS class attribute on block container
        /// </summary>
        private string ContainerClassString => " container-" + BlockSize.ToString() + " " + BackgroundColorBlock.ToString() + " " + UserClasses + " TextPuffStor block-margin";

        /// <summary>
        /// Got quote content
        /// </summary>
        private bool hasCitat => Citat != null && !string.IsNullOrEmpty(Citat.Content);
        


        /// <summary>
        /// Left empty: all parameter defaults come from the property initialisers, and Blazor
        /// assigns the real parameters before this runs. Put start-up logic here only if it must
        /// happen once per component instance, not on every parameter change.
        /// </summary>
        protected override void OnInitialized() { }

    }



}
