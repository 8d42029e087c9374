/*
 * Renders one checkbox field of a form as a SelectableBox whose content shows the field caption
 * and a RequiredOrValidationError message block. The parent supplies the field, the list of
 * aliases that count as required, and the Invalid flag. Nothing is stored here, and each tick or
 * untick is passed straight on to UpdateFormPost as a bool.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldCheckbox : ComponentBase
    {
        [Parameter]
        public Field field { get; set; }
        [Parameter]
        public List<string> RequiredFieldNames { get; set; }
        [Parameter]
        public bool Invalid { get; set; }
        [Parameter]
        public EventCallback<bool> UpdateFormPost { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SelectableBox>(0);
            builder.AddAttribute(1, "SelectableTypeStyle", SelectableBox.SelectableType.Checkbox);
            // The box reports its checked state through this callback, and the lambda hands the
            // bool on to the parent without keeping a copy.
            builder.AddAttribute(2, "IsChecked", EventCallback.Factory.Create<bool>(this, (bool e) => UpdateFormPost.InvokeAsync(e)));
            // The mandatory class depends on the alias being in RequiredFieldNames, not on
            // field.Required, so the class and the asterisk can disagree.
            builder.AddAttribute(3, "UserClasses", RequiredFieldNames.Contains(field.Alias) ? "mandatory" : "");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(boxContent =>
            {
                boxContent.OpenComponent<FontType>(5);
                boxContent.AddAttribute(6, "Style", FontStyle.paragraphSmall400);
                boxContent.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
                {
                    // A required field gets a trailing asterisk, so a caption of Accept terms
                    // renders as Accept terms *.
                    text.AddContent(8, field.Required ? field.Caption + " *" : field.Caption);
                }));
                boxContent.CloseComponent();
                boxContent.AddMarkupContent(9, "\r\n    ");
                boxContent.OpenComponent<RequiredOrValidationError>(10);
                boxContent.AddAttribute(11, "Required", RequiredFieldNames.Contains(field.Alias));
                boxContent.AddAttribute(12, "Invalid", Invalid);
                boxContent.AddAttribute(13, "RequiredContent", (RenderFragment)(message =>
                {
                    message.OpenElement(14, "text");
                    message.AddContent(15, field.RequiredErrorMessage);
                    message.CloseElement();
                }));
                boxContent.AddAttribute(16, "InvalidContent", (RenderFragment)(message =>
                {
                    message.OpenElement(17, "text");
                    message.AddContent(18, field.PatternInvalidErrorMessage);
                    message.CloseElement();
                }));
                boxContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
