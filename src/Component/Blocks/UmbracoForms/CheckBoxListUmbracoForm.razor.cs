/*
 * Renders a titled group of checkbox boxes, one per Umbraco Forms option, and tracks which options
 * are checked. BuildRenderTree wraps everything in a Container and writes a label with the title
 * and an optional tooltip. It then adds one SelectableBoxUmbracoForm per option, and each box's
 * click handler calls HandleValues for its own option. HandleValues toggles that option in the
 * list behind SelectedValues, passes the list to SelectionChanged and re-renders. The list is held
 * by reference, so a parent that supplies SelectedValues sees every toggle in its own list.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class CheckBoxListUmbracoForm : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string TitleText { get; set; }

        [Parameter]
        public string UserClasses { get; set; }

        private string _helpTip = null;
        [Parameter]
        public bool helpTipVisible { get; set; } = true;

        /// <summary>
        /// Stores the tooltip text but reads back as null while helpTipVisible is false, so the
        /// stored text survives hiding and returns when the flag is true again.
        /// </summary>
        [Parameter]
        public string? helpTip 
        {
            get 
            {                
                return helpTipVisible ? _helpTip : null;
            }
            set 
            {
                _helpTip = value;
            }
        }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public IEnumerable<Option<UmbracoFormsOption>>? Options { get; set; }

        /// <summary>
        /// Empty by default; OnParametersSet replaces an empty value with a new GUID string.
        /// </summary>
        [Parameter]
        public string Name { get; set; } = "";

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public RadioGroupListType RadioGroupType { get; set; } = RadioGroupListType.List;

        [Parameter]
        public ContainerMarginBottomStyles ContainerMarginBottomStyle { get; set; } = ContainerMarginBottomStyles.mb35;

        /// <summary>
        /// Maps the margin enum to a CSS class, with none mapping to an empty string; a value not
        /// listed here makes the indexer in BuildRenderTree throw KeyNotFoundException.
        /// </summary>
        private Dictionary<ContainerMarginBottomStyles, string> ContainerMarginBottomStyleDic = new Dictionary<ContainerMarginBottomStyles, string>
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
        /// Starts as an empty list, so toggling works before any SelectedValues parameter is
        /// supplied.
        /// </summary>
        private List<Option<UmbracoFormsOption>> _SelectedValues { get; set; } = new List<Option<UmbracoFormsOption>>();
        /// <summary>
        /// Copies the option's AdditionalAttributes, appends a "value" entry holding the option's
        /// own value and builds a new dictionary; if AdditionalAttributes already has a "value"
        /// key, ToDictionary throws ArgumentException on the duplicate.
        /// </summary>
        private Dictionary<string, object> GetAdditionalAttributes(Option<UmbracoFormsOption> Option)
        {
            var attributes = Option.Value.AdditionalAttributes.ToList(); // Copia las listas existentes
            attributes.Add(new KeyValuePair<string, object>("value", Option.Value.Value)); // Agrega "value" con el valor proporcionado
            return attributes.ToDictionary(pair => pair.Key, pair => pair.Value); // Convierte la lista combinada en un nuevo diccionario
        }
        private string GetPreValue(Option<UmbracoFormsOption> Option)
        {
            return Option.Value.Value;
        }

        /// <summary>
        /// Reads and writes _SelectedValues directly, so the list object passed in is the same one
        /// HandleValues later adds to and removes from.
        /// </summary>
        [Parameter]
        public List<Option<UmbracoFormsOption>>? SelectedValues
        {
            get
            {
                return _SelectedValues;
            }
            set 
            {
                _SelectedValues = value;
            }
        }

        [Parameter]
        public EventCallback<List<Option<UmbracoFormsOption>>> SelectionChanged { get; set; }

        /// <summary>
        /// Toggles one option: an already selected entry with the same string value is removed,
        /// otherwise the clicked option is added. Example: with "a" and "b" selected, clicking "a"
        /// leaves ["b"], and clicking "c" then gives ["b","c"].
        /// </summary>
        private void HandleValues(Option<UmbracoFormsOption> value)
        {
            // Matches on the inner value string rather than on object identity, so a different
            // Option instance with the same value still counts as selected; only the first match
            // is removed.
            Option<UmbracoFormsOption>? selectedValue = _SelectedValues.Where(sv => sv.Value.Value == value.Value.Value)
                             .FirstOrDefault();

            if (selectedValue != null)
            {
                _SelectedValues.Remove(selectedValue);
            }
            else
            {
                _SelectedValues.Add(value);
            }

            // The callback receives the same list instance that was just changed, not a copy.
            SelectionChanged.InvokeAsync(_SelectedValues);
            StateHasChanged();
        }

        /// <summary>
        /// Runs on every parameter update; if the parent never sets Name, the generated GUID stays
        /// across renders, but a parent that passes an empty Name each time gets a new GUID each
        /// time.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Only generate a new GUID if there isn't one from the consumer
            if (String.IsNullOrEmpty(Name))
                Name = Guid.NewGuid().ToString();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            // Joins the margin class, "radiogroup" and UserClasses; with the default mb35 and
            // UserClasses "wide", the result is "mb-35 radiogroup wide".
            builder.AddAttribute(1, "UserClasses", ContainerMarginBottomStyleDic[ContainerMarginBottomStyle] + " radiogroup " + UserClasses);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "label");
                content.OpenComponent<FontType>(4);
                content.AddAttribute(5, "Style", FontStyle.paragraph500);
                content.AddAttribute(6, "MarginBottom", Models.MarginBottomStyle.S);
                content.AddAttribute(7, "ChildContent", (RenderFragment)(labelContent =>
                {
                    labelContent.AddContent(8, TitleText);
                    // The tooltip is rendered whenever helpTipVisible is true, using helpTip as
                    // its text, which is null if none was given.
                    if (helpTipVisible)
                    {
                        labelContent.OpenComponent<ToolTip>(9);
                        labelContent.AddAttribute(10, "FontTypeText", helpTip);
                        labelContent.CloseComponent();
                    }
                }));
                content.CloseComponent();
                content.CloseElement();

                // A null Options renders only the label and ChildContent.
                if (Options != null)
                {
                    foreach (var option in Options)
                    {
                        content.OpenComponent<SelectableBoxUmbracoForm>(11);
                        // Each loop iteration gets its own option variable, so every box's handler
                        // toggles the option it was built for; the event argument is ignored.
                        content.AddAttribute(12, "OnClick", EventCallback.Factory.Create(this, (object e) => HandleValues(option)));
                        // A box is disabled when the whole group is disabled or when its own
                        // option is.
                        content.AddAttribute(13, "disabled", Disabled || option.Disabled);
                        content.AddAttribute(14, "SelectableTypeStyle", SelectableBoxUmbracoForm.SelectableType.Checkbox);
                        content.AddAttribute(15, "ChildContent", (RenderFragment)(boxContent =>
                        {
                            boxContent.OpenComponent<Title>(16);
                            boxContent.AddAttribute(17, "MarginBottomStyle", TitleMarginBottomStyle.mb0);
                            boxContent.AddAttribute(18, "TitleHeadingText", (RenderFragment)(headingContent =>
                            {
                                // When both Text and Label are set, the Label heading gets the XXS
                                // bottom margin; when only Label is set, it gets zero margin; with
                                // no Label, no heading is drawn. Example: Label "Email" with an
                                // empty Text takes the zero-margin branch.
                                if (!string.IsNullOrEmpty(option.Text) && !string.IsNullOrEmpty(option.Label))
                                {
                                    headingContent.OpenComponent<FontType>(19);
                                    headingContent.AddAttribute(20, "Style", FontStyle.h2s);
                                    headingContent.AddAttribute(21, "MarginBottom", Models.MarginBottomStyle.XXS);
                                    headingContent.AddAttribute(22, "ChildContent", (RenderFragment)(fontContent =>
                                    {
                                        fontContent.AddContent(23, option.Label);
                                    }));
                                    headingContent.CloseComponent();
                                }
                                else if (!string.IsNullOrEmpty(option.Label))
                                {
                                    headingContent.OpenComponent<FontType>(24);
                                    headingContent.AddAttribute(25, "Style", FontStyle.h2s);
                                    headingContent.AddAttribute(26, "MarginBottom", Models.MarginBottomStyle.zero);
                                    headingContent.AddAttribute(27, "ChildContent", (RenderFragment)(fontContent =>
                                    {
                                        fontContent.AddContent(28, option.Label);
                                    }));
                                    headingContent.CloseComponent();
                                }
                            }));
                            boxContent.AddAttribute(29, "TitleText", (RenderFragment)(textContent =>
                            {
                                // Text fills the box's TitleText slot regardless of Label, so an
                                // option that has only Text shows body text and no heading.
                                if (!string.IsNullOrEmpty(option.Text))
                                {
                                    textContent.OpenComponent<FontType>(30);
                                    textContent.AddAttribute(31, "Style", FontStyle.paragraphSmall400);
                                    textContent.AddAttribute(32, "ChildContent", (RenderFragment)(fontContent =>
                                    {
                                        fontContent.AddContent(33, option.Text);
                                    }));
                                    textContent.CloseComponent();
                                }
                            }));
                            boxContent.CloseComponent();
                        }));
                        content.CloseComponent();
                    }
                }

                // The parent's ChildContent comes after all the option boxes, inside the same
                // container.
                content.AddContent(34, ChildContent);
            }));
            builder.CloseComponent();
        }
    }
}
