using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public partial class SelectableBoxUmbracoForm : ComponentBase
    {
        public enum SelectableType
        {
            none,
            Radio,
            Checkbox
        }
        /// <summary>
        /// Returns a new Guid on every read, so the fallback input id is different on each render.
        /// </summary>
        private Guid GetId
        {
            get => Guid.NewGuid();
        }
        ElementReference checkbox { get; set; }

        [Parameter] public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// A prop that returnes if it's selected or not. 
        /// </summary>
        [Parameter]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }

        /// <summary>
        /// A onClick event
        /// </summary>
        [Parameter]
        public EventCallback OnClick { get; set; }

        /// <summary>
        /// Toggles the selection, unless disabled, and triggers the OnClick event.
        /// </summary>
        /// <returns></returns>
        private async Task SelectableClicked(MouseEventArgs mouseEventArgs)
        {
            // While disabled, clicks neither change the selection nor raise OnClick.
            if (disabled)
                return;

            // The selection is flipped before OnClick runs, so the callback sees the new state.
            IsSelected = !isSelected;
            await OnClick.InvokeAsync();
        }

        /// <summary>
        /// Removes the background of the SelectableBox.
        /// </summary>
        [Parameter]
        public bool NoBackground { get; set; } = false;

        /// <summary>
        /// To support additional UserInput with some sort of title, title
        /// </summary>
        [Parameter]
        public string ToolTipHeader { get; set; } = "En rubrik";

        /// <summary>
        /// To support additional UserInput with some sort of text content.
        /// </summary>
        [Parameter]
        public string ToolTipContent { get; set; } = "Content i till en tooltip";

        /// <summary>
        /// Shows the tooltip container.
        /// </summary>
        [Parameter]
        public bool IsTooltipContainerVisible { get; set; } = false;

        /// <summary>
        /// Readonly
        /// </summary>
        [Parameter]
        public bool disabled { get; set; } = false;
        /// <summary>
        /// Backing store for IsSelected.
        /// </summary>
        private bool isSelected { get; set; } = false;


        [Parameter]
        public string UserClasses { get; set; } = "";


        [Parameter]
        public SelectableType SelectableTypeStyle { get; set; } = SelectableType.none;
        /// <summary>
        /// Gives the CSS class suffix for the marker wrapper. The markup reads it only for Radio
        /// and Checkbox.
        /// </summary>
        Dictionary<SelectableType, string> SelectableTypeDic = new Dictionary<SelectableType, string>() {
        {SelectableType.none, " "},
        {SelectableType.Radio, "radiobutton"},
        {SelectableType.Checkbox, "checkbox"}};

        /// <summary>
        /// Any attribute not matched to a parameter is spread onto the inner checkbox input.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = null!;
    }
}
