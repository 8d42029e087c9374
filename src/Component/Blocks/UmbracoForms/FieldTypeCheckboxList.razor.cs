/*
 * Wraps CheckBoxListUmbracoForm for an Umbraco Forms checkbox-list field, passing on the options,
 * current selection, title, Id and help text with no container margin. SelectedValue and Changed
 * keep one chosen option locally, separate from the SelectedValues list that the child toggles.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class FieldTypeCheckboxList<T> : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string TitleText { get; set; }

        [Parameter]
        public string HelpText { get; set; }

        [Parameter]
        public List<Option<UmbracoFormsOption>>? Options { get; set; }

        [Parameter]
        public RadioGroupListType RadioGroupListType { get; set; }

        private UmbracoFormsOption _selectedValue { get; set; }

        /// <summary>
        /// Returns the value set through Changed or the setter, otherwise the first option's Value;
        /// the fallback calls FirstOrDefault on Options, which throws ArgumentNullException when
        /// Options is null.
        /// </summary>
        public UmbracoFormsOption SelectedValue
        {
            get
            {
                return _selectedValue ?? Options.FirstOrDefault().Value;                
            }
            set
            {
                _selectedValue = value;
            }
        }

        [Parameter]
        public List<Option<UmbracoFormsOption>>? SelectedValues { get; set; }


        protected void Changed(UmbracoFormsOption selected)
        {
            this.SelectedValue = selected;
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CheckBoxListUmbracoForm>(0);
            builder.AddAttribute(1, "ContainerMarginBottomStyle", ContainerMarginBottomStyles.none);
            builder.AddAttribute(2, "Options", Options);
            // The child keeps this list by reference and adds or removes entries on each click, so
            // the list passed here tracks the checked options without any change callback.
            builder.AddAttribute(3, "SelectedValues", SelectedValues);
            builder.AddAttribute(4, "TitleText", TitleText);
            builder.AddAttribute(5, "Id", Id);
            builder.AddAttribute(6, "helpTip", HelpText);
            builder.CloseComponent();
        }
    }
}
