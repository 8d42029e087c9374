/*
 * Base for the input components of a product start form: each one gets an InputValue and a
 * cascaded ProductStart parent, passes focus changes out through GotFocus and asks the parent to
 * refresh its value view.
 */
using Microsoft.AspNetCore.Components;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart;

public class ProductStartComponentBase : ComponentBase
{
    [CascadingParameter]
    public ProductStart ProductStart { get; set; } = null!;

    [Parameter]
    public InputValue Input { get; set; }


    protected Input input => Input.InputField;

    /// <summary>
    /// True only when inputrule is exactly "M", compared case-sensitively.
    /// </summary>
    protected bool IsMandatory => input.inputrule.Equals("M");

    [Parameter]
    public RenderFragment ExtraHtml { get; set; }
    
    [Parameter]
    public EventCallback<bool> GotFocus { get; set; }

    public void HandleGotFocus(bool hasFocus)
    {
        GotFocus.InvokeAsync(hasFocus);
    }

    protected void UpdateParent()
    {
        ProductStart.UpdateValueView();
    }
    
}
