/*
 * A Blazor text input that renders an input, or a textarea when UserClasses contains "text-area",
 * with a floating label, optional icon, validation image, help tip and error content. Typed text
 * is trimmed into _value and then copied to Value, which raises ValueChanged. The copy happens at
 * once, or with Debounce set, 500 ms after the last key-up via a single-shot timer. Once the field
 * has been modified, edits are reported to a cascading EditContext, and the CSS classes are
 * rebuilt on each render from IsValid, Value, focus and hover. Inputs of Type "tel" have their
 * text filtered to digits by a JavaScript function.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
namespace Components.Prinoria.Component
{
    public class TextField : ComponentBase
    {
        private bool _showValidation;
        /// <summary>
        /// Single-shot 500 ms timer created in OnInitialized and restarted on each key-up when
        /// Debounce is set; its Elapsed event is raised on a thread-pool thread, not the
        /// renderer's.
        /// </summary>
        private System.Timers.Timer debounceTimer;
        /// <summary>
        /// Latest trimmed text from the user, or from SetValue; while debouncing it holds text that
        /// has not yet reached Value.
        /// </summary>
        private string _value;
        private string _valueField;
        private string _initialValue;
        /// <summary>
        /// Null when the component is not inside an EditForm; every use checks for that.
        /// </summary>
        [CascadingParameter]
        EditContext? CurrentEditContext { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public bool Debounce { get; set; }
        [Parameter]
        public string Id { get; set; }
        [Parameter]
        public string UserClasses { get; set; }
        [Parameter(CaptureUnmatchedValues = true)]
        public IEnumerable<KeyValuePair<string, object>> AdditionalAttributes { get; set; }
        [Parameter]
        public bool Required { get; set; }
        [Parameter]
        public bool Disabled { get; set; }
        private string _disabledClassText => Disabled ? "disabled" : "";
        private FieldIdentifier _fieldIdentifier;
        /// <summary>
        /// Joins the EditContext's class for this field with " hasValue"; with no EditContext the
        /// null-conditional yields null, so only the hasValue part remains. Any exception from the
        /// EditContext gives an empty string.
        /// </summary>
        private string _fieldCssClasses
        {
            get
            {
                try
                {
                    return CurrentEditContext?.FieldCssClass(_fieldIdentifier) + _hasValueClass;

                }
                catch
                {
                    return "";
                }
            }

        }
        [Parameter]
        public string Value {
            get 
            {
                return _valueField;
            } 
            set
            {
                // Only a changed value is stored and reported. ValueChanged is started but not
                // awaited. Blazor assigns parameters through this setter, so a new value from the
                // parent also raises ValueChanged.
                if (value != _valueField)
                {
                    _ = ValueChanged.InvokeAsync(_valueField = value);
                }
            } 
        }
        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }
        [Parameter]
        public EventCallback<KeyboardEventArgs> KeyPressed { get; set; }
        [Parameter]
        public Func<string, bool> ShouldDoValidation { get; set; }
        [Parameter]
        public Expression<Func<string>> ValueExpression { get; set; }
        private RenderFragment _helpTip = null;
        [Parameter]
        public RenderFragment helptip
        {
            // Returns null while helptipVisible is false, which makes the help-tip block in
            // BuildRenderTree skip the fragment.
            get
            {
                return helptipVisible ? _helpTip : null;
            }
            set
            {
                _helpTip = value;
            }
        }
        [Parameter]
        public bool helptipVisible { get; set; } = true;
        [Parameter]
        public string helpTipText { get; set; } = null;
        [Parameter]
        public string floatingLabelText { get; set; } = "";
        [Parameter]
        public RenderFragment floatingLabel { get; set; } = null;
        [Parameter]
        public bool minimizeFloatingLabel { get; set; } = false;
        [Parameter]
        public string Type { get; set; } = "text";
        [Parameter]
        public string CustomRequiredMessage { get; set; } = "";
        [Parameter]
        public bool ReadOnly { get; set; } = false;
        [Parameter]
        public bool IgnorePresentAsValid { get; set; } = false;
        [Parameter]
        public bool searchIcon{ get; set; } = false;
        [Parameter]
        public string placeHolderText { get; set; } = "";
        [Parameter]
        public string validationImageUrl { get; set; } = "";
        [Parameter]
        public bool IsValid { get; set; } = true;
        /// <summary>
        /// Example: IsValid true, _isModified true, ValidateAfterBlur false, hasBlurred false and
        /// Value "" gives false, so the field gets " invalid ". The same state with Value "abc"
        /// gives true.
        /// </summary>
        protected bool PresentAsValid => IsValid && (!(_isModified && !ValidateAfterBlur && !hasBlurred) || !string.IsNullOrWhiteSpace(Value));
        [Parameter]
        public bool ValidateAfterBlur { get; set; } = false;
        [Parameter]
        public string iconImageUrl { get; set; } = "";

        /// <summary>
        /// Passed in, but also set by HandleBlur and cleared by ValidateTextBox after a validation
        /// pass.
        /// </summary>
        [Parameter]
        public bool hasBlurred { get; set; } = false;
        [Parameter]
        public string InputAriaLabel { get; set;  }= "";
        [Parameter]
        public bool IgnoreBlur { get; set; }= false;
        [Parameter]
        public RenderFragment<TextField> CustomErrorWithContext { get; set; }
        [Parameter]
        public RenderFragment CustomError { get; set; }

        // Flag to precent unnecessary renders and validation 
        bool _isModified = false;
        // Set by each edit and cleared once the debounce has handed the text on.
        bool _hasUnreportedText = false;

        bool _isFocused { get; set; } = false;
        bool _isHovering { get; set; } = false;
        protected override void OnInitialized()
        {
            // Without a ValueExpression the identifier stays default, and NotifyFieldChanged then
            // reports nothing because the FieldName is blank.
            if (ValueExpression != null) _fieldIdentifier = FieldIdentifier.Create(ValueExpression);
            debounceTimer = new System.Timers.Timer(500); // 500 milliseconds
            debounceTimer.Elapsed += OnUserFinish;
            // Each Start therefore produces at most one Elapsed, and HandleKeyUp restarts the
            // countdown on every key.
            debounceTimer.AutoReset = false; // Set to false, the timer will only elapse once
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // _value is null unless SetValue ran first, and null differs from "".
                // ValidateTextBox then treats the text as blank and does nothing unless Required
                // is set. _isModified is still false, so no EditContext notification goes out.
                if (_value != "")
                {
                    //do not set modified value because it should not be marked as modified
                    ValidateTextBox(_value);
                }
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// The textarea and input branches use separate sequence ranges (17–29 and 30–43), so the
        /// diff never mistakes one element for the other.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "text-field-wrapper input-field-wrapper " + _disabledClassText);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "text-field " + _fieldCssClasses + " " + _validClass + " " + _inValidClass + " " + _modifiedClass + "  " + _disabledClassText + "  " + UserClasses + "\r\n    "
                + (_isFocused ? " isFocused " : "") + " " + (_isHovering ? " isHovering " : "") + " " + (!_hasFloatingLabelText ? " noFloatingLabelText " : ""));
            // focusin and focusout bubble from the inner input to this div. Disabled blocks only
            // the entering events, and focusout and mouseout always clear the flags.
            builder.AddAttribute(4, "onfocusin", EventCallback.Factory.Create<FocusEventArgs>(this, e =>
            {
                if (!Disabled)
                {
                    HandleGotFocus(true);
                }
            }));
            builder.AddAttribute(5, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, e => { HandleGotFocus(false); }));
            builder.AddAttribute(6, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
            {
                if (!Disabled)
                {
                    _isHovering = true;
                }
            }));
            builder.AddAttribute(7, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, e => { _isHovering = false; }));

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "textbox-text-container");
            builder.AddContent(10, ChildContent);
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n\r\n        ");

            builder.OpenElement(12, "label");
            builder.AddAttribute(13, "class", "floating-label " + _floatinglabelClasses + " " + _inValidClass);
            builder.AddAttribute(14, "for", Id);
            if (floatingLabel != null)
            {
                builder.AddContent(15, floatingLabel);
            }
            else
            {
                builder.AddContent(16, floatingLabelText);
            }
            builder.CloseElement();

            // Uses UserClasses plus icon and floating-label modifiers; the wrapper's validation
            // classes are not included.
            string inputClasses = UserClasses + " " + (iconImageUrl != "" ? "Has-Icon" : "") + " " + _hideFloatingLabelClass + " " + _minimizeFloatingLabel;
            if (UserClasses != null && UserClasses.Contains("text-area"))
            {
                builder.OpenElement(17, "textarea");
                builder.AddAttribute(18, "type", Type);
                builder.AddAttribute(19, "id", Id);
                builder.AddAttribute(20, "class", inputClasses);
                // Blazor keeps the last value written for an attribute name, so these extra
                // attributes override id and class but are overridden by disabled, the handlers,
                // placeholder and readonly.
                builder.AddMultipleAttributes(21, AdditionalAttributes);
                builder.AddAttribute(22, "disabled", Disabled);
                // The textarea always goes through HandleInput, even when Type is "tel".
                builder.AddAttribute(23, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleInput));
                builder.AddAttribute(24, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyUp));
                builder.AddAttribute(25, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleBlur));
                builder.AddAttribute(26, "placeholder", placeHolderText);
                builder.AddAttribute(27, "readonly", ReadOnly);
                builder.AddElementReferenceCapture(28, element => inputElementTextArea = element);
                builder.AddContent(29, Value);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(30, "input");
                builder.AddAttribute(31, "type", Type);
                builder.AddAttribute(32, "id", Id);
                builder.AddAttribute(33, "value", Value);
                builder.AddAttribute(34, "class", inputClasses);
                builder.AddMultipleAttributes(35, AdditionalAttributes);
                builder.AddAttribute(36, "disabled", Disabled);
                // Only "tel" inputs go through the JavaScript digit filter. All other types use
                // HandleInput.
                builder.AddAttribute(37, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, new Func<ChangeEventArgs, Task>(async e =>
                {
                    if (Type == "tel")
                    {
                        await HandleUserInput(e);
                    }
                    else
                    {
                        HandleInput(e);
                    }
                })));
                builder.AddAttribute(38, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyUp));
                builder.AddAttribute(39, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleBlur));
                builder.AddAttribute(40, "placeholder", placeHolderText);
                builder.AddAttribute(41, "readonly", ReadOnly);
                builder.AddAttribute(42, "aria-label", InputAriaLabel);
                builder.AddElementReferenceCapture(43, element => inputElement = element);
                builder.CloseElement();
            }

            if (iconImageUrl != "")
            {
                builder.OpenElement(44, "img");
                builder.AddAttribute(45, "class", "icon-image");
                builder.AddAttribute(46, "src", iconImageUrl);
                builder.CloseElement();
            }
            // " valid" can only come from the EditContext's field class, so without an EditContext
            // this image never renders.
            if (validationImageUrl != "" && _fieldCssClasses.Contains(" valid"))
            {
                builder.OpenElement(47, "img");
                builder.AddAttribute(48, "class", "validation-image");
                builder.AddAttribute(49, "src", validationImageUrl);
                builder.CloseElement();
            }
            builder.CloseElement();

            // When both are given, helpTipText wins and is shown through a ToolTip component
            // instead of the helptip fragment.
            if (!string.IsNullOrEmpty(helpTipText) || helptip != null)
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "icons " + _fieldCssClasses + " " + _validClass + " " + _inValidClass + " " + _modifiedClass);
                if (!string.IsNullOrEmpty(helpTipText))
                {
                    builder.OpenComponent<ToolTip>(52);
                    builder.AddAttribute(53, "FontTypeText", helpTipText);
                    builder.CloseComponent();
                }
                else
                {
                    builder.AddContent(54, helptip);
                }
                builder.CloseElement();
            }
            if (searchIcon)
            {
                builder.AddMarkupContent(55, "<div class=\"icons\"></div>");
            }
            // CustomError renders whenever there is an EditContext or no CustomErrorWithContext.
            // The context-bound error renders only outside an EditContext and only while IsValid
            // is false.
            if (CurrentEditContext != null || CustomErrorWithContext == null)
            {
                builder.AddContent(56, CustomError);
            }
            else if (!IsValid)
            {
                builder.AddContent(57, CustomErrorWithContext(this));
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Sets only _value: no render, no ValueChanged and no change to Value.
        /// </summary>
        public void SetValue(string value)
        {
            _value = value;
        }



        /// <summary>
        /// Runs only when three gates pass: after-blur mode needs hasBlurred, the optional
        /// ShouldDoValidation predicate must accept the text, and blank text is skipped for a
        /// non-required, unmodified field. Example: Required false, _isModified false, text "  "
        /// stops at the third gate. Passing all gates also clears hasBlurred, so the next
        /// after-blur validation needs a new blur.
        /// </summary>
        private void ValidateTextBox(string textBoxValue)
        {
            // If no attempt has been made to validate yet, or if it has become valid
            if ((!ValidateAfterBlur || hasBlurred) && (ShouldDoValidation == null || ShouldDoValidation(textBoxValue)) && (!(string.IsNullOrWhiteSpace(textBoxValue) && !Required) || _isModified))
            {
                // check if changed and notify to force UI changes
                // notify before isValid below is used
                NotifyFieldChanged();
                hasBlurred = false;
                _showValidation = (Required && string.IsNullOrWhiteSpace(textBoxValue));

            }
        }
        [Parameter]
        public EventCallback onblur { get; set; }
        [Parameter]
        public EventCallback ValidationReset { get; set; } 
        private void HandleInput(ChangeEventArgs args)
        {
            // Value therefore never keeps leading or trailing whitespace from the typed text.
            string tempValue = args.Value.ToString().Trim();
            // _isModified lets the EditContext be notified, and _hasUnreportedText lets the next
            // debounce elapse or Enter push the text.
            _isModified = _hasUnreportedText = true;
            _value = tempValue;

            if (!Debounce)
            {
                Value = _value;
            }
            // this should only be done if input is done before onblur; it runs after the model
            // has the new text, so the field's message follows the text as it is now.
            if (!ValidateAfterBlur)
                ValidateTextBox(tempValue);

        }
        /// <summary>
        /// Nothing happens until the user has edited the field. Empty text resets IsValid locally
        /// and raises ValidationReset, while non-empty text is reported and validated. onblur is
        /// raised in both cases.
        /// </summary>
        private void HandleBlur(FocusEventArgs args)
        {
            //Ignore onblur event for certain components
            if (IgnoreBlur)
            {
                return;
            }
            if (_isModified)
            {
                // Satisfies the ValidateAfterBlur gate in ValidateTextBox for this pass.
                hasBlurred = true;

                if (!string.IsNullOrEmpty(Value))
                {
                    //manual validation since OnBlur removed
                    //check if changed and notify to force UI changes
                    NotifyFieldChanged();
                    ValidateTextBox(Value);

                }
                else
                {
                    // IsValid is a parameter, so a value the parent passes replaces this
                    // assignment the next time parameters are set.
                    IsValid = true;
                    StateHasChanged();
                    ValidationReset.InvokeAsync();
                }
                //inform any outside result about blur event
                onblur.InvokeAsync();
            }
        }
        // If the component is wrapped in an EditForm this will notify other components surounding the contect. (Like NavigationLocks)
        private void NotifyFieldChanged()
        {
            // All three are needed: an edit by the user, an enclosing EditContext, and a field
            // name, which exists only when ValueExpression was supplied.
            if (_isModified && CurrentEditContext != null && !string.IsNullOrWhiteSpace(_fieldIdentifier.FieldName))
            {
                CurrentEditContext.NotifyFieldChanged(_fieldIdentifier);
            }
        }

        [Parameter]
        public EventCallback<string> TextChangedOnDebounceCallback { get; set; }
        [Parameter]
        public EventCallback<bool> EnterKeyPressed { get; set; }
        private async Task HandleKeyUp(KeyboardEventArgs e)
        {
            // Stopping and then starting restarts the 500 ms countdown, so the text is handed on
            // 500 ms after the last key-up. With Debounce set, KeyPressed is never raised.
            debounceTimer.Stop();
            if (Debounce)
            {
                debounceTimer.Start();
            }
            else
            {
                KeyPressed.InvokeAsync(e);
            }
            // Code is compared in lower case, so only a Code of "Enter" matches here.
            if (e.Code?.ToLower() == "enter")
            {
                // The pending debounced text is handed on before Enter is reported.
                if (Debounce)
                {
                    // The timer is stopped so the pending text is not handed on a second time
                    // after Enter has already pushed it.
                    debounceTimer.Stop();
                    await HandOnText();
                }
                await EnterKeyPressed.InvokeAsync(true);
            }
        }
        [Parameter]
        public EventCallback<bool> GotFocus { get; set; }
        private void HandleGotFocus(bool hasFocus)
        {
            _isFocused = hasFocus;
            // Not awaited; the parent is told of both gaining and losing focus.
            GotFocus.InvokeAsync(hasFocus);
        }
        /// <summary>
        /// Runs on the timer's thread, so the work is queued onto the component's dispatcher
        /// through InvokeAsync.
        /// </summary>
        private void OnUserFinish(Object source, System.Timers.ElapsedEventArgs e)
        {
            //Lambda runs from Timer's Thread, need to invoke from UI Thread
            InvokeAsync(HandOnText);

        }
        private async Task HandOnText()
        {
            // _isModified is false while a "tel" input awaits its JavaScript filter, so an elapse
            // during that call does nothing.
            if (_isModified && _hasUnreportedText)
            {
                // The Value setter raises ValueChanged only if the text differs.
                // TextChangedOnDebounceCallback fires after it either way.
                Value = _value;
                await TextChangedOnDebounceCallback.InvokeAsync(_value);
                StateHasChanged();
                // Reset after reporting, so a later elapse without new input does nothing, while
                // _isModified stays set for the blur's validation and onblur.
                _hasUnreportedText = false;
            }
        }
        /// <summary>
        /// A fragment counts as label text even when floatingLabelText is blank.
        /// </summary>
        private bool _hasFloatingLabelText => !string.IsNullOrWhiteSpace(floatingLabelText) || floatingLabel != null;
        private string _minimizeFloatingLabel => minimizeFloatingLabel ? " minimizedAlways" : "";
        private string _hideFloatingLabelClass => !_hasFloatingLabelText ? " noFloatingLabelText " : "";
        private string _floatinglabelClasses => (iconImageUrl != "" ? " Has-Icon" : "") + (_isHovering ? " isHovering" : "") + (_isFocused ? " isFocused" : "") + _hasValueClass + _hideFloatingLabelClass + _minimizeFloatingLabel;
        private string _hasValueClass => string.IsNullOrEmpty(Value) ?  "" : " hasValue";
        /// <summary>
        /// Needs IsValid and non-blank text. Blank text gets neither " valid " nor, unless
        /// PresentAsValid fails, " invalid ".
        /// </summary>
        private string _validClass => (IsValid && !string.IsNullOrWhiteSpace(Value) ? " valid " : "");
        private string _inValidClass => (!IgnorePresentAsValid && !PresentAsValid ? " invalid " : "");
        /// <summary>
        /// Adds "modified" only when the EditContext's class lacks it, so the word is not repeated.
        /// </summary>
        private string _modifiedClass => (!_fieldCssClasses.Contains("modified") && Value != "" ? "modified" : "");
        /// <summary>
        /// Input handler for phone number fields that only accepts digits
        /// </summary>
        /// <param name="e"></param>
        private async Task HandleUserInput(ChangeEventArgs e)
        {
            // _value takes the string returned by removeNonDigitCharacters, which is called with
            // the input element, rather than this event text. Unlike HandleInput, no
            // ValidateTextBox call follows.
            var newValue = e.Value.ToString().Trim();

            // Stays false while the JavaScript call is awaited, so a blur or debounce elapse
            // arriving in that time is ignored by HandleBlur and HandOnText.
            _isModified = false;

            //Received the filtered string
            string cleanedValue = await JSRuntime.InvokeAsync<string>("removeNonDigitCharacters", inputElement);
            _isModified = _hasUnreportedText = true;

            //Setting the Component's value to the filtered value
            _value = cleanedValue;

            if (!Debounce)
            {
                Value = _value;
            }

            //Re-render the UI
            StateHasChanged();
        }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        private ElementReference inputElement { get; set; }
        private ElementReference inputElementTextArea { get; set; }
        /// <summary>
        /// Focuses whichever element has been captured by a render. A default ElementReference
        /// means that branch was never rendered.
        /// </summary>
        public async Task SetFocus()
        {
            if (!inputElement.Equals(default(ElementReference)))
            {
                await inputElement.FocusAsync();
            }
            if (!inputElementTextArea.Equals(default(ElementReference)))
            {
                await inputElementTextArea.FocusAsync();
            }
        }
    }
}
