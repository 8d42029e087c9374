/*
 * Lets the user pick one TEnum value from a select. It shows the values in Options or, when
 * Options is null or empty, every declared member. Values go to the browser as their names and
 * come back through Enum.Parse, so an option's value has to stay a member name for the round trip
 * to work.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Components.Prinoria.Component.Utils
{
    /// <summary>
    /// Renders a labelled select of enum values. A change writes the chosen value back into
    /// SelectedValue and raises OnValueChanged.
    /// </summary>
    public class EnumPropertyPicker<TEnum> : ComponentBase
    {
        [Parameter]
        public TEnum SelectedValue { get; set; }
        [Parameter]
        public IEnumerable<object> Options { get; set; }
        [Parameter]
        public EventCallback<TEnum> OnValueChanged { get; set; }
        [Parameter]
        public string DisplayName { get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenElement(1, "label");
            builder.AddContent(2, DisplayName);
            builder.CloseElement();

            builder.AddMarkupContent(3, "\r\n    ");

            builder.OpenElement(4, "select");
            // Together with the onchange handler and SetUpdatesAttributeName, this forms a two-way
            // binding: the renderer treats value as updated by the browser whenever onchange
            // fires.
            builder.AddAttribute(5, "value", BindConverter.FormatValue<TEnum>(SelectedValue));
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSelectedValueChanged));
            builder.SetUpdatesAttributeName("value");

            foreach (var option in GetEnumValues())
            {
                builder.OpenElement(7, "option");
                builder.AddAttribute(8, "value", option);
                builder.AddContent(9, option);
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.CloseElement();
        }

        private IEnumerable<TEnum> GetEnumValues()
        {
            // A non-empty Options whose items are not TEnum yields an empty select, because OfType
            // drops them and no fallback to the full enum follows.
            if (Options == null || !Options.Any())
            {
                return Enum.GetValues(typeof(TEnum)).OfType<TEnum>();
            }

            return Options.OfType<TEnum>();
        }

        private async Task OnSelectedValueChanged(ChangeEventArgs e)
        {
            var value = (TEnum)Enum.Parse(typeof(TEnum), e.Value.ToString());
            // Only the component's own copy changes here; the parent learns of it through
            // OnValueChanged, and a later parent render replaces it with the parent's value.
            SelectedValue = value;
            await OnValueChanged.InvokeAsync(value);
        }

        protected override void OnInitialized()
        {
            // Without a value from the parent, starts at the first declared member, or
            // default(TEnum) when the enum has no members.
            if (EqualityComparer<TEnum>.Default.Equals(SelectedValue, default))
                SelectedValue = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().FirstOrDefault();
        }
    }
}
