/*
 * Renders a selectable card that toggles its selection on click and shows the state through CSS
 * classes, an optional radio or checkbox input, and extra content that appears only while
 * selected. Button styles render a button element; the other styles render a div that may hold a
 * label-wrapped input. Both paths share RenderContent, which places the child content inside a
 * white Container with a grey shadow, cascades the selection as SelectableParentClass and can add
 * a tooltip. The click handler flips the local state, then notifies the parent through OnClick and
 * IsChecked in that order.
 */
using Components.Prinoria.Models;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Components.Prinoria.Component.Layout;

namespace Components.Prinoria.Component;
public class SelectableBox : ComponentBase
{
    #region Enums, Styles
    #pragma warning disable CS1998

    /// <summary>
    /// Sequence numbers are literal and unique across both branches and RenderContent (0 to 41).
    /// Blazor's diffing depends on them staying stable.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Built once per render and reused by both branches. For example, IsSelected true,
        // disabled false, NoBackground true, the Checkbox style and UserClasses wide give
        // "SelectableBox selected  bg-none checkbox wide"; the doubled space comes from the empty
        // disabled slot.
        string selectablecomponentclass = $"SelectableBox {(IsSelected?"selected":"")} {(disabled?"disabled":"")} {(NoBackground?"bg-none":"")} {SelectableTypeDic[SelectableTypeStyle]} {UserClasses}";

        // Button styles get no input; their look comes only from the button or button-icon class
        // taken from the dictionary.
        if (SelectableTypeStyle == SelectableBox.SelectableType.Button || SelectableTypeStyle == SelectableBox.SelectableType.IconButton)
        {
            __builder.OpenElement(0, "button");
            __builder.AddAttribute(1, "class", selectablecomponentclass);
            __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectableClicked));
            __builder.AddContent(3, RenderContent());
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", selectablecomponentclass);
            __builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectableClicked));

            // Only Radio and Checkbox add an input; the none style renders just the div and the
            // shared content.
            if (SelectableTypeStyle == SelectableBox.SelectableType.Radio || SelectableTypeStyle == SelectableBox.SelectableType.Checkbox)
            {
                __builder.OpenElement(7, "label");
                __builder.AddAttribute(8, "class", "checkbox-wrapper selectable-component-" + SelectableTypeDic[SelectableTypeStyle] + " " + (IsSelected ? "checked" : ""));
                __builder.AddAttribute(9, "for", checkbox.Id);
                // Cancels the label's default action of forwarding a click to its input, which
                // would otherwise produce a second click that bubbles to the div and undoes the
                // toggle.
                __builder.AddEventPreventDefaultAttribute(41, "onclick", true);
                __builder.OpenElement(10, "input");
                // Unlike Selectable, the input type follows the style here, so Radio yields a real
                // radio input.
                __builder.AddAttribute(11, "type", SelectableTypeStyle == SelectableBox.SelectableType.Checkbox ? "checkbox" : "radio");
                __builder.AddAttribute(12, "id", checkbox.Id);
                // The disabled flag reaches the input here and is checked again in
                // SelectableClicked, which handles clicks on the surrounding div.
                __builder.AddAttribute(13, "disabled", disabled);
                __builder.AddAttribute(14, "checked", IsSelected);
                // Unmatched attributes given by the parent, such as a name that groups radios,
                // land on the input rather than the outer element.
                __builder.AddMultipleAttributes(15, AdditionalAttributes);
                __builder.AddElementReferenceCapture(16, __value => { checkbox = __value; });
                __builder.CloseElement();
                

                __builder.CloseElement();
            }

            __builder.AddContent(17, RenderContent());

            __builder.CloseElement();
        }

    }
    #pragma warning restore 1998
    #endregion

    private ElementReference checkbox { get; set; }

    [Parameter]
    public bool NoBackground { get; set; } = false;

    [Parameter]
    public string ToolTipHeader { get; set; } = "En rubrik";

    [Parameter]
    public string ToolTipContent { get; set; } = "Content till en tooltip";

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public RenderFragment ConditionalContent { get; set; }

    /// <summary>
    /// False by default... 
    /// Determines whether an Tooltip visible or not
    /// </summary>
    [Parameter]
    public bool IsTooltipContainerVisible { get; set; } = false;

    [Parameter]
    public bool disabled { get; set; } = false;

    private bool isSelected { get; set; } = false;

    /// <summary>
    /// Unlike Selectable, the setter raises no callback; changes are reported only from the click
    /// handler through IsChecked.
    /// </summary>
    [Parameter]
    public bool IsSelected
    {
        get => isSelected;
        set => isSelected = value;
    }

    [Parameter]
    public string UserClasses { get; set; } = "";

    [Parameter]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// Property for Binding a bool Whether if the checkbox/radio button is checked, if it is the container has the class "checked"
    /// </summary>
    [Parameter]
    public EventCallback<bool> IsChecked { get; set; }

    [Parameter]
    public SelectableBox.SelectableType SelectableTypeStyle { get; set; } = SelectableBox.SelectableType.none;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; } = null;
    private Dictionary<SelectableType, string> SelectableTypeDic = new Dictionary<SelectableType, string>
    {
        { SelectableType.none, "none" },
        { SelectableType.Radio, "radiobutton" },
        { SelectableType.Checkbox, "checkbox" },
        { SelectableType.Button, "button" },
        { SelectableType.IconButton, "button-icon" },

    };

    /// <summary>
    /// A disabled box ignores clicks entirely. Otherwise the state flips, OnClick is awaited, and
    /// IsChecked receives the new value last; with isSelected false, a click leaves it true and
    /// ends with IsChecked(true).
    /// </summary>
    private async Task SelectableClicked(MouseEventArgs mouseEventArgs)
    {
        if (disabled) return;
        IsSelected = !isSelected;
        await OnClick.InvokeAsync();
        await IsChecked.InvokeAsync(IsSelected);
    }

    /// <summary>
    /// Returned as a fragment so both branches of BuildRenderTree can embed the same content
    /// without duplicating it.
    /// </summary>
    private RenderFragment RenderContent() => __builder2 =>
    {
        __builder2.OpenComponent<CascadingValue<string>>(18);
        __builder2.AddAttribute(19, "Value", IsSelected ? "selected" : "");
        __builder2.AddAttribute(20, "Name", "SelectableParentClass");
        __builder2.AddAttribute(21, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder3) =>
        {

            __builder3.OpenComponent<Container>(22);
            // The background and shadow are fixed here and cannot be set by the parent.
            __builder3.AddAttribute(23, "ContainerBackgroundColorStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.BackgroundColor>(Components.Prinoria.Models.BackgroundColor.white));
            __builder3.AddAttribute(24, "ContainerBoxShadowStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.BoxShadow>(Components.Prinoria.Models.BoxShadow.grey));
            __builder3.AddAttribute(25, "ChildContent", (RenderFragment)((__builder4) =>
            {

                if (SelectableTypeStyle == SelectableBox.SelectableType.IconButton)
                {
                    // IconButton places an empty icon-container div ahead of the child content.
                    __builder4.AddMarkupContent(26, "<div class=\"icon-container\"></div>");
                }
                __builder4.AddContent(27, ChildContent);
                __builder4.AddMarkupContent(28, "\r\n            ");
                __builder4.OpenElement(29, "div");
                // Stops clicks inside the conditional area from bubbling to the outer handler, so
                // using controls shown there does not deselect the box.
                __builder4.AddEventStopPropagationAttribute(30, "onclick", true);
                // The wrapper div is rendered in every state; ConditionalContent appears inside it
                // only while selected and only when the parent supplied it.
                if (IsSelected && ConditionalContent != null)
                {
                    __builder4.AddContent(31, ConditionalContent);
                }
                __builder4.CloseElement();
                // The tooltip shows ToolTipHeader as a heading above ToolTipContent as a
                // paragraph, inside a TooltipContainer div.
                if (IsTooltipContainerVisible)
                {
                    __builder4.OpenElement(32, "div");
                    __builder4.AddAttribute(33, "class", "TooltipContainer");
                    __builder4.OpenComponent<ToolTip>(34);
                    __builder4.AddAttribute(35, "ChildContent", (RenderFragment)((__builder5) =>
                    {
                        __builder5.OpenElement(36, "h2");
                        __builder5.AddContent(37, ToolTipHeader);
                        __builder5.CloseElement();
                        __builder5.AddMarkupContent(38, "\r\n                    ");
                        __builder5.OpenElement(39, "p");
                        __builder5.AddContent(40, ToolTipContent);
                        __builder5.CloseElement();
                    }));
                    __builder4.CloseComponent();
                    __builder4.CloseElement();
                }
            }));
            __builder3.CloseComponent();
        }));
        __builder2.CloseComponent();
    };

    public enum SelectableType
    {
        none,
        Radio,
        Checkbox,
        Button,
        IconButton
    }
}
