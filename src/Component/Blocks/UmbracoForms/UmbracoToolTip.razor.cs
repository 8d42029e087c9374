/*
 * Renders a tooltip as a button paired with a popover div, and renders nothing when the tooltip
 * text is null or empty. The button opens the popover through a shared id, and CSS anchor
 * positioning keyed on Id places the popover next to the button.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class UmbracoToolTip : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        [Parameter] public string ToolTipText { get; set; }
        [Parameter] public string UmbracoQuestionType { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (!string.IsNullOrEmpty(ToolTipText))
            {
                __builder.OpenElement(0, "input");
                __builder.AddAttribute(1, "type", "button");
                __builder.AddAttribute(2, "class", "tooltip_anchor");
                __builder.AddAttribute(3, "id", "tooltip_" + Id);
                // This must equal the popover div's id: with type "text" and Id "q1", both become
                // "text_q1".
                __builder.AddAttribute(4, "popovertarget", UmbracoQuestionType + "_" + Id);
                // This names the button as the CSS anchor (for example --q1) that the popover's
                // style positions against.
                __builder.AddAttribute(5, "style", "anchor-name: --" + Id + ";");
                __builder.CloseElement();
                __builder.AddMarkupContent(6, "\r\n    ");
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "id", UmbracoQuestionType + "_" + Id);
                __builder.AddAttribute(9, "class", "umbracotooltip");
                __builder.AddAttribute(10, "popover");
                // The popover is placed against the anchor button's top edge, offset by 20px, and
                // lined up with its left edge.
                __builder.AddAttribute(11, "style", "position: absolute;  top:auto; bottom: calc(anchor(--" + Id + " top) + 20px); right: auto; left: anchor(--" + Id + " left);");
                __builder.OpenElement(12, "p");
                __builder.AddContent(13, ToolTipText);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
