/*
 * Checks a person or organisation number entered in a product-start input. ValidatePnr clears the
 * stored error and runs the mandatory check. Only if that leaves no error does it run the nested
 * FluentValidation validator, which needs a non-empty string that the Personnummer constructor
 * accepts with AllowAll options. The result is kept in the field's errordescription, which also
 * drives isValid.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using System.Text.Json;
using WinsureLibrary.RestModels.Models;
using WinsureLibrary.RestModels.Validation;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class OrganizationNumber : ProductStartComponentBase
    {
        protected bool valOnBlur = true;
        private void ToggleBlur() => valOnBlur = !valOnBlur;

        /// <summary>
        /// Fluent validation for validations
        /// </summary>
        protected PersonnummerValidator Validator { get; set; } = new PersonnummerValidator();

        /// <summary>
        /// Returns if the validation is valid.
        /// </summary>
        public bool isValid => !hasErrorDescription;

        public bool hasErrorDescription => !string.IsNullOrEmpty(Input.InputField.errordescription);
        public bool hasValue => !string.IsNullOrEmpty(Input.value);

        /// <summary>
        /// Error message to be rendered on the validation error.
        /// </summary>
        protected MarkupString ErrorMessage { get; set; }

        protected bool ValidatePnr(string validateString)
        {
            // Clearing first stops an error left over from an earlier check from surviving, so any
            // error set below comes from this run.
            Input.InputField.errordescription = string.Empty;
            ProductStart.CheckForMandatoryError(Input);
            // A mandatory error wins, and the number format is then not checked at all.
            if (!hasErrorDescription)
            {
                var res = Validator.Validate(validateString);
                if (!res.IsValid)
                {
                    // When the rules report several failures, only the first message is stored.
                    Input.InputField.errordescription = res.Errors.Select(e => e.ErrorMessage).First();
                }
            }

            // Returns true when an error is set, the opposite of isValid.
            return hasErrorDescription;
        }

        /// <summary>
        /// Fluent validation for this class to validate the pnr.
        /// </summary>
        public class PersonnummerValidator : AbstractValidator<string>
        {
            public PersonnummerValidator()
            {
                RuleFor(i => i).NotEmpty().WithMessage("Person eller organisationnummer behöver anges.").Custom((i, ctx) =>
                {
                    try
                    {
                        // The constructor is called only to see whether it throws, and the parsed
                        // object is discarded.
                        _ = new Personnummer(i, Personnummer.Options.AllowAll);

                    }
                    catch (PersonnummerException)
                    {
                        // A PersonnummerException from the constructor becomes a validation
                        // failure instead of escaping.
                        ctx.AddFailure("Ogiltig personnummer (ÅÅMMDDNNNN)");
                    }
                });
            }
        }

        private void ResetValidation()
        {
            Input.InputField.errordescription = string.Empty;
            StateHasChanged();
        }
    }
}
