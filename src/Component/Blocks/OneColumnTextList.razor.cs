/*
 * Code-behind for a Blazor block whose heading, rich-text ingress and icon items come from the
 * parent as parameters; its one piece of logic joins the background color and caller classes into
 * the container's CSS class string.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
namespace Components.Prinoria.Component.Blocks
{
    public partial class OneColumnTextList

    {
        [Inject] private IJSRuntime? _jsRuntime { get; set; }

        #region Parameters

        [Parameter]
        public string UserClasses { get; set; } = "";

        [Parameter]
        public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;

        #region Content Parameters

        [Parameter]
        public string HeadingText { get; set; } = "";

        [Parameter]
        public List<RichTextItem> IngressText { get; set; } = new();

        [Parameter]
        public List<IconItem> IconItems { get; set; } = new();

        #endregion

        #endregion

        #region Properties

        private string ContainerClassString
        { 
            get
            {
                // The enum member's name is used as a class, so the default gives "none"; an empty
                // UserClasses only leaves extra spaces.
                return $" { BackgroundColorBlock.ToString() } { UserClasses } onecolumntextlistContainer block-margin";
            }
        }

        #endregion
    }
}
