/*
 * Renders a checkbox styled as a slider inside a label, with two-way binding on IsChecked. The
 * checkbox's change event writes the property, whose setter notifies the parent through
 * IsCheckedChanged, and the checked state also chooses the label's CSS class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component;

/// <summary>
/// A totally awesome Toggle button component! 
/// </summary>
public class ToggleButton : ComponentBase
{
    private bool isChecked { get; set; } = false;
    [Parameter]
    public bool IsChecked {
        get { return isChecked; }
        set
        {
            // Only a real change raises IsCheckedChanged, so a parent passing the same value back
            // causes no further callback.
            if(isChecked != value)
            {
                isChecked = value;    
                IsCheckedChanged.InvokeAsync(value);
            }
        }    
    }
    [Parameter]
    public EventCallback<bool> IsCheckedChanged { get; set; }
    
    /// <summary>
    /// Unchecked, the default, gives the class "text kr", and checked gives "text procent".
    /// </summary>
    public string LabelClass { get => IsChecked ? "procent" : "kr"; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "toggle-button");

        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "type", "checkbox");
        builder.AddAttribute(4, "checked", BindConverter.FormatValue(IsChecked));
        builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, value => IsChecked = value, IsChecked));
        // Lets the renderer keep the checked attribute in step when the browser changes it, so the
        // next diff stays correct.
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();

        builder.AddMarkupContent(6, "\r\n  <span class=\"slider round\"></span>\r\n        ");

        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "text " + LabelClass);
        builder.CloseElement();

        builder.CloseElement();
    }
}
