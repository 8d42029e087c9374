/*
 * Wraps the generic radio group for Umbraco Forms options, passing its parameters down and keeping
 * the chosen option itself. A click in the group raises ValueChanged, which calls Changed. Changed
 * stores the option and re-renders, so the new choice flows back down as the group's Value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using System.Web;
using System.ComponentModel;
using System.Net.Http.Json;
using FluentValidation;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using System.Security.Cryptography;
using Components.Prinoria.Component.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class FieldTypeRadioButtonList<T> : ComponentBase
    {

        /// <summary>
        /// Stays null until the group reports a choice. The render passes this field itself rather
        /// than SelectedValue, so the group starts with no Value.
        /// </summary>
        UmbracoFormsOption? _selectedValue = null;

       
        [Parameter] public string? Id { get; set; } 
        [Parameter] public string? Name { get; set; }
        [Parameter] public string? TitleText { get; set; }
        [Parameter] public string? HelpText { get; set; }
        [Parameter] public List<Option<UmbracoFormsOption>> Options { get; set; }
        [Parameter] public RadioGroupListType RadioGroupListType { get; set; }

        public UmbracoFormsOption SelectedValue
        {
            // Until a choice is stored, this reads the first entry of Options, so a null Options
            // makes FirstOrDefault throw.
            get
            {
                //if selected has no value return first
                return _selectedValue == null ? Options.FirstOrDefault().Value : _selectedValue; 
            }
            set
            {
              _selectedValue = value;
            }
        }
        protected void Changed(UmbracoFormsOption selected)
        {
            SelectedValue = selected;
            StateHasChanged();    
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadioButtonGroupUmbracoForm<UmbracoFormsOption>>(0);
            // The group maps none to an empty string, so no bottom margin class is added.
            builder.AddAttribute(1, "ContainerMarginBottomStyle", ContainerMarginBottomStyles.none);
            builder.AddAttribute(2, "Options", Options);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<UmbracoFormsOption>(this, Changed));
            builder.AddAttribute(4, "Value", _selectedValue);
            builder.AddAttribute(5, "TitleText", TitleText);
            builder.AddAttribute(6, "Id", Id);
            builder.AddAttribute(7, "helpTip", HelpText);
            builder.CloseComponent();
        }
    }

}
