/*
 * Code-behind for a text form field: it takes an input class string and a string callback from its
 * parent, and works out which text labels a given field.
 */
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public partial class FormFieldTextField : FormFieldComponentBase
    {
        [Parameter]
        public String InputTypeClass { get; set; }

        [Parameter]
        public EventCallback<string> UpdateFormPost { get; set; }

        public string LabelText(Field field)
        {
            // A non-empty placeholder wins over the caption; for example, a Placeholder of "" and
            // a Caption of "Name" gives "Name".
            return !string.IsNullOrEmpty(field.Settings.Placeholder) ? field.Settings.Placeholder : field.Caption;
        }
    }
}
