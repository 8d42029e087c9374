/*
 * A generic Blazor radio-button group binds its selected value through Value and ValueChanged and
 * can tie into a cascaded EditContext for validation. OnInitialized builds the field identifier
 * from ValueExpression and, if no context cascades in, creates one over Value. OnParametersSet
 * then gives the group a fallback name and sets HasError from the field's first validation
 * message. Selections pass through HandleValue, and the layout classes come from the list-type
 * switch and the margin map.
 */
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Linq.Expressions;

namespace Components.Prinoria.Component
{
    public partial class RadioButtonGroup<T> : Microsoft.AspNetCore.Components.ComponentBase
    {
        [CascadingParameter] public EditContext CascadedEditContext { get; set; }
        [Parameter] public bool IsUmbracoForm { get; set; } = false;
        private FieldIdentifier _fieldIdentifier;
        [Parameter] public Expression<Func<T>> ValueExpression { get; set; }
        [Parameter] public RenderFragment Title { get; set; }
        [Parameter] public string LabelText { get; set; }
        [Parameter] public string UserClasses { get; set; }
        [Parameter] public bool helpTipVisible { get; set; } = true;
        private RenderFragment _helpTip = null;
        [Parameter]
        public RenderFragment helpTip
        {
            // While helpTipVisible is false the getter returns null, but the stored fragment is
            // kept, so making the tip visible again brings it back.
            get => helpTipVisible ? _helpTip : null;
            set => _helpTip = value;
        }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public T Value { get; set; }
        [Parameter] public IEnumerable<Option<T>> Options { get; set; }
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public bool ReadOnly { get; set; } = false;
        [Parameter] public RadioButtonGroupColumns ColumnOption { get; set; } = RadioButtonGroupColumns.OneColumn;
        private bool HasError { get; set; } = false;
        [Parameter] public RadioGroupListType RadioGroupType { get; set; } = RadioGroupListType.List;
        [Parameter] public ContainerMarginBottomStyles ContainerMarginBottomStyle { get; set; } = ContainerMarginBottomStyles.mb35;
        /// <summary>
        /// The none option maps to an empty string, so no margin class is added.
        /// </summary>
        private Dictionary<ContainerMarginBottomStyles, string> ContainerMarginBottomStyleDic = new Dictionary<ContainerMarginBottomStyles, string>()
        {
            { ContainerMarginBottomStyles.mb0, "mb-0" },
            { ContainerMarginBottomStyles.mb10, "mb-10" },
            { ContainerMarginBottomStyles.mb15, "mb-15" },
            { ContainerMarginBottomStyles.mb25, "mb-25" },
            { ContainerMarginBottomStyles.mb30, "mb-30" },
            { ContainerMarginBottomStyles.mb35, "mb-35" },
            { ContainerMarginBottomStyles.none, "" }
        };
        /// <summary>
        /// The setter starts ValueChanged without awaiting it and never assigns Value. The shown
        /// value therefore only changes when the parent passes the new Value back. A failed field
        /// notification, such as one on a null context, is swallowed.
        /// </summary>
        public T PassthroughValue
        {
            get => Value;
            set
            {
                ValueChanged.InvokeAsync(value);
                try
                {
                    CascadedEditContext.NotifyFieldChanged(in _fieldIdentifier);
                }
                catch (Exception)
                {
                }
                StateHasChanged();
            }
        }

        /// <summary>
        /// A non-null current Value sends the selection through the PassthroughValue setter, which
        /// notifies the edit context. A null Value instead stores the selection locally first, then
        /// awaits ValueChanged, so the group shows it even when nothing is bound; this path sends
        /// no field notification.
        /// </summary>
        private async Task HandleValue(T value)
        {
            if (PassthroughValue != null)
            {
                PassthroughValue = value;
            }
            else
            {
                ChangedValue(value);
                await ValueChanged.InvokeAsync(value);
                StateHasChanged();
            }
        }

        /// <summary>
        /// Any unmatched list type falls back to "radio-list", the same class as List.
        /// </summary>
        private string getListTypeclass =>
           this.RadioGroupType switch
           {
               RadioGroupListType.List => "radio-list",
               RadioGroupListType.FlexList => "radio-flex",
               RadioGroupListType.FlexListRow => "flex-row",
               RadioGroupListType.FlexListColumn => "flex-column",
               RadioGroupListType.FlexListColumnDesktopRowMobile => "flex-column-desktop-row-mobile",
               RadioGroupListType.FlexListRowDesktopColumnMobile => "flex-row-desktop-column-mobile",
               _ => "radio-list",
           };
        
        [Parameter] public EventCallback<T> ValueChanged { get; set; }

        private void ChangedValue(T newValue)
        {
            this.Value = newValue;
        }
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // A GUID gives each unnamed group its own radio name, because browsers treat radios
            // that share a name as one group.
            if (string.IsNullOrEmpty(Name))
                Name = Guid.NewGuid().ToString();

            try
            {
                // Only the first message is checked. If the lookup throws, HasError keeps its
                // previous value.
                var error = CascadedEditContext?.GetValidationMessages(_fieldIdentifier).FirstOrDefault();
                if (!string.IsNullOrEmpty(error))
                {
                    HasError = true;
                }
                else
                {
                    HasError = false;
                }
            }
            catch { }

        }
        protected override void OnInitialized()
        {
            // If ValueExpression is null, _fieldIdentifier stays at its default, and that default
            // is used for both notifications and validation lookups.
            if (ValueExpression != null)
                _fieldIdentifier = FieldIdentifier.Create(ValueExpression);
            try
            {
                // EditContext rejects a null model, so a null Value throws here. That exception is
                // swallowed and the context stays null.
                if (CascadedEditContext == null)
                    CascadedEditContext = new EditContext(Value);
            }
            catch (Exception)
            {
                
            }
            
        }
    }
}
