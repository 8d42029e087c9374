using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Linq.Expressions;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// A reusable date picker component that utilizes the Radzen library RadzenDatePicker component.
    /// </summary>
    public class DateFieldRadzen<TValue> : ComponentBase
    {
        /// <summary>
        /// An outer wrapper div holds a hover-tracking div, which contains the Radzen picker and a
        /// floating label. The two CloseElement calls at the end close these two divs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "text-field-wrapper input-field-wrapper datepicker-radzen " + UserClasses);


            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "radzen-datepicker text-field " + UserClasses + $" {(_isHovering ? " isHovering " : "")}");
            // Hover styling is never turned on while the picker is read-only.
            __builder.AddAttribute(4, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, e => _isHovering = !ReadOnly));
            __builder.AddAttribute(5, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, e => _isHovering = false));

            __builder.OpenComponent<RadzenDatePicker<TValue>>(6);
            __builder.AddAttribute(7, "AllowClear", AllowClear);
            // TogglePopup is null on the first render. It becomes a script string once the picker
            // reference exists, in OnAfterRender.
            __builder.AddAttribute(8, "onclick", TogglePopup);
            __builder.AddAttribute(9, "Disabled", ReadOnly);
            //If not showtime - only date, if showtime show date & time
            __builder.AddAttribute(10, "DateFormat", ShowTime ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd");
            __builder.AddAttribute(11, "Change", EventCallback.Factory.Create<DateTime?>(this, OnDateChanged));
            __builder.AddAttribute(12, "ParseInput", new Func<string, DateTime?>(ParseDate));
            __builder.AddAttribute(13, "ShowTime", ShowTime);
            __builder.AddAttribute(14, "Min", MinDate);
            __builder.AddAttribute(15, "Max", MaxDate);
            // Value binds through rzValue, so a pick writes Date directly. The parent is told only
            // through the Change handler, OnDateChanged.
            __builder.AddAttribute(16, "Value", rzValue);
            __builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<TValue>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<TValue>(this, __value => rzValue = __value, rzValue)));
            __builder.AddAttribute(18, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<TValue>>)(() => rzValue));
            // Element stays null until the first render completes, so only code from OnAfterRender
            // onward can use it.
            __builder.AddComponentReferenceCapture(19, __value => { Element = (Radzen.Blazor.RadzenDatePicker<TValue>)__value; });
            __builder.CloseComponent();

            __builder.AddMarkupContent(20, "\r\n        ");

            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "floating-label " + _floatinglabelClasses + " ");
            __builder.AddContent(23, floatingLabelText);
            __builder.CloseElement();


            __builder.CloseElement();
            __builder.CloseElement();

        }

        [CascadingParameter]
        private EditContext CurrentEditContext { get; set; }

        /// <summary>
        /// Indicates whether the user is hovering over the date picker.
        /// </summary>
        private bool _isHovering { get; set; } = false;

        /// <summary>
        /// Additional classes to be added to the date picker.
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; } = "";

        /// <summary>
        /// Current selected value of the date picker.
        /// </summary>
        [Parameter]
        public TValue? Date { get; set; }

        [Parameter]
        public EventCallback<TValue> DateChanged { get; set; }

        /// <summary>
        /// Indicates whether the date picker should display a "Clear" button.
        /// </summary>
        [Parameter]
        public bool AllowClear { get; set; } = true;

        /// <summary>
        /// Minimum selectable date for the date picker.
        /// </summary>
        [Parameter]
        public DateTime? MinDate { get; set; } = DateTime.Now.AddYears(-10);

        /// <summary>
        /// Maximum selectable date for the date picker.
        /// </summary>
        [Parameter]
        public DateTime? MaxDate { get; set; } = DateTime.Now.AddYears(5);

        /// <summary>
        /// Indicates whether the date picker is Read Only.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; } = false;

        /// <summary>
        /// Adds a floating label to the date picker that floats above the control as soon as user interacts with the control.
        /// </summary>
        [Parameter]
        public string floatingLabelText { get; set; } = "";

        /// <summary>
        /// If ShowTime is true, the date picker will vdisplay a time picker along with the date picker. Default false.
        /// </summary>
        [Parameter]
        public bool ShowTime { get; set; } = false;

        /// <summary>
        /// Based on whether the component is being hovered on or not, and whether the control has a value.
        /// </summary>
        private string _hasValueClass => (Element?.HasValue ?? false) ? " hasValue" : "";

        /// <summary>
        /// Determines the CSS classes for the floating label.
        /// </summary>
        private string _floatinglabelClasses => $"{(_isHovering ? " isHovering" : "")}{_hasValueClass}";


        /// <summary>
        /// Handles the change event of the date picker.
        /// </summary>
        /// <param name="dateTime">The selected date.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task OnDateChanged(DateTime? dateTime)
        {
            // Only a nullable TValue yields an underlying type to cache. DateTime? gives DateTime,
            // while plain DateTime gives null, so that case is looked up again on each call.
            if (tUnderlyingType == null)
            {
                tUnderlyingType = Nullable.GetUnderlyingType(typeof(TValue));
            }
            // A nullable TValue passes any value through, null included. A non-nullable TValue
            // cannot hold a cleared value, so it gets MinDate instead, or DateTime.MinValue when
            // MinDate is null. With the default MinDate, clearing sets the date ten years before
            // the component was created.
            if (tUnderlyingType != null || dateTime != null)
            {
                await DateChanged.InvokeAsync((TValue)(dateTime == null ? null! : Convert.ChangeType(dateTime, tUnderlyingType ?? typeof(TValue))));
            }
            else
            {
                await DateChanged.InvokeAsync((TValue)Convert.ChangeType(MinDate ?? DateTime.MinValue, typeof(TValue)));
            }
            // Tells the surrounding form, if there is one, that the field changed so its
            // validation reruns.
            CurrentEditContext?.NotifyFieldChanged(Element.FieldIdentifier);

        }

        private Type? tUnderlyingType = null;

        protected override void OnAfterRender(bool firstRender)
        {
            
            if (firstRender)
            {
                // The picker is reachable only after its first render, so the edit context is
                // handed to it here.
                Element.EditContext = CurrentEditContext;

                // Radzen's own calendar button toggles the popup itself, so a click on it is left to Radzen.
                TogglePopup = Element != null ? $"if (!event.target.closest('.rz-datepicker-trigger')) Radzen.togglePopup(this.parentNode, 'popup{Element.UniqueID}');" : "";
                // One extra render applies the TogglePopup click handler. It is limited to
                // firstRender, so it cannot loop.
                StateHasChanged();
            }
        }


        private string? TogglePopup { get; set; }

        /// <summary>
        /// Gets or sets the reference to the Radzen date picker component.
        /// </summary>
        public Radzen.Blazor.RadzenDatePicker<TValue> Element { get; set; }

        /// <summary>
        /// A proxy onto Date, so the picker's two-way binding reads and writes the parameter value
        /// itself.
        /// </summary>
        protected TValue rzValue
        {
            get => Date;
            set => Date = value;
        }



        /// <summary>
        /// Parses the input string into a DateTime value.
        /// </summary>
        /// <param name="input">The input string to parse.</param>
        /// <returns>The parsed DateTime value, or null if the input is null or cannot be parsed.</returns>
        public DateTime? ParseDate(string input)
        {
            // The null provider means the current culture is used. A "/" in a format stands for
            // that culture's date separator, while "-" must appear literally. Input that matches
            // no format, null included, returns null.
            string[] dateFormats = { "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy/MM/dd", "yy-MM-dd", "yy/MM/dd", "yyyyMMdd", "yyMMdd" };

            foreach (var dateFormat in dateFormats)
            {
                if (DateTime.TryParseExact(input, dateFormat, null, System.Globalization.DateTimeStyles.None, out var dateTime))
                {
                    return dateTime;
                }
            }

            return null;
        }

    }
}
