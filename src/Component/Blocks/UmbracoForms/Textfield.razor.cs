/*
 * A Blazor text input with a hand-written render tree that binds a string Value, can debounce
 * updates, and takes part in an EditContext for validation. Typed text goes through HandleInput
 * into the private _value buffer. Without Debounce it is pushed straight to Value. With Debounce,
 * a 500 ms one-shot timer restarted on every key up pushes it once typing pauses. Blur tells the
 * EditContext about a modified field and sets hasBlurred, which ValidateTextBox reads. CSS class
 * strings are rebuilt on every render from focus, hover, value and validation state, and they
 * style the wrapper, the floating label and the icon area.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Timers;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class TextFieldUmbracoForm : ComponentBase
    {
        /// <summary>
        /// Cascaded from an enclosing form when one exists. When it is null, the valid and invalid
        /// classes come from Value and the IsValid parameter instead, and no field change is ever
        /// reported.
        /// </summary>
        [CascadingParameter] private EditContext CurrentEditContext { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool Debounce { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string Type { get; set; } = "text";
        [Parameter] public string UserClasses { get; set; }
        /// <summary>
        /// These attributes are added to the input before the explicit ones. An explicit attribute
        /// with the same name, such as id or type, therefore replaces the captured one.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public IEnumerable<KeyValuePair<string, object>> AdditionalAttributes { get; set; } //Write unused attributes here
        [Parameter] public bool Required { get; set; } // Indicates that the field is required
        [Parameter] public string CustomRequiredMessage { get; set; } = "";
        [Parameter] public bool Disabled { get; set; } // Disables the field
        [Parameter] public bool ReadOnly { get; set; } = false;
        [Parameter] public string Value
        {
            get => _valueField;
            // Any assignment that differs from the stored text stores it and raises ValueChanged,
            // whether it comes from the parent or from HandleInput and OnUserFinish. The returned
            // task is not awaited. An equal value raises nothing, so binding the same text back
            // does not repeat the callback.
            set
            {
                if (value != _valueField)
                {
                    ValueChanged.InvokeAsync(_valueField = value);
                }
            }
        } // Text of field
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public EventCallback<KeyboardEventArgs> KeyPressed { get; set; } // Delegate for the KeyPressed event
        /// <summary>
        /// When this is null, ValidateTextBox does not filter the value before notifying the form.
        /// </summary>
        [Parameter] public Func<string, bool> ShouldDoValidation { get; set; } = null; // Decides whether a value should be validated
        [Parameter] public Expression<Func<string>> ValueExpression { get; set; } // Delegate for taking parameter value

        private RenderFragment _helpTip = null;
        [Parameter]
        public RenderFragment helptip
        {
            // Returning null while hidden means the render adds no help tip content at all.
            get => helptipVisible ? _helpTip : null;
            set
            {
                _helpTip = value;
            }
        } // Help tip content, shown only when helptipVisible is set
        [Parameter] public bool helptipVisible { get; set; } = true; // specifies whether or not the help tip should be visible
        [Parameter] public string helpTipText { get; set; } = null; // Text shown in a tooltip instead of the help tip content
        [Parameter] public string floatingLabelText { get; set; } = "";
        [Parameter] public RenderFragment floatingLabel { get; set; } = null;
        [Parameter] public bool minimizeFloatingLabel { get; set; } = false;
        [Parameter] public string placeHolderText { get; set; } = ""; // Text for placeholder
        [Parameter] public string validationImageUrl { get; set; } = ""; // Location of "valid" image
        [Parameter] public RenderFragment CustomError { get; set; }
        [Parameter] public bool IsValid { get; set; } = true; // true if the validation dont give an error
        [Parameter] public string iconImageUrl { get; set; } = ""; // path to an image in the textbox
        /// <summary>
        /// HandleBlur sets this, and ValidateTextBox clears it after notifying the form.
        /// </summary>
        [Parameter] public bool hasBlurred { get; set; } = false;

        [Parameter] public EventCallback onblur { get; set; }
        [Parameter] public EventCallback<string> TextChangedOnDebounceCallback { get; set; }
        [Parameter] public EventCallback<bool> EnterKeyPressed { get; set; }
        [Parameter] public EventCallback<bool> GotFocus { get; set; }

        /// <summary>
        /// True only after HandleInput sees text that differs from the buffer. NotifyFieldChanged
        /// and the debounced push both depend on it, and OnUserFinish clears it.
        /// </summary>
        private bool _isModified = false;
        private bool _isFocused { get; set; } = false;
        private bool _isHovering { get; set; } = false;
        private FieldIdentifier _fieldIdentifier;
        private bool _showValidation;
        private System.Timers.Timer debounceTimer;
        /// <summary>
        /// The working copy of the typed text, kept apart from _valueField, which backs Value. With
        /// Debounce on, the two differ until the timer fires.
        /// </summary>
        private string _value;
        private string _valueField;

        [Parameter] public string InputAriaLabel { get; set; } = "";

        private string _disabledClassText => Disabled ? "disabled" : "";

        private string _fieldCssClasses
        {
            get
            {
                // If FieldCssClass throws, all form-derived classes drop to an empty string. With
                // no form, the null from ?. joins the value class as empty text, so Value "abc"
                // gives " hasValue".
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

        private bool _hasFloatingLabelText => !string.IsNullOrWhiteSpace(floatingLabelText) || floatingLabel != null;

        private string _minimizeFloatingLabel => minimizeFloatingLabel ? " minimizedAlways" : "";

        private string _hideFloatingLabelClass => !_hasFloatingLabelText ? " noFloatingLabelText " : "";

        private string _floatinglabelClasses => (iconImageUrl != "" ? " Has-Icon" : "") + (_isHovering ? " isHovering" : "") + (_isFocused ? " isFocused" : "") + _hasValueClass + _hideFloatingLabelClass + _minimizeFloatingLabel;

        private string _hasValueClass => string.IsNullOrEmpty(Value) ? "" : " hasValue";

        /// <summary>
        /// Applies only without a form, for any Value other than the empty string.
        /// </summary>
        private string _validClass => CurrentEditContext == null && Value != "" ? " valid " : "";

        private string _inValidClass => CurrentEditContext == null && !IsValid ? " invalid " : "";

        /// <summary>
        /// Adds "modified" unless the form's classes already contain it, so the word is not emitted
        /// twice.
        /// </summary>
        private string _modifiedClass => !_fieldCssClasses.Contains("modified") && Value != "" ? "modified" : "";

        /// <summary>
        /// Writes only the buffer. It changes the baseline HandleInput compares against and the
        /// text checked on first render, but it does not set _isModified or raise ValueChanged.
        /// </summary>
        public void SetValue(string value)
        {
            _value = value;
        }

        protected override void OnInitialized()
        {
            // Without a ValueExpression the identifier stays default and has no field name, so
            // NotifyFieldChanged never reaches the form.
            if (ValueExpression != null) _fieldIdentifier = FieldIdentifier.Create(ValueExpression);
            debounceTimer = new System.Timers.Timer(500);
            debounceTimer.Elapsed += OnUserFinish;
            // One fire per Start, so the handler runs once after each pause in typing rather than
            // every 500 ms.
            debounceTimer.AutoReset = false;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs once, on the first render, against whatever SetValue or earlier input put
                // in the buffer.
                if (_value != "")
                {
                    ValidateTextBox(_value);
                }
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        private void ValidateTextBox(string textBoxValue)
        {
            // The form is notified only after a blur and when the optional predicate accepts the
            // text. Otherwise a required field just records whether the text is blank.
            if (CurrentEditContext != null && hasBlurred && (ShouldDoValidation == null || ShouldDoValidation(textBoxValue)))
            {
                NotifyFieldChanged();
                hasBlurred = false;
            }
            else if (Required)
            {
                _showValidation = string.IsNullOrWhiteSpace(textBoxValue);
            }
        }

        private void HandleInput(ChangeEventArgs args)
        {
            // The browser's input value, converted to text, becomes the candidate buffer.
            string newValue = args.Value.ToString();
            _isModified = false;
            if (_value != newValue)
            {
                _isModified = true;
                _value = newValue;
                // Without Debounce every keystroke updates Value and raises ValueChanged at once.
                if (!Debounce) Value = _value;
            }
        }

        private void HandleBlur(FocusEventArgs args)
        {
            // The field is notified before hasBlurred is set, so a later ValidateTextBox call acts
            // on this blur only if the field was modified.
            NotifyFieldChanged();
            hasBlurred = true;
            onblur.InvokeAsync();
        }

        private void NotifyFieldChanged()
        {
            if (_isModified && CurrentEditContext != null && !string.IsNullOrWhiteSpace(_fieldIdentifier.FieldName))
            {
                CurrentEditContext.NotifyFieldChanged(_fieldIdentifier);
            }
        }

        private void HandleKeyUp(KeyboardEventArgs e)
        {
            // Stopping and starting again restarts the 500 ms window. Key ups at 0, 300 and 600 ms
            // give a single fire at about 1100 ms.
            debounceTimer.Stop();
            if (Debounce)
            {
                debounceTimer.Start();
            }
            else
            {
                // KeyPressed is raised only when not debouncing. The Enter check below runs in
                // both modes.
                KeyPressed.InvokeAsync(e);
            }
            if (e.Code.ToLower() == "enter")
            {
                // Compared in lower case, so the key code "Enter" matches.
                EnterKeyPressed.InvokeAsync(true);
            }
        }

        private void HandleGotFocus(bool hasFocus)
        {
            _isFocused = hasFocus;
            GotFocus.InvokeAsync(hasFocus);
        }

        private void OnUserFinish(object source, ElapsedEventArgs e)
        {
            // Elapsed runs on a timer thread, so InvokeAsync moves the work onto the component's
            // dispatcher. That lets Value, the callback and StateHasChanged run in the renderer's
            // context.
            InvokeAsync(async () =>
            {
                if (_isModified)
                {
                    Value = _value;
                    await TextChangedOnDebounceCallback.InvokeAsync(_value);
                    StateHasChanged();
                    // Cleared after the callback, so a fire with no new input does nothing.
                    _isModified = false;
                }
            });
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Sequence numbers are constants tied to each call site, so the renderer can match
            // frames between renders. They need not be in order, as the input's 28–44 shows.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "text-field-wrapper input-field-wrapper " + _disabledClassText);
			__builder.OpenElement(2, "div");
            __builder.AddAttribute( 3, "class", "text-field " + _fieldCssClasses + " " + _validClass + " " + _inValidClass + " " + _modifiedClass + "  " + _disabledClassText + "  " + UserClasses + "\r\n    " + (_isFocused
                ? " isFocused "
                : "") + " " + (_isHovering ? " isHovering " : "") + " " + (!_hasFloatingLabelText ? " noFloatingLabelText " : ""));
            // focusin and focusout bubble, so focus moving into or out of the inner input toggles
            // _isFocused on this wrapper. Disabled blocks only the focused state, not its removal.
            __builder.AddAttribute(4, "onfocusin", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, ( e) =>
                {
                    if (!Disabled) HandleGotFocus(true);
                }
            ));
            __builder.AddAttribute(5, "onfocusout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, ( e) =>
                                        HandleGotFocus(false)   
            ));
            __builder.AddAttribute(6, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ( e) =>
                {
                    if (!Disabled) _isHovering = true;
                }
            ));
            __builder.AddAttribute(7, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ( e) =>
                                        _isHovering = false
                                        ));
			__builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "textbox-text-container");
            __builder.AddContent(10, ChildContent);
            __builder.CloseElement();
            __builder.OpenElement(11, "input");
            // Added first so that the explicit attributes below take priority over captured ones
            // with the same name.
            __builder.AddMultipleAttributes(28, AdditionalAttributes);
            __builder.AddAttribute(29, "type", Type);
            __builder.AddAttribute(30, "id", Id);
            __builder.AddAttribute(31, "class", "text");
            __builder.AddAttribute(32, "name", Id);
            __builder.AddAttribute(33, "data-umb", Id);
            // Browser input is capped at 255 characters whatever the caller passes.
            __builder.AddAttribute(34, "maxlength", "255");
            __builder.AddAttribute(35, "value", Value);
            __builder.AddAttribute(36, "aria-required", Required ? "true" : "false");
            // Points to an element whose id is Id plus "_description". That element is expected to
            // exist outside this component.
            __builder.AddAttribute(37, "aria-describedby", Id + "_description");
            __builder.AddAttribute(38, "placeholder", placeHolderText);
            __builder.AddAttribute(39, "aria-label", InputAriaLabel);
            __builder.AddAttribute(40, "disabled", Disabled);
            __builder.AddAttribute(41, "readonly", ReadOnly);
            __builder.AddAttribute(42, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, HandleInput));
            __builder.AddAttribute(43, "onblur", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, HandleBlur));
            __builder.AddAttribute(44, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, HandleKeyUp));
            __builder.CloseElement();
			__builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "floating-label " + _floatinglabelClasses + " " + _inValidClass + "");
            // A label fragment takes priority over floatingLabelText when both are given.
            if (floatingLabel != null)
            {
                __builder.AddContent(14, floatingLabel);
            }
            else
            {
                __builder.AddContent(15, floatingLabelText);
            }
            __builder.CloseElement();
            if (iconImageUrl != "")
            {
                __builder.OpenElement(16, "img");
                __builder.AddAttribute(17, "class", "icon-image");
                __builder.AddAttribute(18, "src", iconImageUrl);
                __builder.CloseElement();
            }
            // The match needs the leading space. It holds for " valid " from _validClass's sibling
            // logic only if it appears in the form classes, such as "modified valid", and not when
            // "valid" starts the string.
            if (validationImageUrl != "" && _fieldCssClasses.Contains(" valid"))
            {
                __builder.OpenElement(19, "img");
                __builder.AddAttribute(20, "class", "validation-image");
                __builder.AddAttribute(21, "src", validationImageUrl);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            // The icon and help tip area is left out of the render tree entirely while the field
            // has focus.
            if (!_isFocused)
            {
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "icons " + _fieldCssClasses + " " + _validClass + " " + _inValidClass + " " + _modifiedClass);
                // A non-empty helpTipText shows a ToolTip instead, and the helptip fragment is
                // then ignored.
                if (!string.IsNullOrEmpty(helpTipText))
                {
                    __builder.OpenComponent<ToolTip>(24);
                    __builder.AddAttribute(25, "FontTypeText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(helpTipText));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.AddContent(26, helptip);
                }
                __builder.CloseElement();
            }
            // Rendered after the inner field but still inside the outer wrapper.
            __builder.AddContent(27, CustomError);
            __builder.CloseElement();
        }
    }
}
