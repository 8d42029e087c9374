/*
 * Renders a dropdown that shows the chosen item, opens a virtualized list of items, and reports
 * each pick through OnSelectValue. With IsFilterable, the header becomes a debounced text box
 * instead. Its text reaches FilterSelectionData, which narrows _filteredSelectionData through
 * FilterSelector and reopens the list. Pressing Enter picks the single match. OnParametersSetAsync
 * maps SelectedValue onto the equal instance in the data, or defaults to the first item. Opening
 * the list registers a JS window listener that can call OutsideDropDownSelected, closes the list
 * of the same TItem opened before it in the same circuit, and adjusts the parent z-index.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Items are compared with Equals, so TItem's equality decides which row shows as current and
    /// whether a pick counts as a change.
    /// </summary>
    public class SelectList<TItem> : ComponentBase
    {
        /// <summary>
        /// Rendered after the component only while IsValid is false.
        /// </summary>
        [Parameter] public RenderFragment CustomError { get; set; }

        /// <summary>
        /// Used for the window listener and the z-index calls. Its instance also tells whether
        /// another open list belongs to the same circuit.
        /// </summary>
        [Inject] private IJSRuntime jsRuntime { get; set; }

        /// <summary>
        /// Null until a parent supplies data. OnParametersSetAsync and FilterSelectionData check it
        /// with ?.Count() &gt; 0 before filtering or defaulting.
        /// </summary>
        IEnumerable<TItem> _selectionData = null;

        [Parameter]
        public IEnumerable<TItem> SelectionData
        {
            get
            {
                return _selectionData;
            }
            set
            {
                // New data drops any filter. The filtered view goes back to the whole set and the
                // filter text is cleared. The same data handed in again by a re-rendering parent
                // keeps them.
                if (value == _selectionData) return;
                _selectionData = value;
                _filteredSelectionData = value;
                FilterTextStringValue = "";
            }
        }
        /// <summary>
        /// Two-way bound to the filter TextField. After a pick or a parameter update it is set to
        /// FilterSelector(SelectedValue), so the box shows the chosen item as text.
        /// </summary>
        protected string currentFilterValue { get; set; }

        /// <summary>
        /// Given to the filter TextField as its floating label.
        /// </summary>
        private RenderFragment GetFloatingLabelTextRenderFragment
        {
            get => NothingSelectedDefaultText;
        }

        /// <summary>
        /// Gives the text of an item. Filtering and Enter matching compare this text
        /// case-insensitively, and a pick writes it into the filter box. When IsFilterable is true
        /// it is called with no null check.
        /// </summary>
        [Parameter] public Func<TItem, string> FilterSelector { get; set; }

        /// <summary>
        /// Typed text must contain this value before FilterSelectionData filters. The SelectionData
        /// setter empties it, and an empty string is contained in any text, so any non-empty text
        /// then filters. FilterTextBoxUpdated can replace it.
        /// </summary>
        string _lastQueryText { get; set; } = "QWERTYUIOP";

        /// <summary>
        /// Parameter view of _lastQueryText. A parent setting it changes which typed text is
        /// allowed to filter.
        /// </summary>
        [Parameter]
        public string FilterTextStringValue
        {
            get
            {
                return _lastQueryText;
            }
            set
            {
                _lastQueryText = value;
            }
        }

        /// <summary>
        /// Raised with the typed text whenever FilterSelectionData does not filter, including when
        /// the box is cleared.
        /// </summary>
        [Parameter] public EventCallback<string> FilterTextStringValueChanged { get; set; }

        /// <summary>
        /// Null means nothing is selected. SelectValue and OnParametersSetAsync also assign it
        /// inside the component.
        /// </summary>
        [Parameter] public TItem SelectedValue { get; set; }

        /// <summary>
        /// Renders one item, both in the non-filterable header and in every list row.
        /// </summary>
        [Parameter] public RenderFragment<TItem> SelectItem { get; set; }
        [Parameter] public RenderFragment SelectTitle { get; set; }
        [Parameter] public RenderFragment NothingSelectedDefaultText { get; set; }
        /// <summary>
        /// False adds the invalid class and renders CustomError after the component.
        /// </summary>
        [Parameter] public bool IsValid { get; set; } = true;
        [Parameter][Obsolete("SelectList does not support multiple selection so use the Value event instead.")] public EventCallback<List<TItem>> OnSelectValues { get; set; }
        /// <summary>
        /// Raised after every pick through SelectValue, even when the same item is picked again and
        /// only the list toggles.
        /// </summary>
        [Parameter] public EventCallback<TItem> OnSelectValue { get; set; }
        [Parameter] public string UserClasses { get; set; } = string.Empty;
        [Parameter] public string Id { get; set; } = "";



        /// <summary>
        /// Optional hook awaited with each debounced text. Its result becomes _lastQueryText before
        /// the filter decision is made.
        /// </summary>
        [Parameter] public Func<string, Task<string>> FilterTextBoxUpdated { get; set; }


        /// <summary>
        /// Captured in BuildRenderTree and passed to the JS listener and the z-index helpers.
        /// </summary>
        private ElementReference selectListElement { get; set; }
        [Parameter] public Components.Prinoria.Models.InputSize inputSize { get; set; } = Components.Prinoria.Models.InputSize.fullwidth;

        /// <summary>
        /// For a non-nullable value-type TItem this is always true.
        /// </summary>
        private bool isSelected
        {
            get => SelectedValue != null;
        }

        #region Parameters

        [Parameter] public bool isDisabled { get; set; } = false;
        [Parameter] public bool @readonly { get; set; } = false;
        /// <summary>
        /// With nothing selected and no filter text, OnParametersSetAsync picks the first item of
        /// SelectionData.
        /// </summary>
        [Parameter] public bool DefaultToFirst { get; set; } = false;
        [Parameter] public bool IsFilterable { get; set; } = false;
        /// <summary>
        /// Lets a filterable list open while the filter text is blank, showing the whole
        /// SelectionData.
        /// </summary>
        [Parameter] public bool ShowEvenIfNoFilteredSelection { get; set; } = false;
        /// <summary>
        /// Shown as an extra row below the virtualized items when the filtered set is empty.
        /// </summary>
        [Parameter] public RenderFragment NoFilterResults { get; set; } = builder =>
        {
            builder.AddMarkupContent(0, "<div><h4> Inget resultat hittades </h4><p> Hittar du inte rätt ras? Kontakta oss via 0700-000 000 så hjälper vi dig.</p></div>");
        };


        #endregion

        bool _optionsVisible = false;
        /// <summary>
        /// The items the list shows. The SelectionData setter resets it to the whole set, and
        /// FilterSelectionData replaces it with a new filtered List.
        /// </summary>
        IEnumerable<TItem> _filteredSelectionData = null;

        /// <summary>
        /// The outer div stops click propagation and the default action, so clicks inside the
        /// component do not bubble past it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddEventStopPropagationAttribute(1, "onclick", true);
            builder.AddEventPreventDefaultAttribute(2, "onclick", true);
            // Builds the wrapper classes from state. The embedded line breaks and spaces only
            // separate the class tokens.
            builder.AddAttribute(3, "class", "input-field-wrapper input-select-list " + inputSize.ToString() + " " + UserClasses
                + "\r\n        " + (OptionsVisible ? " options-visible " : "")
                + "\r\n        " + (IsFilterable && filterTextBoxHasFocus ? " filter-focus " : "")
                + "\r\n        " + (isDisabled ? " disabled" : "")
                + "\r\n        " + (!IsValid ? " invalid" : ""));
            builder.AddElementReferenceCapture(4, element => selectListElement = element);

            // The header button toggles the list through showOptions. Its focus is forwarded as
            // GotFocus(true).
            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "class", "input-select-list-body");
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showOptions));
            builder.AddAttribute(8, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, () => GotFocus.InvokeAsync(true)));
            builder.AddMarkupContent(9, "<div class=\"picker\"></div>");

            // Filterable mode replaces the chosen-item header with a text box, so the selection
            // then shows only as the text from FilterSelector.
            if (IsFilterable)
            {
                builder.OpenComponent<TextField>(10);
                // The text box reports its focus here, which sets filterTextBoxHasFocus and drives
                // the filter-focus class.
                builder.AddAttribute(11, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
                builder.AddAttribute(12, "floatingLabel", GetFloatingLabelTextRenderFragment);
                // With Debounce the box raises no KeyPressed, so Enter comes through EnterKeyPressed,
                // after the box has handed on its text; the match uses that typed text.
                builder.AddAttribute(13, "EnterKeyPressed", EventCallback.Factory.Create<bool>(this, () => CheckForEnterKeySelect(new KeyboardEventArgs { Code = "Enter" }, currentFilterValue ?? "")));
                // With Debounce on, FilterSelectionData receives the text only after typing
                // pauses.
                builder.AddAttribute(14, "Debounce", true);
                builder.AddAttribute(15, "TextChangedOnDebounceCallback", EventCallback.Factory.Create<string>(this, FilterSelectionData));
                builder.AddAttribute(16, "ValidateAfterBlur", true);
                builder.AddAttribute(17, "Id", Id);
                builder.AddAttribute(18, "Value", currentFilterValue);
                // Keeps currentFilterValue in step with the box, which is the text the Enter
                // handler matches against.
                builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => currentFilterValue = value));
                builder.AddAttribute(20, "ValueExpression", (Expression<Func<string>>)(() => currentFilterValue));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "chosen");
                // Shows the chosen item through SelectItem once something is selected.
                if (isSelected && (!IsFilterable || IsFilterable && !filterTextBoxHasFocus))
                {
                    builder.AddContent(23, SelectItem(SelectedValue));
                }
                else if (IsFilterable && !filterTextBoxHasFocus && currentSelectedValue == null)
                {
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "nothingselecteddefaulttext");
                    builder.AddContent(26, NothingSelectedDefaultText);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(27, "div");
                // hasValue is added once an item is selected.
                builder.AddAttribute(28, "class", "input-select-list-title floating-label " + (isSelected ? "hasValue" : "") + " " + (IsFilterable ? " filterable" : "") + " ");
                // A supplied SelectTitle always wins. Otherwise the default text appears as the
                // title once an item is selected or the filter box has focus.
                if (SelectTitle != null)
                {
                    builder.AddContent(29, SelectTitle);
                }
                else if (isSelected || filterTextBoxHasFocus)
                {
                    builder.AddContent(30, NothingSelectedDefaultText);
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // The list renders while open, except when a filterable box holds blank text;
            // ShowEvenIfNoFilteredSelection lifts that exception. Example: IsFilterable is true,
            // the text is "  " and the flag is false. The first operand is false and so is the
            // second, so nothing renders.
            if (OptionsVisible && (!(IsFilterable && string.IsNullOrWhiteSpace(currentFilterValue)) || IsFilterable && ShowEvenIfNoFilteredSelection))
            {
                // With the flag, the data must be non-empty. Without it, a non-null filtered set
                // is enough, even an empty one, which then gets the NoFilterResults row.
                bool hasOptionsToShow = ShowEvenIfNoFilteredSelection
                    ? SelectionData?.Count() > 0
                    : _filteredSelectionData != null;

                if (hasOptionsToShow)
                {
                    builder.OpenElement(31, "ul");
                    builder.AddAttribute(32, "class", "selectlist-container input-select-list-selection");
                    builder.AddAttribute(33, "tabindex", "1");

                    // Virtualize renders only the rows in view, so long item lists stay cheap to
                    // draw.
                    builder.OpenComponent<Virtualize<TItem>>(34);
                    // Falls back to the whole SelectionData when the flag is set and nothing has
                    // been filtered yet.
                    builder.AddAttribute(35, "Items", ShowEvenIfNoFilteredSelection && _filteredSelectionData == null
                        ? (ICollection<TItem>)SelectionData
                        : (ICollection<TItem>)_filteredSelectionData);
                    builder.AddAttribute(36, "ItemContent", (RenderFragment<TItem>)(item => itemBuilder =>
                    {
                        itemBuilder.OpenElement(37, "li");
                        // The row equal to SelectedValue gets the currentselected class, and its
                        // icon div gets valid.
                        itemBuilder.AddAttribute(38, "class", "input-select-list-selection-value " + (item.Equals(SelectedValue) ? " currentselected " : ""));
                        itemBuilder.OpenElement(39, "button");
                        // Each row's button routes the pick through SelectValue.
                        itemBuilder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectValue(item)));
                        itemBuilder.AddContent(41, SelectItem(item));
                        itemBuilder.CloseElement();
                        itemBuilder.AddMarkupContent(42, "\r\n                            ");
                        itemBuilder.OpenElement(43, "div");
                        itemBuilder.AddAttribute(44, "class", "icons " + (item.Equals(SelectedValue) ? " valid " : "") + " ");
                        itemBuilder.CloseElement();
                        itemBuilder.AddMarkupContent(45, "\r\n                            <hr class=\"list-divider\">");
                        itemBuilder.CloseElement();
                    }));
                    builder.CloseComponent();

                    if (!_filteredSelectionData.Any())
                    {
                        builder.OpenElement(46, "li");
                        builder.AddAttribute(47, "class", "input-select-list-selection-value no-value");
                        builder.AddContent(48, NoFilterResults);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            // CustomError sits outside the wrapper div, directly after it.
            if (!IsValid)
            {
                builder.AddContent(49, CustomError);
            }
        }

        #region Generics
        /// <summary>
        /// Static fields exist once per closed generic type. This one is therefore shared by every
        /// SelectList of the same TItem in every circuit of the process.
        /// </summary>
        static SelectList<TItem> openList;
        private bool OptionsVisible
        {
            get => _optionsVisible;
            set
            {
                // Opening this list closes whichever list of the same TItem was open before and
                // records this one as the open list. The static field is shared by every circuit,
                // so only a list of the same circuit (the same scoped IJSRuntime) is closed.
                if (value)
                {
                    if (openList != null && openList.jsRuntime == jsRuntime)
                    {
                        openList.OptionsVisible = false;
                        openList.StateHasChanged();
                    }
                    openList = this;
                    // One millisecond later, re-renders whichever list openList then refers to. It
                    // goes through InvokeAsync because the continuation runs off the renderer's
                    // dispatcher.
                    Task.Delay(1).ContinueWith(t => openList.InvokeAsync(openList.StateHasChanged));
                }
                _optionsVisible = value;
            }
        }

        private bool isInvalid
        {
            get => CustomError != null;
        }

        /// <summary>
        /// Closes the list 200 ms later. The change is marshalled through InvokeAsync because the
        /// delay's continuation runs outside the dispatcher.
        /// </summary>
        public void FocusOut() => Task.Delay(200).ContinueWith(i => InvokeAsync(() =>
        {
            OptionsVisible = false;
            StateHasChanged();
        }));
        /// <summary>
        /// Ignored while disabled. Otherwise it flips visibility, and on opening it fixes the
        /// z-index, registers the window listener, and re-renders.
        /// </summary>
        private async Task showOptions(MouseEventArgs e)
        {
            if (!isDisabled)
            {
                OptionsVisible = !OptionsVisible;

                if (OptionsVisible)
                {
                    await FixZIndex();
                    // The object reference lets the script call the JSInvokable
                    // OutsideDropDownSelected on this instance.
                    var objRef = DotNetObjectReference.Create(this);
                    await jsRuntime.InvokeAsync<bool>("addListenerSelectListWindowListener", selectListElement, objRef);
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Null is ignored. Because SelectValue flips OptionsVisible, calling this while the list
        /// is closed opens it.
        /// </summary>
        public async Task SetValue(TItem ValueToSet)
        {
            if (ValueToSet != null)
            {
                await SelectValue(ValueToSet);
            }
        }

        #endregion


        /// <summary>
        /// The last value picked through SelectValue.
        /// </summary>
        private TItem currentSelectedValue { get; set; }
        /// <summary>
        /// A different item replaces SelectedValue, toggles the list and updates the filter text.
        /// Re-picking the current item only toggles the list. Example: with A selected, clicking B
        /// in the open list makes B selected and closes the list. Both paths then raise
        /// OnSelectValue and apply the z-index for the new visibility.
        /// </summary>
        private async Task SelectValue(TItem item)
        {
            if (SelectedValue == null || !SelectedValue.Equals(item))
            {
                // A null item keeps the previous selection.
                SelectedValue = item ?? SelectedValue;
                OptionsVisible = !OptionsVisible;
                currentSelectedValue = SelectedValue;

                if (IsFilterable)
                {
                    currentFilterValue = FilterSelector(SelectedValue);
                }
                StateHasChanged();
            }
            else
            {
                OptionsVisible = !OptionsVisible;
            }

            await OnSelectValue.InvokeAsync(SelectedValue);

            await FixZIndex();
        }

        /// <summary>
        /// Chooses between fixing and unfixing from OptionsVisible at the moment of the call.
        /// </summary>
        private async Task FixZIndex()
        {
            if (OptionsVisible)
            {
                await fixZIndex();
            }
            else
            {
                await unFixZIndex();
            }
        }


        /// <summary>
        /// True when there is no filter text to respect, so OnParametersSetAsync may set the
        /// selection.
        /// </summary>
        private bool _filterableWithoutFilterOrNotFilterable
        {
            get => !IsFilterable || string.IsNullOrEmpty(currentFilterValue);
        }

        protected override Task OnParametersSetAsync()
        {
            // Runs only when data exists and no filter text is present, and then only if something
            // is selected or DefaultToFirst is set.
            if (_selectionData?.Count() > 0
            && (isSelected && _filterableWithoutFilterOrNotFilterable || (DefaultToFirst && _filterableWithoutFilterOrNotFilterable)))
            {
                // Swaps SelectedValue for the equal element from the data, so later Equals checks
                // compare against the list's own instance. A value that is not in the data is
                // kept; with nothing selected, DefaultToFirst takes the first item.
                TItem selectedItem = _selectionData.Where(x => x.Equals(SelectedValue)).FirstOrDefault();
                // Example: data [A, B], SelectedValue null and DefaultToFirst set. No element
                // matches and nothing is selected, so A is chosen.
                SelectedValue = selectedItem ?? (isSelected ? SelectedValue : _selectionData.First());
                // Puts the chosen item's text into the filter box.
                if (FilterSelector != null)  currentFilterValue = FilterSelector(SelectedValue);
            }
            return base.OnParametersSetAsync();
        }


        /// <summary>
        /// Called from the JS window listener registered in showOptions to close the list.
        /// </summary>
        [JSInvokable]
        public void OutsideDropDownSelected()
        {
            OptionsVisible = false;
            StateHasChanged();
        }

        /// <summary>
        /// Both z-index helpers pass the captured element to Util and return its boolean result.
        /// </summary>
        public async Task<bool> fixZIndex()
        {
            return await Util.fixZIndexForSelectListParent(jsRuntime, selectListElement);
        }

        public async Task<bool> unFixZIndex()
        {
            return await Util.unfixZIndexForSelectListParent(jsRuntime, selectListElement);
        }

        /// <summary>
        /// Set by HandleGotFocus. The public property writes it without re-rendering.
        /// </summary>
        bool filterTextBoxHasFocus;
        public bool FilterTextBoxHasFocus
        {
            get
            {
                return filterTextBoxHasFocus;
            }
            set
            {
                filterTextBoxHasFocus = value;
            }
        }

        private bool isFiltered
        {
            get => IsFilterable && _filteredSelectionData != _selectionData;
        }
        /// <summary>
        /// Receives each debounced text. It closes the list, lets FilterTextBoxUpdated replace
        /// _lastQueryText, and filters when the text is non-empty, data exists and the text
        /// contains _lastQueryText. Otherwise it may restore the whole set and raises
        /// FilterTextStringValueChanged.
        /// </summary>
        public async Task FilterSelectionData(string FilterText)
        {
            OptionsVisible = false;
            if (FilterTextBoxUpdated != null)
            {
                _lastQueryText = await FilterTextBoxUpdated(FilterText);
            }
            if (FilterText != "" && _selectionData?.Count() > 0 
                && FilterText.Contains(_lastQueryText))
            {
                // Case-insensitive substring match. Example: FilterSelector gives "Alpha" and the
                // text is "AL". "alpha" contains "al", so the item stays.
                _filteredSelectionData = _selectionData.Where(x => FilterSelector(x).ToLower().Contains(FilterText.ToLower())).ToList();
            }
            else
            {
                // Empty text restores the whole set when _lastQueryText is non-empty, or when it
                // is empty and ShowEvenIfNoFilteredSelection is set.
                if (string.IsNullOrEmpty(FilterText) && (!string.IsNullOrEmpty(_lastQueryText)
                    || (string.IsNullOrEmpty(_lastQueryText) && ShowEvenIfNoFilteredSelection)))
                {
                    _filteredSelectionData = _selectionData;
                }
                await FilterTextStringValueChanged.InvokeAsync(FilterText);
            }


            currentFilterValue = FilterText;
            // currentFilterValue now equals FilterText. So the list reopens for any non-empty
            // text, and for empty text only when the flag is set.
            if (!(string.IsNullOrEmpty(FilterText) && string.IsNullOrEmpty(currentFilterValue)) ||
                (string.IsNullOrEmpty(currentFilterValue) && IsFilterable && ShowEvenIfNoFilteredSelection))
            {
                OptionsVisible = true;
            }
        }

        /// <summary>
        /// Matches the whole SelectionData afresh, with the same case-insensitive test as
        /// filtering. It selects only when exactly one item matches. Example: items "Alpha" and
        /// "Alps" with text "alph" give one match, Alpha, while "al" matches both and does nothing.
        /// </summary>
        private async Task CheckForEnterKeySelect(KeyboardEventArgs e, string FilterText)
        {
            if (e.Code.ToLower() == "enter")
            {
                List<TItem> selection = SelectionData.Where(x => FilterSelector(x).ToLower().Contains(FilterText.ToLower())).ToList();
                if (selection.Count() == 1)
                {
                    await SelectValue(selection.FirstOrDefault());
                }
            }
        }

        /// <summary>
        /// Raised with true when the header button gets focus, and with the text box's focus state
        /// when it reports one.
        /// </summary>
        [Parameter] public EventCallback<bool> GotFocus { get; set; }
        private void HandleGotFocus(bool hasFocus)
        {
            filterTextBoxHasFocus = hasFocus;
            GotFocus.InvokeAsync(filterTextBoxHasFocus);
        }
    }
}
