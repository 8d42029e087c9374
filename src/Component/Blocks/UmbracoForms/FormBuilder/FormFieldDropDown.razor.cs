/*
 * Renders a field's PreValues as a SelectList and forwards the picked PreValue unchanged to the
 * parent through UpdateFormPost. The list draws its title, each item and its error area from the
 * fragments passed here. The error area holds a RequiredOrValidationError block driven by the
 * required aliases and Invalid.
 */
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldDropDown : FormFieldComponentBase
    {
        [Parameter]
        public EventCallback<PreValue> UpdateFormPost { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SelectList<PreValue>>(0);
            builder.AddAttribute(1, "SelectionData", field.PreValues);
            builder.AddAttribute(2, "IsValid", IsValid);
            builder.AddAttribute(3, "OnSelectValue", EventCallback.Factory.Create<PreValue>(this, (PreValue e) => UpdateFormPost.InvokeAsync(e)));
            // Unlike the checkbox, date and radio fields, the title shows the bare caption with no
            // asterisk for required fields.
            builder.AddAttribute(4, "SelectTitle", (RenderFragment)(title =>
            {
                title.AddContent(5, field.Caption);
            }));
            builder.AddAttribute(6, "CustomError", (RenderFragment)(error =>
            {
                error.OpenComponent<RequiredOrValidationError>(7);
                error.AddAttribute(8, "Required", RequiredFieldNames.Contains(field.Alias));
                error.AddAttribute(9, "Invalid", Invalid);
                error.AddAttribute(10, "RequiredContent", (RenderFragment)(message =>
                {
                    message.OpenElement(11, "text");
                    message.AddContent(12, field.RequiredErrorMessage);
                    message.CloseElement();
                }));
                error.AddAttribute(13, "InvalidContent", (RenderFragment)(message =>
                {
                    message.OpenElement(14, "text");
                    message.AddContent(15, field.PatternInvalidErrorMessage);
                    message.CloseElement();
                }));
                error.CloseComponent();
            }));
            // In this item template, context is the PreValue being listed and only its Caption is
            // shown. The whole PreValue is what OnSelectValue passes back.
            builder.AddAttribute(16, "SelectItem", (RenderFragment<PreValue>)(context => item =>
            {
                item.AddContent(17, context.Caption);
            }));
            builder.CloseComponent();
        }
    }
}
