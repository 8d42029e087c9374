/*
 * Renders a field's PreValues as a radio button list, optionally headed by the caption and a help
 * tooltip, with a RequiredOrValidationError block below. The component keeps the selected option
 * itself. OnInitializedAsync builds the option lists and applies the field's default value.
 * OnParametersSetAsync rebuilds the lists on every parameter set and resolves the selection again
 * against them. UpdateField records a click before telling the parent. Options are matched by
 * their Value string, so the selection survives a rebuild as long as an option with the same Value
 * still exists.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldRadioGroup : FormFieldComponentBase
    {
        [Parameter]
        public EventCallback<UmbracoFormsOption> UpdateFormPost { get; set; }
        [Parameter]
        public KeyValuePair<string, object> SelectedValue { get; set; }
        /// <summary>
        /// Held here so that a click shows without waiting for the parent to send a SelectedValue
        /// back.
        /// </summary>
        private UmbracoFormsOption currentSelectedValue { get; set; }
        private List<UmbracoFormsOption> umbracooptions { get; set; }
        private List<Option<UmbracoFormsOption>> radioGroupOptions { get; set; }
        /// <summary>
        /// Stores the choice before awaiting the parent callback, so the next render already marks
        /// it; a null choice is passed on as is.
        /// </summary>
        private async Task UpdateField(UmbracoFormsOption? ufo)
        {
            currentSelectedValue = ufo;
            await UpdateFormPost.InvokeAsync(ufo);
        }
        protected override Task OnParametersSetAsync()
        {
            setOptions();
            // A null or blank SelectedValue keeps the current selection, moved onto the rebuilt options.
            if (!string.IsNullOrWhiteSpace(SelectedValue.Value?.ToString()))
            {
                // A SelectedValue of 2 picks the option whose Value is the string 2; if no option
                // matches, the selection becomes null.
                currentSelectedValue = umbracooptions.Where(option => option.Value == this.SelectedValue.Value.ToString()).FirstOrDefault();
            }
            else if (currentSelectedValue != null)
            {
                var previousValue = currentSelectedValue.Value;
                // Matching by the saved Value string is needed because setOptions has just
                // replaced every option object.
                currentSelectedValue = umbracooptions.Where(option => option.Value == previousValue).FirstOrDefault();
            }
            return base.OnParametersSetAsync();
        }
        private void setOptions()
        {
            umbracooptions = this.field.PreValues.Select(l => new UmbracoFormsOption()
            {
                Text = l.Caption,
                Label = null,
                Value = l.Value
            }).ToList();
            radioGroupOptions = umbracooptions.Select(l => new Option<UmbracoFormsOption>()
            {
                Text = l.Text,
                Label = null,
                Value = l
            }).ToList();
        }
        /// <summary>
        /// Runs once before the first OnParametersSetAsync. A default chosen here is kept there
        /// unless SelectedValue carries a non-blank value.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            if (this.field != null)
            {
                setOptions();
                // Only a non-empty default is looked up; an empty string leaves the selection
                // unset.
                if (this.field.Settings.DefaultValue != "")
                {
                    currentSelectedValue = umbracooptions.Where(option => option.Value == field.Settings.DefaultValue).FirstOrDefault();
                }
            }
            return base.OnInitializedAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (field != null)
            {
                // The heading, including the help tooltip, is skipped entirely when the caption is
                // empty. The fixed sequence numbers let the renderer diff either case.
                if (!string.IsNullOrEmpty(field.Caption))
                {
                    builder.OpenComponent<FontType>(0);
                    builder.AddAttribute(1, "Style", FontStyle.paragraph500);
                    builder.AddAttribute(2, "MarginBottom", MarginBottomStyle.S);
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)(caption =>
                    {
                        caption.AddContent(4, field.Required ? field.Caption + " *" : field.Caption);
                        if (!string.IsNullOrEmpty(field.HelpText))
                        {
                            caption.OpenComponent<ToolTip>(5);
                            caption.AddAttribute(6, "FontTypeText", field.HelpText);
                            caption.CloseComponent();
                        }
                    }));
                    builder.CloseComponent();
                }
                builder.OpenComponent<RadioButtonGroup<UmbracoFormsOption>>(7);
                builder.AddAttribute(8, "RadioGroupType", RadioGroupListType.List);
                builder.AddAttribute(9, "ContainerMarginBottomStyle", ContainerMarginBottomStyles.none);
                builder.AddAttribute(10, "Value", currentSelectedValue);
                builder.AddAttribute(11, "Options", radioGroupOptions);
                // Radio clicks go through UpdateField so that the local selection and the parent
                // stay in step.
                builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<UmbracoFormsOption>(this, async (UmbracoFormsOption e) => await UpdateField(e)));
                builder.AddAttribute(13, "IsUmbracoForm", true);
                builder.AddAttribute(14, "UserClasses", RequiredFieldNames.Contains(field.Alias) ? "mandatory" : "");
                builder.CloseComponent();
                builder.AddMarkupContent(15, "\r\n    ");
                builder.OpenComponent<RequiredOrValidationError>(16);
                builder.AddAttribute(17, "Required", RequiredFieldNames.Contains(field.Alias));
                builder.AddAttribute(18, "Invalid", Invalid);
                builder.AddAttribute(19, "RequiredContent", (RenderFragment)(message =>
                {
                    message.OpenElement(20, "text");
                    message.AddContent(21, field.RequiredErrorMessage);
                    message.CloseElement();
                }));
                builder.AddAttribute(22, "InvalidContent", (RenderFragment)(message =>
                {
                    message.OpenElement(23, "text");
                    message.AddContent(24, field.PatternInvalidErrorMessage);
                    message.CloseElement();
                }));
                builder.CloseComponent();
            }
        }
    }
}
