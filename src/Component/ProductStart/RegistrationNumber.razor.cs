/*
 * Renders a required Swedish car registration number field: a TextField bound to the shared
 * product-start Input model, with validation, reset and focus callbacks. Validation state lives in
 * one string, Input.InputField.errordescription; isValid, hasErrorDescription and the error
 * message block are all derived from it on each render. When the TextField validates, the
 * product-start mandatory check runs first, and the nested FluentValidation rules run only if that
 * check left no error. ResetValidation clears the stored error and requests a re-render.
 */
using System;
using System.Linq;
using FluentValidation;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.ProductStart
{
    public class RegistrationNumber : ProductStartComponentBase
    {
        /// <summary>
        /// Passed to the TextField as ValidateAfterBlur; ToggleBlur flips it.
        /// </summary>
        protected bool valOnBlur = true;

        private bool initialLoad { get; set; } = false;

        protected RegistrationNumberValidator Validator { get; set; } = new RegistrationNumberValidator();

        /// <summary>
        /// Checks if the field has correct content and no error message
        /// </summary>
        public bool isValid => !hasErrorDescription;

        /// <summary>
        /// Checks if the field has an error message
        /// </summary>
        public bool hasErrorDescription => !string.IsNullOrEmpty(Input.InputField.errordescription);

        /// <summary>
        /// Checks if the field has a value
        /// </summary>
        public bool hasValue => !string.IsNullOrEmpty(Input.value);

        protected MarkupString ErrorMessage { get; set; }

        /// <summary>
        /// Mutating the model does not trigger a render on its own, so StateHasChanged is needed
        /// for the cleared error to disappear from the screen.
        /// </summary>
        private void ResetValidation()
        {
            Input.InputField.errordescription = string.Empty;
            StateHasChanged();
        }

        /// <summary>
        /// Validate the field using the registration number Validator
        /// </summary>
        /// <param name="registrationNumber">The registration number</param>
        /// <returns>bool that tells if there is an error mesage</returns>
        protected bool ValidateSwedishCarRegistrationNumber(string registrationNumber)
        {
            // Clearing first keeps an earlier error from masking the result;
            // CheckForMandatoryError may then write a new error into the same field.
            Input.InputField.errordescription = string.Empty;
            ProductStart.CheckForMandatoryError(Input);
            if (!hasErrorDescription)
            {
                // Only spaces are removed, so "ABC 123" becomes "ABC123" and is validated as six
                // characters; a null value would throw here.
                var checkValResult = Validator.Validate(registrationNumber.Replace(" ", ""));
                if (!checkValResult.IsValid)
                {
                    // FluentValidation lists failures in rule order, so First picks the earliest
                    // failing rule; "ABC12" fails MinimumLength and shows the length message.
                    Input.InputField.errordescription = checkValResult.Errors.Select(e => e.ErrorMessage).First();
                }
            }
            // The return value is true when an error exists, which is the opposite of what a
            // "valid" flag would mean; TextField receives this through ShouldDoValidation.
            return hasErrorDescription;
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "start-field-container start-field registrationnr");
            __builder.OpenComponent<TextField>(2);
            __builder.AddAttribute(3, "floatingLabelText", "ABC 123");
            // Seven characters leaves room for the space shown in the label; the space removal
            // above brings it back to six before validation.
            __builder.AddAttribute(4, "maxlength", "7");
            __builder.AddAttribute(5, "UserClasses", "validation-regno");
            __builder.AddAttribute(6, "validationImageUrl", "");
            __builder.AddAttribute(7, "InputAriaLabel", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(((global::WinsureLibrary.RestModels.Models.BaseWSField<global::WinsureLibrary.RestModels.Models.Lookupvalue>)input).description));
            __builder.AddAttribute(8, "IsValid", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(isValid));
            __builder.AddAttribute(9, "Required", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
            __builder.AddAttribute(10, "ShouldDoValidation", new Func<string, bool>(ValidateSwedishCarRegistrationNumber));
            __builder.AddAttribute(11, "ValidateAfterBlur", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(valOnBlur));
            __builder.AddAttribute(12, "GotFocus", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<bool>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, new Action<bool>(HandleGotFocus))));
            __builder.AddAttribute(13, "ValidationReset", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(ResetValidation))));
            // Together with valueChanged this forms a two-way binding: the field shows
            // Input.value, and each change writes the new text back into the model.
            __builder.AddAttribute(14, "value", Input.value);
            __builder.AddAttribute(15, "valueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, (__value) => Input.value = __value, Input.value));
            __builder.AddAttribute(16, "CustomError", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // isValid is the negation of hasErrorDescription, so the message block appears
                // exactly when an error text is stored.
                if (!isValid)
                {
                    __builder2.OpenComponent<ValidationMessage>(17);
                    __builder2.AddAttribute(18, "UserClasses", "error");
                    __builder2.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        if (hasErrorDescription)
                        {
                            __builder3.AddContent(20, ((global::WinsureLibrary.RestModels.Models.BaseWSField<global::WinsureLibrary.RestModels.Models.Lookupvalue>)Input.InputField).errordescription);
                        }
                        else
                        {
                            __builder3.AddContent(21, ErrorMessage);
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        private void ToggleBlur()
        {
            // Takes effect on the next render, because valOnBlur is read inside BuildRenderTree.
            valOnBlur = !valOnBlur;
        }

        public class RegistrationNumberValidator : AbstractValidator<string>
        {
            public RegistrationNumberValidator()
            {
                // After spaces are removed, the regex requires exactly six characters: three
                // letters excluding I, Q and V, two digits, and then a digit or a letter excluding
                // I, O, Q and V. IgnoreCase also accepts lowercase input, so "abc12a" passes.
                RuleFor(reg => reg).NotEmpty().WithMessage("Registreringsnummer behöver anges.")
                    .MinimumLength(6).WithMessage("Ogiltigt registreringsnummer (ABC123)")
                    .Matches("^[ABCDEFGHJKLMNOPRSTUWXYZ]{3}[0-9]{2}[ABCDEFGHJKLMNPRSTUWXYZ0-9]{1}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase).WithMessage("Kontrollera att registreringsnumret är rätt.");
            }
        }
    }
}
