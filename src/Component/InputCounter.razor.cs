/*
 * Renders a numeric counter field: an optional floating label, a decrement button, a text input
 * showing Value with a " kr" or " %" suffix, an increment button and a tooltip. The component
 * never changes Value itself. Button clicks go to IncrementClick and DecrementClick, and typed
 * text is parsed to an int and reported through OnValueChanged. The parent must therefore pass the
 * new Value back for the display to update.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component

{
    public class InputCounter : ComponentBase
    {

        #region Params

        [Parameter]
        public LabelPosition FloatingLabelPosition { get; set; } = LabelPosition.LabelInside;

        [Parameter]
        public bool IsPercent { get; set; } = false;

        [Parameter]
        public string floatingLabelText { get; set; } = "";

        #endregion

        // Get the string for the value display
        private string KrOrPercentText =>  IsPercent ? " %" : " kr" ;
        public string StrValue
        {
            get {
                // The displayed text is Value passed through SpacingForPrice, with " kr" or
                // " %" appended.
                return Value.SpacingForPrice() + KrOrPercentText;
            }
            set =>  value = Value.ToString();
        }

        /// <summary>
        /// Parses the raw event text without stripping anything, so formatted input such as "12 500
        /// kr" fails to parse and reports 0.
        /// </summary>
        private async Task ValueChanged(ChangeEventArgs e) {
            int valueAsInt = 0;
            int.TryParse(e.Value.ToString(), out valueAsInt);

            await OnValueChanged.InvokeAsync(valueAsInt);
        }

        private async Task ValueChanged(string e)
        {
            // Keeps only digit characters, so "12 500 kr" becomes "12500" and reports 12500; a
            // minus sign is dropped too, so "-5" reports 5.
            e = new string(e.Where(char.IsDigit).ToArray());
            int valueAsInt = 0;
            // If no digits remain or the number exceeds int's range, as with "99999999999",
            // TryParse fails and leaves valueAsInt at 0, so 0 is reported.
            int.TryParse(e, out valueAsInt);

            await OnValueChanged.InvokeAsync(valueAsInt);
        }

        [Parameter]
        public bool ShowToolTip { get; set; }
        [Parameter]
        public string ToolTipMessage { get; set; }

        [Parameter]
        public int Value { get; set; }

        [Parameter]
        public EventCallback<bool> ShowToolTipChanged { get; set; }

        [Parameter]
        public EventCallback<int> OnValueChanged { get; set; }

        [Parameter]
        public EventCallback IncrementClick { get; set; }
        [Parameter]
        public EventCallback DecrementClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "text-field-wrapper input-field-wrapper input-counter-container");
            // LabelAbove puts the label outside the text-field div, LabelInside puts it inside
            // with the hasValue class, and None renders no label.
            if (FloatingLabelPosition == LabelPosition.LabelAbove)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "floating-label label-above");
                builder.AddContent(4, floatingLabelText);
                builder.CloseElement();
            }
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "input-counter-container text-field");
            if (FloatingLabelPosition == LabelPosition.LabelInside)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "floating-label hasValue");
                builder.AddContent(9, floatingLabelText);
                builder.CloseElement();
            }
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "class", "decrement");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DecrementClick));
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n        ");
            builder.OpenElement(14, "input");
            builder.AddAttribute(15, "class", "input-counter");
            // The input shows StrValue, so it displays the formatted text rather than the raw
            // integer.
            builder.AddAttribute(16, "value", BindConverter.FormatValue(StrValue));
            // On change the binder passes the typed string to the string overload of ValueChanged,
            // with StrValue supplied as the binder's existing value.
            builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, RuntimeHelpers.CreateInferredBindSetter<string>(input => ValueChanged(input), StrValue), StrValue));
            // Marks value as the attribute this onchange handler updates, so the renderer keeps
            // the DOM value in sync with user edits on the next diff.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n        ");
            builder.OpenElement(19, "button");
            builder.AddAttribute(20, "class", "increment");
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, IncrementClick));
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n        \r\n        ");
            builder.OpenComponent<ToolTip>(23);
            builder.AddAttribute(24, "IsVisible", ShowToolTip);
            // Visibility flows one way from ShowToolTip; the tooltip's change requests go to
            // ShowToolTipChanged, and closing by clicking outside the tip is turned off.
            builder.AddAttribute(25, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, ShowToolTipChanged));
            builder.AddAttribute(26, "AllowCloseOnOutsideTip", false);
            builder.AddAttribute(27, "ChildContent", (RenderFragment)(tipBuilder =>
            {
                tipBuilder.OpenComponent<FontType>(28);
                tipBuilder.AddAttribute(29, "Style", FontStyle.paragraph);
                tipBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(31, ToolTipMessage);
                }));
                tipBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        public enum LabelPosition
        {
            LabelAbove,
            LabelInside,
            None
        }
    }
}
