/*
 * Base for form field components, giving each the cascaded form post, its field definition, the
 * aliases of required fields and the validity flags.
 */
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldComponentBase : ComponentBase
    {
        [CascadingParameter] public Models.Umbraco.Forms.FormPost FormPost { get; set; }
        [Parameter] public Field field { get; set; }
        [Parameter] public List<string> RequiredFieldNames { get; set; }
        [Parameter] public bool Invalid { get; set; } = false;
        [Parameter] public bool IsValid { get; set; } = false;
        /// <summary>
        /// This can only be read once RequiredFieldNames and field are both set, and the alias must
        /// match exactly, including case.
        /// </summary>
        public bool IsRequiredError { get => RequiredFieldNames.Contains(field.Alias); }
    }
}
