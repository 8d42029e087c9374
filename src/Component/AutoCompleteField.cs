/*
 * Wraps SelectList as a filterable autocomplete: filtering is always on, the autocomplete class is
 * appended to UserClasses, and the templates, filter selector, text-change function and focus
 * callback pass through unchanged. When SelectList reports a pick, HandleSelected stores it,
 * notifies the two-way binding through SelectedValueChanged, then raises OnSelectValue and
 * re-renders, awaiting each step in that order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component
{
    public class AutoCompleteField<TItem> : ComponentBase
    {
        /// <summary>
        /// Backing store for SelectedValue; the parameter setter writes it on each parent render,
        /// and HandleSelected writes it on a pick.
        /// </summary>
        private TItem _selectedValue;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<SelectList<TItem>>(0);
            __builder.AddAttribute(1, "NothingSelectedDefaultText", NothingSelectedDefaultText);
            __builder.AddAttribute(2, "IsFilterable", true);
            __builder.AddAttribute(3, "FilterSelector", FilterSelector);
            __builder.AddAttribute(4, "SelectionData", (IEnumerable<TItem>)SelectionData);
            __builder.AddAttribute(5, "SelectedValue", SelectedValue);
            __builder.AddAttribute(6, "FilterTextBoxUpdated", TextChanged);
            // Picks are routed through HandleSelected rather than straight to OnSelectValue, so
            // the local value and the bound value are updated first.
            __builder.AddAttribute(7, "OnSelectValue", EventCallback.Factory.Create<TItem>(this, HandleSelected));
            __builder.AddAttribute(8, "GotFocus", EventCallback.Factory.Create<bool>(this, GotFocus));
            // A null UserClasses yields just " autocomplete", since string concatenation treats
            // null as empty.
            __builder.AddAttribute(9, "UserClasses", UserClasses + " autocomplete");
            // Each option is drawn with the caller's SelectItem template for that item.
            __builder.AddAttribute(10, "SelectItem", new RenderFragment<TItem>(context => __builder2 =>
            {
                __builder2.AddContent(11, SelectItem(context));
            }));
            __builder.AddAttribute(12, "NoFilterResults", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(13, NoFilterResults);
            }));
            __builder.AddAttribute(14, "CustomError", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(15, CustomError);
            }));
            __builder.CloseComponent();
        }

        [Parameter]
        public RenderFragment<TItem> SelectItem { get; set; }

        [Parameter]
        public RenderFragment NothingSelectedDefaultText { get; set; }

        [Parameter]
        public RenderFragment NoFilterResults { get; set; }
        [Parameter]
        public Func<TItem, string> FilterSelector { get; set; }

        [Parameter]
        public EventCallback<TItem> OnSelectValue { get; set; }

        [Parameter]
        public string UserClasses { get; set; }


        /// <summary>
        /// Assignments only store the value; SelectedValueChanged is fired and awaited from
        /// HandleSelected when the user makes a pick.
        /// </summary>
        [Parameter]
        public TItem SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                _selectedValue = value;
            }
        }

        [Parameter]
        public EventCallback<TItem> SelectedValueChanged { get; set; }

        [Parameter]
        public Func<string, Task<string>> TextChanged { get; set; }

        [Parameter]
        public EventCallback<bool> GotFocus { get; set; }

        /// <summary>
        /// SelectedValueChanged is awaited before OnSelectValue, so a handler of the latter sees
        /// the parent's bound value already updated; StateHasChanged then re-renders with the new
        /// selection.
        /// </summary>
        private async Task HandleSelected(TItem item)
        {
            SelectedValue = item;
            await SelectedValueChanged.InvokeAsync(item);
            await OnSelectValue.InvokeAsync(item);

            StateHasChanged();
        }

        [Parameter]
        public RenderFragment CustomError { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public List<TItem> SelectionData { get; set; } = new();
    }
}
