/*
 * Renders a TextFieldUmbracoForm from its own parameters. Captured unmatched attributes are handed
 * on unchanged, Id and Value pass straight through, and LabelText becomes the inner field's
 * floating label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using System.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http.Json;
using FluentValidation;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class FieldTypeTextField : ComponentBase 
    {
        /// <summary>
        /// CaptureUnmatchedValues collects every attribute the parent sets that matches no other
        /// parameter, so extra HTML attributes reach the inner field.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IEnumerable<KeyValuePair<string, object>> AdditionalAttributes { get; set; }

        [Parameter] public string? Id { get; set; }    
        [Parameter] public string? ToolTipText { get; set; }
        [Parameter] public string? Value { get; set; }
        [Parameter] public string? LabelText { get; set; }
        [Parameter] public string? RequiredMessage { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TextFieldUmbracoForm>(0);
            builder.AddAttribute(1, "AdditionalAttributes", AdditionalAttributes);
            // Type always gets the literal text fieldType, whatever the parent supplies.
            builder.AddAttribute(2, "Type", "fieldType");
            builder.AddAttribute(3, "Id", Id);
            builder.AddAttribute(4, "Value", Value);
            builder.AddAttribute(5, "floatingLabelText", LabelText);
            builder.CloseComponent();
        }
    }

}
