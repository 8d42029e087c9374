/*
 * Renders a row of contact buttons inside a Layout.Container, and the IsChatOpen parameter picks
 * one of two sets. When it is true the set is a chat entry and a phone link; when false it is an
 * e-mail link and a call-back request flow. The chat configuration is fetched once on
 * initialisation and supplies both the PuzzelChat component's keys and the form posted for a
 * call-back. The call-back flow has three states driven by callbackClicked and callbackSent: a
 * button reveals a phone field, Skicka validates the number with the nested FluentValidation
 * validator and posts it, and a success response swaps in a disabled thank-you button. Validation
 * state lives only in errorDescription, which both isValid and the field's error slot read.
 */
using Components.Prinoria.Models;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using app.prinoria.se.Shared.Models;
using System.Text.RegularExpressions;
using Components.Prinoria.Component.PuzzelChat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component
{
    public class ContactButtons : ComponentBase
    {
        /// <summary>
        /// Passed to the phone field as ValidateAfterBlur on each render; ToggleBlur flips it.
        /// </summary>
        protected bool valOnBlur = true;
        /// <summary>
        /// Empty means the number counts as valid; ValidatePhoneNumber fills it with the first
        /// validator message and ResetValidation clears it.
        /// </summary>
        private string errorDescription = string.Empty;

        [Parameter]
        public bool IsChatOpen { get; set; }
        [Parameter]
        public EventCallback OnPuzzelClicked { get; set; }

        protected TelephoneNumberValidator Validator { get; set; } = new TelephoneNumberValidator();
        private LinkItem PhoneLink { get; set; } = new LinkItem { Href = "tel:0700-000 000", Target = "_top" };
        private LinkItem MailLink { get; set; } = new LinkItem { Href = "mailto:foretag@company.example", Target = "_top" };

        [Inject]
        private HttpClient Http { get; set; }

        [Parameter]
        public WinsureLibrary.RestModels.Models.InputValue Input { get; set; }

        /// <summary>
        /// The contact centre's call-back address that the call-back request is posted to.
        /// </summary>
        [Parameter]
        public string CallbackUrl { get; set; } = "https://api.puzzel.com/contactcentre5/cow.aspx";

        /// <summary>
        /// Together with callbackSent this picks which of the three call-back states BuildButtons
        /// renders; neither flag is ever set back to false, so after a successful post the
        /// thank-you button stays for the component's lifetime.
        /// </summary>
        private bool callbackClicked = false;
        private bool callbackSent = false;
        /// <summary>
        /// Bound two-way to the phone field and cleared after a successful post.
        /// </summary>
        private string userPhoneNumber = "";

        private app.prinoria.se.Shared.Models.ChatConfig chatConfig; // Holds the chat configuration

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match frames between
            // renders; the helper methods take a start number and use a block of numbers after it.
            builder.OpenComponent<Layout.Container>(0);
            builder.AddAttribute(1, "UserClasses", "contact-button-container");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildButtons);
            builder.CloseComponent();
        }

        private void BuildButtons(RenderTreeBuilder builder)
        {
            if (IsChatOpen)
            {
                // Both keys must be present before PuzzelChat renders; until OnInitializedAsync
                // completes, or if it failed and chatConfig stayed null, the loading text shows
                // instead.
                if (chatConfig?.CustomerKey != null && chatConfig?.PrinoriaChat?.ConfigId != null)
                {
                    builder.OpenElement(3, "div");
                    builder.AddAttribute(4, "class", "btn btn-box chat");
                    AddFontType(builder, 5, FontStyle.paragraphSmall400, " Chatta med oss ");
                    builder.AddMarkupContent(9, "\r\n                ");
                    builder.OpenComponent<PuzzelChat.PuzzelChat>(10);
                    builder.AddAttribute(11, "IsLinkButton", true);
                    builder.AddAttribute(12, "IsChatOpen", IsChatOpen);
                    // The chat's click is forwarded to the parent through OnPuzzelClicked.
                    builder.AddAttribute(13, "OnClicked", EventCallback.Factory.Create(this, () => OnPuzzelClicked.InvokeAsync()));
                    builder.AddAttribute(14, "ConfigId", chatConfig.PrinoriaChat.ConfigId);
                    builder.AddAttribute(15, "CustomerKey", chatConfig.CustomerKey);
                    builder.AddAttribute(16, "QueueKey", chatConfig.PrinoriaChat.QueueKey);
                    builder.AddAttribute(17, "ChatButtonText", "Starta chatt");
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                else
                {
                    AddFontType(builder, 18, FontStyle.paragraphSmall, "Laddar chatten...");
                }
                // 22 follows the loading text's block (18 to 21), and AddLinkButton takes 22 to
                // 36.
                AddLinkButton(builder, 22, "call", PhoneLink, " Ring oss ", " 0700-000 000 ");
            }
            else
            {
                // This call takes 37 to 51, so the call-back buttons start at 52.
                AddLinkButton(builder, 37, "email", MailLink, " Mejla oss ", "foretag@company.example ");
                if (!callbackClicked)
                {
                    builder.OpenComponent<Button>(52);
                    builder.AddAttribute(53, "Type", Button.ButtonType.BoxButton);
                    builder.AddAttribute(54, "UserClasses", "call");
                    builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPhoneInput));
                    builder.AddAttribute(56, "ChildContent", (RenderFragment)(content =>
                    {
                        AddFontType(content, 57, FontStyle.paragraphSmall400, " Bli uppringd");
                        content.AddMarkupContent(61, "\r\n                ");
                        AddFontType(content, 62, FontStyle.paragraphSmallLink, " Ange mobilnummer");
                    }));
                    builder.CloseComponent();
                }
                else if (!callbackSent)
                {
                    builder.OpenElement(66, "div");
                    builder.AddAttribute(67, "class", "btn btn-box call back");
                    builder.OpenComponent<TextField>(68);
                    builder.AddAttribute(69, "Type", "tel");
                    builder.AddAttribute(70, "floatingLabelText", "Ange mobilnummer");
                    builder.AddAttribute(71, "UserClasses", "validation");
                    builder.AddAttribute(72, "IsValid", isValid);
                    // ValidatePhoneNumber returns true when the number has an error and also
                    // updates errorDescription as it runs.
                    builder.AddAttribute(73, "ShouldDoValidation", new Func<string, bool>(ValidatePhoneNumber));
                    builder.AddAttribute(74, "ValidateAfterBlur", valOnBlur);
                    builder.AddAttribute(75, "Required", true);
                    builder.AddAttribute(76, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
                    builder.AddAttribute(77, "ValidationReset", EventCallback.Factory.Create(this, ResetValidation));
                    builder.AddAttribute(78, "Value", userPhoneNumber);
                    // ValueChanged and ValueExpression complete the two-way binding, so
                    // userPhoneNumber always holds what HandleCallbackRequest will validate and
                    // send.
                    builder.AddAttribute(79, "ValueChanged", EventCallback.Factory.Create<string>(this, value => userPhoneNumber = value));
                    builder.AddAttribute(80, "ValueExpression", (Expression<Func<string>>)(() => userPhoneNumber));
                    builder.AddAttribute(81, "CustomError", (RenderFragment)(error =>
                    {
                        // Reads isValid at render time, so the message appears after a failed
                        // check and disappears once ResetValidation clears errorDescription.
                        if (!isValid)
                        {
                            error.OpenComponent<ValidationMessage>(82);
                            error.AddAttribute(83, "UserClasses", "error");
                            error.AddAttribute(84, "ChildContent", (RenderFragment)(message =>
                            {
                                if (hasErrorDescription)
                                {
                                    message.AddContent(85, errorDescription);
                                }
                                else
                                {
                                    message.AddContent(86, ErrorMessage);
                                }
                            }));
                            error.CloseComponent();
                        }
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(87, "\r\n                    ");
                    builder.OpenComponent<Button>(88);
                    builder.AddAttribute(89, "Type", Button.ButtonType.PrimaryText);
                    builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCallbackRequest));
                    builder.AddAttribute(91, "ChildContent", (RenderFragment)(content => content.AddContent(92, "Skicka")));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                else
                {
                    // Final state after a successful post; the button is disabled so no second
                    // request can be started from it.
                    builder.OpenComponent<Button>(93);
                    builder.AddAttribute(94, "Type", Button.ButtonType.BoxButton);
                    builder.AddAttribute(95, "UserClasses", "call");
                    builder.AddAttribute(96, "Disabled", true);
                    builder.AddAttribute(97, "ChildContent", (RenderFragment)(content =>
                        AddFontType(content, 98, FontStyle.paragraphSmall400, "Tack! Vi återkommer snarast")));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Renders a box Button that links to link, with title above a link-styled detail line. It
        /// uses sequence to sequence+3 in the caller's builder and sequence+5 to sequence+14 inside
        /// its child content, so callers leave a block of 15 numbers per call.
        /// </summary>
        private void AddLinkButton(RenderTreeBuilder builder, int sequence, string userClasses, LinkItem link, string title, string detail)
        {
            builder.OpenComponent<Button>(sequence);
            builder.AddAttribute(sequence + 1, "Type", Button.ButtonType.BoxButton);
            builder.AddAttribute(sequence + 2, "UserClasses", userClasses);
            builder.AddAttribute(sequence + 3, "ButtonHrefLink", link);
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(content =>
            {
                AddFontType(content, sequence + 5, FontStyle.paragraphSmall400, title);
                content.AddMarkupContent(sequence + 9, "\r\n            ");
                AddFontType(content, sequence + 10, FontStyle.paragraphSmallLink, detail, true);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps text in a FontType component. It takes sequence to sequence+3 in the given builder
        /// and sequence+4 inside its own child content, so a following sibling in the same builder
        /// can start at sequence+4. LinkStyle is only added when linkStyle is true, which leaves
        /// sequence+2 unused otherwise.
        /// </summary>
        private static void AddFontType(RenderTreeBuilder builder, int sequence, FontStyle style, string text, bool linkStyle = false)
        {
            builder.OpenComponent<Layout.FontType>(sequence);
            builder.AddAttribute(sequence + 1, "Style", style);
            if (linkStyle)
            {
                builder.AddAttribute(sequence + 2, "LinkStyle", true);
            }
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 4, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Fetches the chat configuration once, relative to the injected HttpClient's base address.
        /// A failure is only logged and leaves chatConfig null; the chat then keeps its loading
        /// text and call-back requests stop at the key check.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                chatConfig = await Http.GetFromJsonAsync<app.prinoria.se.Shared.Models.ChatConfig>("Chat/callbackChatConfig");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to load chat configuration: " + ex.Message);
            }
        }

        [Parameter] public EventCallback<bool> GotFocus { get; set; }
        /// <summary>
        /// Passes the phone field's focus changes on to the parent's GotFocus callback without
        /// awaiting it.
        /// </summary>
        public void HandleGotFocus(bool hasFocus)
        {
            GotFocus.InvokeAsync(hasFocus);
        }

        /// <summary>
        /// Blazor re-renders after the click handler, so the next render shows the phone field and
        /// Skicka button.
        /// </summary>
        private void ShowPhoneInput()
        {
            callbackClicked = true;
        }

        /// <summary>
        /// Runs when Skicka is clicked. It re-validates the current number, requires the customer
        /// key and the company call-back queue key, and posts a form-encoded request with country
        /// code SE to CallbackUrl.
        /// </summary>
        private async Task HandleCallbackRequest()
        {
            ValidatePhoneNumber(userPhoneNumber);
            // Blazor still re-renders after this early return, so the field shows the message that
            // ValidatePhoneNumber just set.
            if (!isValid)
            {
                Console.WriteLine("Validation failed. Submission aborted.");
                return; // Stop execution if validation fails
            }

            // AccessPoint is not checked and is sent as it stands in the configuration.
            if(chatConfig?.CustomerKey == null || chatConfig?.CallbackQueueKeyCompany == null)
            {
                Console.WriteLine("Failed to load puzzel keys", chatConfig);
                return;
            }

            var formData = new Dictionary<string, string>
    {
        { "customerKey", chatConfig.CustomerKey },
        { "accessPoint", chatConfig.AccessPoint},
        { "countryCode", "SE" },
        { "callbackNumber", userPhoneNumber },
        { "queueKey", chatConfig.CallbackQueueKeyCompany}
    };

            // Prepare the POST request
            var content = new FormUrlEncodedContent(formData);

            // Send the POST request to the callback service
            var response = await Http.PostAsync(CallbackUrl, content);

            // Only a success status moves to the thank-you state; otherwise the field keeps the
            // entered number and the Skicka button stays.
            if (response.IsSuccessStatusCode)
            {
                callbackSent = true;
                userPhoneNumber = string.Empty;
                // Requests a re-render so the disabled thank-you button replaces the field.
                StateHasChanged();
            }
            else
            {
                // Log an error message
                Console.WriteLine("CALLBACK ERROR");
            }
        }
        /// <summary>
        /// Both derive only from errorDescription, so an empty description means valid.
        /// </summary>
        public bool isValid => !hasErrorDescription;
        public bool hasErrorDescription => !String.IsNullOrEmpty(errorDescription);

        protected MarkupString ErrorMessage { get; set; }

        /// <summary>
        /// Clears the previous error, runs the validator on the given string and keeps only the
        /// first failure message. For example, "12345" passes NotEmpty but fails MinimumLength and
        /// Matches, so errorDescription becomes the MinimumLength message and the method returns
        /// true.
        /// </summary>
        protected bool ValidatePhoneNumber(string validateString)
        {
            errorDescription = string.Empty;
            if (!hasErrorDescription)
            {
                ValidationResult result = this.Validator.Validate(validateString);
                if (!result.IsValid)
                {
                    // FluentValidation runs each rule in the chain by default, so an empty entry
                    // fails all three and First keeps the NotEmpty message.
                    errorDescription = result.Errors
                        .Select(e => e.ErrorMessage)
                        .First();
                }
            }
            return hasErrorDescription;
        }

        /// <summary>
        /// Wired to the field's ValidationReset; clearing errorDescription makes isValid true, and
        /// StateHasChanged removes the message.
        /// </summary>
        private void ResetValidation()
        {
            errorDescription = string.Empty;
            StateHasChanged();
        }

        private void ToggleBlur()
        {
            this.valOnBlur = !this.valOnBlur;
        }

        /// <summary>
        /// Validates the raw string itself. The pattern accepts +46 or 0 followed by exactly nine
        /// digits, so 0701234567 and +46701234567 pass, while entries with spaces or dashes, such
        /// as 070-123 45 67, fail.
        /// </summary>
        public class TelephoneNumberValidator : AbstractValidator<string>
        {
            public TelephoneNumberValidator()
            {
                RuleFor(reg => reg).NotEmpty().WithMessage("Detta fält är obligatoriskt.")
                   .MinimumLength(6).WithMessage("Ogiltigt mobilnummer.")
                   .Matches("^(?:\\+46|0)[0-9]{9}$", RegexOptions.IgnoreCase).WithMessage("Det krävs ett giltigt mobilnummer.");
            }
        }
    }
}
