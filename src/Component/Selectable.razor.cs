/*
 * Renders a clickable selection wrapper whose outer div toggles a bound boolean on each click and
 * reports the change to the parent. Depending on the chosen style, it adds a checkbox-shaped input
 * with an optional label, a switch-style slider, or only the wrapper. The selection state feeds
 * the CSS classes and the input's checked attribute. It also reaches the child content as a
 * cascading string named SelectableParentClass, so nested components can react to it. The private
 * dictionaries below turn the style enums into class names.
 */
using Components.Prinoria.Models;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;


namespace Components.Prinoria.Component;
public class Selectable : ComponentBase
{
    #region Enums, Styles

    /// <summary>
    /// The markup is built by hand, and each re-render recomputes the class strings and checked
    /// attributes from IsSelected.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // Empty pieces leave stray spaces and a line break in the class value, which the browser
        // ignores as separators. With IsSelected true and the Slider style, the list resolves to
        // selectable, selected, any user classes and slider.
        __builder.AddAttribute(1, "class", "selectable " + (IsSelected ? "selected" : "") + " " + (disabled ? "disabled" : "") + " " + UserClasses +
        "  " + (SelectableTypeStyle == Selectable.SelectableType.Slider ? " slider " : "") + " \r\n    " + (!string.IsNullOrEmpty(CheckboxLabel) ? " hasLabel " : ""));
        // This is the only click handler in the component, so clicks on the inner label and input
        // reach it by bubbling.
        __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectableClicked));
        // Radio and Checkbox produce the same markup apart from the class suffix, and both use an
        // input of type checkbox.
        if (SelectableTypeStyle == Selectable.SelectableType.Radio || SelectableTypeStyle == Selectable.SelectableType.Checkbox)
        {
            __builder.OpenElement(3, "div");
            // The lookups cannot miss: this branch runs only for Radio or Checkbox, and the
            // padding map has an entry for each padding value.
            __builder.AddAttribute(4, "class", "checkbox-wrapper selectable-component-" + SelectableTypeDic[SelectableTypeStyle] +
            " " + SelectablePaddingDic[SelectablePaddingStyle] + " " + (IsSelected ? " checked " : "") + " ");
            __builder.OpenElement(5, "input");
            __builder.AddAttribute(6, "type", "checkbox");
            __builder.AddAttribute(7, "id", "checkbox_" + checkbox.Id);
            // The checked state is pushed from IsSelected on every render rather than read back
            // from the input.
            __builder.AddAttribute(8, "checked", IsSelected);
            // Stores the rendered input so its Id can supply the matching id and for values.
            __builder.AddElementReferenceCapture(9, __value => { checkbox = __value; });
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n        ");
            __builder.OpenElement(11, "label");
            __builder.AddAttribute(12, "for", "checkbox_" + checkbox.Id);
            // Cancels the label's default click action, which in browsers forwards a second click
            // to the linked input; that click would also bubble to the outer div and toggle the
            // state back.
            __builder.AddEventPreventDefaultAttribute(30, "onclick", true);
            if (!string.IsNullOrEmpty(CheckboxLabel))
            {
                __builder.AddContent(13, CheckboxLabel);
            }
            __builder.CloseElement();
        }

        // The Slider style puts the input inside a label of class switch, followed by a static div
        // with the classes slider and round.
        if (SelectableTypeStyle == Selectable.SelectableType.Slider)
        {
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", " checkbox-wrapper selectable-component-" + SelectableTypeDic[SelectableTypeStyle] +
            " " + SelectablePaddingDic[SelectablePaddingStyle] + " " + (IsSelected ? " checked " : "") + "  ");
            __builder.OpenElement(16, "label");
            __builder.AddAttribute(17, "class", "switch");
            __builder.AddAttribute(18, "for", "checkbox_" + checkbox.Id);
            __builder.AddEventPreventDefaultAttribute(31, "onclick", true);
            __builder.OpenElement(19, "input");
            __builder.AddAttribute(20, "type", "checkbox");
            __builder.AddAttribute(21, "id", "checkbox_" + checkbox.Id);
            __builder.AddAttribute(22, "checked", IsSelected);
            __builder.AddElementReferenceCapture(23, __value => { checkbox = __value; });
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\r\n                <div class=\"slider round\"></div>");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        // Descendants receive "selected" or an empty string under the name SelectableParentClass,
        // so any child with a matching cascading parameter re-renders when the selection flips.
        __builder.OpenComponent<CascadingValue<string>>(25);
        __builder.AddAttribute(26, "Value", IsSelected ? "selected" : "");
        __builder.AddAttribute(27, "Name", "SelectableParentClass");
        __builder.AddAttribute(28, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
        {

            __builder2.AddContent(29, ChildContent);

        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
    #pragma warning restore 1998
    #endregion

    private ElementReference checkbox { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public bool IsSelected
    {
        get { return isSelected; }
        // Runs both when the parent passes a value and when the click handler toggles it.
        // IsSelectedChanged fires only on an actual change, so passing the same value again does
        // nothing.
        set
        {
            if (isSelected != value)
            {
                isSelected = value;
                IsSelectedChanged.InvokeAsync(value);
            }
        }
    }
    [Parameter]
    public EventCallback<bool> IsSelectedChanged { get; set; }

    /// <summary>
    /// Here the flag only adds the disabled CSS class; SelectableClicked does not read it, so
    /// clicks still toggle the state.
    /// </summary>
    [Parameter]
    public bool disabled { get; set; } = false;

    private bool isSelected { get; set; } = false;

    [Parameter]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// Toggles through the public setter so IsSelectedChanged fires first, then awaits OnClick.
    /// With isSelected false, a click sets it to true, raises IsSelectedChanged(true) and then runs
    /// OnClick.
    /// </summary>
    private async Task SelectableClicked(MouseEventArgs mouseEventArgs)
    {
        IsSelected = !isSelected;
        await OnClick.InvokeAsync();
    }

    [Parameter]
    public string UserClasses { get; set; } = "";

    [Parameter]
    public string CheckboxLabel { get; set; } = "";

    [Parameter]
    public Selectable.SelectableType SelectableTypeStyle { get; set; } = Selectable.SelectableType.none;

    [Parameter]
    public Selectable.VisualType VisualTypeStyle { get; set; } = Selectable.VisualType.Row;

    /// <summary>
    /// Maps each selectable style to the suffix of the selectable-component- class; none maps to a
    /// single space.
    /// </summary>
    private Dictionary<SelectableType, string> SelectableTypeDic = new Dictionary<SelectableType, string>
    {
        { SelectableType.none, " " },
        { SelectableType.Radio, "radiobutton" },
        { SelectableType.Checkbox, "checkbox" },
        { SelectableType.Slider, "slider" }
    };

    private Dictionary<VisualType, string> VisualTypeDic = new Dictionary<VisualType, string>
    {
        { VisualType.Row, " row " },
        { VisualType.Column, " column " }
    };

    [Parameter]
    public SelectablePadding SelectablePaddingStyle { get; set; } = Selectable.SelectablePadding.large;
    private Dictionary<SelectablePadding, string> SelectablePaddingDic = new Dictionary<SelectablePadding, string>
    {
        { SelectablePadding.none,"" },
        { SelectablePadding.small,"small-padding" },
        { SelectablePadding.large,"large-padding" }
    };

    // ***************  Enums
    public enum VisualType
    {
        Row,
        Column
    }

    public enum SelectableType
    {
        none,
        Radio,
        Checkbox,
        Slider
    }

    public enum SelectablePadding
    {
        none,
        small,
        large
    }
}
