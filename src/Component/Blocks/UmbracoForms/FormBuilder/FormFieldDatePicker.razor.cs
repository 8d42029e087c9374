/*
 * Shows a date field as a DateFieldRadzen picker with a RequiredOrValidationError block below it.
 * Each chosen or cleared date is reported to the parent through UpdateFormPost. The field,
 * required aliases, Invalid and IsValid are inherited members that are read during rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldDatePicker : FormFieldComponentBase
    {
        [Parameter]
        public EventCallback<DateTime?> UpdateFormPost { get; set; }
        [Parameter]
        public DateTime MinDate { get; set; } = new DateTime(1900, 1, 1);
        /// <summary>
        /// This is evaluated when the component instance is created, so the upper bound is fifty
        /// years after that moment, not fifty years after each render.
        /// </summary>
        [Parameter]
        public DateTime MaxDate { get; set; } = DateTime.Now.AddYears(50);
        /// <summary>
        /// When the picker is cleared, value is null and value.Value throws
        /// InvalidOperationException. The catch then sends null, so the parent receives either the
        /// chosen date or null.
        /// </summary>
        private async void UpdateValue(DateTime? value)
        {
            try
            {
                await UpdateFormPost.InvokeAsync(value.Value);
            }
            catch (Exception)
            {
                await UpdateFormPost.InvokeAsync(null);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DateFieldRadzen<DateTime?>>(0);
            builder.AddAttribute(1, "MinDate", MinDate);
            builder.AddAttribute(2, "MaxDate", MaxDate);
            builder.AddAttribute(3, "AllowClear", true);
            builder.AddAttribute(4, "floatingLabelText", field.Required ? field.Caption + " *" : field.Caption);
            builder.AddAttribute(5, "UserClasses", !IsValid ? "invalid" : "");
            builder.AddAttribute(6, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, UpdateValue));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n");
            builder.OpenComponent<RequiredOrValidationError>(8);
            // Required comes from the alias being listed in RequiredFieldNames and is independent
            // of field.Required, which only controls the asterisk in the label.
            builder.AddAttribute(9, "Required", RequiredFieldNames.Contains(field.Alias));
            builder.AddAttribute(10, "Invalid", Invalid);
            builder.AddAttribute(11, "RequiredContent", (RenderFragment)(message =>
            {
                message.OpenElement(12, "text");
                message.AddContent(13, field.RequiredErrorMessage);
                message.CloseElement();
            }));
            builder.AddAttribute(14, "InvalidContent", (RenderFragment)(message =>
            {
                message.OpenElement(15, "text");
                message.AddContent(16, field.PatternInvalidErrorMessage);
                message.CloseElement();
            }));
            builder.CloseComponent();
        }
    }

}
