/*
 * Renders a titled group of radio choices inside a Container. Each option is a hidden native radio
 * input paired with a clickable SelectableBox. Reflection reads extra input attributes from an
 * AdditionalAttributes property on each option value, and reads the input's value text only from
 * UmbracoFormsOption values. A box click runs HandleValue, which reports the choice through
 * ValueChanged. On the path through PassthroughValue, Value is not changed here, so the marked
 * option moves only when the parent supplies a new Value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.Utils;
using System.Reflection;
using System.Linq;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class RadioButtonGroupUmbracoForm<T> : ComponentBase
    {

        private string? _helpTip= null;
       
        [Parameter] public string? Id { get; set; }
        [Parameter] public string? TitleText { get; set; }
        [Parameter] public string? UserClasses { get; set; }
        [Parameter] public bool helpTipVisible { get; set; } = true;
        /// <summary>
        /// Reads as null whenever helpTipVisible is false, but the stored text is kept, so turning
        /// visibility back on restores it.
        /// </summary>
        [Parameter]
        public string? helpTip { 
            get => helpTipVisible ? _helpTip : null;
            set
            {
                _helpTip = value; 
            }
        }
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public T? Value { get; set; }
        [Parameter] public IEnumerable<Option<T>>? Options { get; set; }
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public bool ReadOnly { get; set; } = false;
        [Parameter] public RadioButtonGroupColumns ColumnOption { get; set; } = RadioButtonGroupColumns.OneColumn;

        bool HasError { get; set; } = false;
        [Parameter] public RadioGroupListType RadioGroupType { get; set; } = RadioGroupListType.List;
        [Parameter] public ContainerMarginBottomStyles ContainerMarginBottomStyle { get; set; } = ContainerMarginBottomStyles.mb35;
        /// <summary>
        /// Maps each margin option to its CSS class. BuildRenderTree indexes this dictionary
        /// directly, and none yields an empty class.
        /// </summary>
        private Dictionary<ContainerMarginBottomStyles, string> ContainerMarginBottomStyleDic = new Dictionary<ContainerMarginBottomStyles, string>
        {        
            { ContainerMarginBottomStyles.mb0,   "mb-0" },
            { ContainerMarginBottomStyles.mb10,  "mb-10"},
            { ContainerMarginBottomStyles.mb15,  "mb-15"},
            { ContainerMarginBottomStyles.mb25,  "mb-25"},
            { ContainerMarginBottomStyles.mb30,  "mb-30"},
            { ContainerMarginBottomStyles.mb35,  "mb-35"},
            { ContainerMarginBottomStyles.none,  "" }
        };
        /// <summary>
        /// Reading returns Value. Assigning leaves Value as it is, starts ValueChanged without
        /// awaiting it, and then asks for a re-render.
        /// </summary>
        public T PassthroughValue
        {
            get => Value;
            set
            {
                _ = ValueChanged.InvokeAsync(value);

                StateHasChanged();
            }
        }
        /// <summary>
        /// Looks up a property named AdditionalAttributes on the option value's runtime type. When
        /// it exists, the cast requires it to hold a List of string-object pairs. The pairs are
        /// copied into a dictionary, so a repeated key makes ToDictionary throw. Without the
        /// property, null is returned.
        /// </summary>
        private Dictionary<string, object>? GetAdditionalAttributes(Option<T> Option)
        {
            PropertyInfo? attributeProperty = Option.Value.GetType().GetProperty("AdditionalAttributes");

            if(attributeProperty != null)
            {
                var attributeList = (List<KeyValuePair<string, object>>)attributeProperty.GetValue(Option.Value);
                return attributeList.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            return null;
        }

        /// <summary>
        /// Matches only the exact runtime type UmbracoFormsOption, so subclasses and every other T
        /// give null. For a match, the value's Value property is read by reflection and turned into
        /// a string for the hidden input.
        /// </summary>
        private string? GetPreValue(Option<T> Option)
        {
            //This only works if the value passed is T UmbracoFormsOption
            if (Option.Value.GetType() == typeof(UmbracoFormsOption))
            {
                PropertyInfo? attributeProperty = Option.Value.GetType().GetProperty("Value");
                if (attributeProperty != null)
                {
                    return attributeProperty.GetValue(Option.Value).ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// Picks the reporting path by the current Value. When a Value is set, assigning
        /// PassthroughValue fires ValueChanged unawaited and leaves Value unchanged. When Value is
        /// null, Value is set locally first, the callback is awaited, and the component re-renders.
        /// So on a first click with no Value, the clicked option is marked at once.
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
        /// Turns the layout choice into a CSS class name. Any value outside the listed cases falls
        /// back to radio-list, the same class as List.
        /// </summary>
        private string getListTypeclass
        {            
            get
            {
                return RadioGroupType switch
                {
                    RadioGroupListType.List => "radio-list",
                    RadioGroupListType.FlexList => "radio-flex",
                    RadioGroupListType.FlexListRow => "flex-row",
                    RadioGroupListType.FlexListColumn => "flex-column",
                    RadioGroupListType.FlexListColumnDesktopRowMobile => "flex-column-desktop-row-mobile",
                    RadioGroupListType.FlexListRowDesktopColumnMobile => "flex-row-desktop-column-mobile",
                    _ => "radio-list"
                };
            }
        }

        [Parameter] public EventCallback<T> ValueChanged { get; set; }
        void ChangedValue(T newValue)
        {
            Value = newValue;
        }

        /// <summary>
        /// When the parent supplies no Name, a new GUID is assigned. Later parameter passes that
        /// omit Name leave the property untouched, so that generated name stays the same across
        /// renders.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            if (string.IsNullOrEmpty(Name)) Name = Guid.NewGuid().ToString();
        }

        protected override void OnInitialized()
        {}

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            // Joins the margin class, the fixed radiogroup class, UserClasses and the tooltip
            // class. With the defaults and no UserClasses this gives mb-35 radiogroup, then an
            // extra space, then input-container-with-tooltip.
            builder.AddAttribute(1, "UserClasses", $"{ContainerMarginBottomStyleDic[ContainerMarginBottomStyle]} radiogroup {UserClasses} {(helpTipVisible ? "input-container-with-tooltip" : "")}");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                if (helpTipVisible)
                {
                    content.OpenComponent<UmbracoToolTip>(3);
                    content.AddAttribute(4, "Id", Id);
                    content.AddAttribute(5, "ToolTipText", helpTip);
                    content.AddAttribute(6, "UmbracoQuestionType", "radio");
                    content.CloseComponent();
                }

                content.OpenElement(7, "label");
                content.OpenComponent<FontType>(8);
                content.AddAttribute(9, "FontTypeText", TitleText);
                content.AddAttribute(10, "Style", FontStyle.paragraph500);
                content.CloseComponent();
                content.CloseElement();

                if (Options != null)
                {
                    foreach (var option in Options)
                    {
                        var additionalAttributes = GetAdditionalAttributes(option);
                        // Selection uses Equals on the option value. Unless T overrides Equals,
                        // the same instance must come back as Value for the option to show as
                        // selected.
                        bool isSelected = option.Value.Equals(Value);

                        content.OpenElement(11, "input");
                        content.AddAttribute(12, "value", GetPreValue(option));
                        content.AddAttribute(13, "type", "radio");
                        content.AddMultipleAttributes(14, additionalAttributes);
                        // A boolean value lets Blazor omit the checked attribute entirely for
                        // options that are not selected.
                        content.AddAttribute(15, "checked", isSelected);
                        // The native input stays hidden and only carries the value and checked
                        // state; the SelectableBox below is what the user sees and clicks.
                        content.AddAttribute(16, "style", "visibility:hidden;");
                        content.CloseElement();
                        content.AddMarkupContent(17, "\r\n            ");

                        content.OpenComponent<SelectableBox>(18);
                        // Each foreach iteration has its own option variable, so every box reports
                        // the option it was built for.
                        content.AddAttribute(19, "OnClick", EventCallback.Factory.Create(this, () => HandleValue(option.Value)));
                        content.AddAttribute(20, "IsSelected", isSelected);
                        // A box is disabled when either the whole group or that one option is
                        // disabled.
                        content.AddAttribute(21, "disabled", Disabled || option.Disabled);
                        content.AddAttribute(22, "SelectableTypeStyle", SelectableBox.SelectableType.Radio);
                        content.AddAttribute(23, "ChildContent", (RenderFragment)(box =>
                        {
                            box.OpenComponent<Title>(24);
                            box.AddAttribute(25, "MarginBottomStyle", TitleMarginBottomStyle.mb0);
                            box.AddAttribute(26, "TitleHeadingText", (RenderFragment)(heading =>
                            {
                                // With both a label and a description, the label gets the XXS
                                // bottom margin and the text appears below it. With only a label
                                // the margin is zero, and with no label the heading stays empty.
                                if (!string.IsNullOrEmpty(option.Text) && !string.IsNullOrEmpty(option.Label))
                                {
                                    heading.OpenComponent<FontType>(27);
                                    heading.AddAttribute(28, "Style", FontStyle.h2s);
                                    heading.AddAttribute(29, "MarginBottom", MarginBottomStyle.XXS);
                                    heading.AddAttribute(30, "ChildContent", (RenderFragment)(label => label.AddContent(31, option.Label)));
                                    heading.CloseComponent();
                                }
                                else if (!string.IsNullOrEmpty(option.Label))
                                {
                                    heading.OpenComponent<FontType>(32);
                                    heading.AddAttribute(33, "Style", FontStyle.h2s);
                                    heading.AddAttribute(34, "MarginBottom", MarginBottomStyle.zero);
                                    heading.AddAttribute(35, "ChildContent", (RenderFragment)(label => label.AddContent(36, option.Label)));
                                    heading.CloseComponent();
                                }
                            }));
                            box.AddAttribute(37, "TitleText", (RenderFragment)(text =>
                            {
                                if (!string.IsNullOrEmpty(option.Text))
                                {
                                    text.OpenComponent<FontType>(38);
                                    text.AddAttribute(39, "Style", FontStyle.paragraphSmall400);
                                    text.AddAttribute(40, "ChildContent", (RenderFragment)(description => description.AddContent(41, option.Text)));
                                    text.CloseComponent();
                                }
                            }));
                            box.CloseComponent();
                        }));
                        content.CloseComponent();
                    }
                }

                // Any child content goes after all the options, inside the same container.
                content.AddContent(42, ChildContent);
            }));
            builder.CloseComponent();
        }
    }

}
