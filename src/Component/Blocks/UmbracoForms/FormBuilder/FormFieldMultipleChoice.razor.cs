/*
 * Turns a field's PreValues into checkbox options for CheckBoxListUmbracoForm. Whenever the
 * selection changes, the full list of selected options is passed to the parent. A
 * RequiredOrValidationError block follows the list, driven by the inherited IsRequiredError and
 * Invalid members.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldMultipleChoice : FormFieldComponentBase
    {
        [Parameter]
        public EventCallback<List<Option<UmbracoFormsOption>>> UpdateFormPost { get; set; }
        /// <summary>
        /// Computed on every access: each PreValue becomes a new UmbracoFormsOption that carries
        /// its Caption as Text and its Value, with no Label.
        /// </summary>
        List<UmbracoFormsOption> Umbracooptions => field.PreValues.Select(l => new UmbracoFormsOption()
        {
            Text = l.Caption,
            Label = null,
            Value = l.Value
        }).ToList();
        /// <summary>
        /// Also rebuilt on every access, this wraps each option so that Value holds the
        /// UmbracoFormsOption itself. Each render therefore passes fresh objects built from
        /// PreValues.
        /// </summary>
        List<Option<UmbracoFormsOption>> Options => Umbracooptions.Select(l => new Option<UmbracoFormsOption>()
        {
            Text = l.Text,
            Label = null,
            Value = l
        }).ToList();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CheckBoxListUmbracoForm>(0);
            builder.AddAttribute(1, "helpTip", field.HelpText);
            builder.AddAttribute(2, "ContainerMarginBottomStyle", ContainerMarginBottomStyles.none);
            builder.AddAttribute(3, "Options", Options);
            builder.AddAttribute(4, "TitleText", field.Required ? field.Caption + " *" : field.Caption);
            builder.AddAttribute(5, "SelectionChanged", EventCallback.Factory.Create<List<Option<UmbracoFormsOption>>>(this, (List<Option<UmbracoFormsOption>> e) => UpdateFormPost.InvokeAsync(e)));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n    ");
            builder.OpenComponent<RequiredOrValidationError>(7);
            // Uses IsRequiredError rather than the RequiredFieldNames alias check used by the
            // other field types.
            builder.AddAttribute(8, "Required", IsRequiredError);
            builder.AddAttribute(9, "Invalid", Invalid);
            builder.AddAttribute(10, "RequiredContent", (RenderFragment)(message =>
            {
                message.OpenElement(11, "text");
                message.AddContent(12, field.RequiredErrorMessage);
                message.CloseElement();
            }));
            builder.AddAttribute(13, "InvalidContent", (RenderFragment)(message =>
            {
                message.OpenElement(14, "text");
                message.AddContent(15, field.PatternInvalidErrorMessage);
                message.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
