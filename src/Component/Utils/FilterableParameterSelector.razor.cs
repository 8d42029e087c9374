/*
 * Renders a labelled select of arbitrary objects, led by an "All" entry with an empty value. The
 * option list depends on SelectedValue: with nothing chosen, every non-null option shows, and once
 * one is chosen only options of the same runtime type and the same string appear. A pick is
 * matched back to Options by its string and sent through OnValueChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Components.Prinoria.Component.Utils
{
    public class FilterableParameterSelector : ComponentBase
    {
        [Parameter]
        public string DisplayName { get; set; }
        [Parameter]
        public object SelectedValue { get; set; }
        [Parameter]
        public IEnumerable<object> Options { get; set; }
        [Parameter]
        public EventCallback<object> OnValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenElement(1, "label");
            builder.AddContent(2, DisplayName);
            builder.CloseElement();

            builder.AddMarkupContent(3, "\r\n    ");

            builder.OpenElement(4, "select");
            builder.AddAttribute(5, "value", BindConverter.FormatValue<object>(SelectedValue));
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSelectedValueChanged));
            builder.SetUpdatesAttributeName("value");

            builder.OpenElement(7, "option");
            builder.AddAttribute(8, "value");
            builder.AddContent(9, "All");
            builder.CloseElement();

            foreach (var option in GetFilterableValues())
            {
                builder.OpenElement(10, "option");
                // Keying each option by its object lets the diff reuse elements as the list
                // shrinks or grows. Keys must be unique among siblings, so Options must not hold
                // equal values twice.
                builder.SetKey(option);
                builder.AddAttribute(11, "value", option);
                builder.AddContent(12, option);
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.CloseElement();
        }

        private IEnumerable<object> GetFilterableValues()
        {
            if (Options == null || !Options.Any())
            {
                return Enumerable.Empty<object>();
            }

            var baseValues = Options
                .Where(x => x != null && (SelectedValue == null || x.GetType() == SelectedValue.GetType()));

            if (SelectedValue != null)
            {
                // Example: with Options {"a", "b", 3} and SelectedValue "b", only "b" is kept;
                // with SelectedValue null, all three show.
                baseValues = baseValues.Where(x => x.ToString() == SelectedValue.ToString());
            }

            return baseValues;
        }

        /// <summary>
        /// Matching uses ToString, so when two options print the same text the first one in Options
        /// is chosen.
        /// </summary>
        private async Task OnSelectedValueChanged(ChangeEventArgs e)
        {
            // "All" (an empty value) matches no option and clears the selection.
            var value = Options?.FirstOrDefault(x => x?.ToString() == e.Value?.ToString());
            SelectedValue = value;
            await OnValueChanged.InvokeAsync(value);
        }
    }
}
