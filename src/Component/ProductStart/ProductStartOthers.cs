/*
 * Renders one start-form field as a plain text box with diagnostic labels: its data type, its
 * validation rule, its min and max limits, and its description with the field name. Labels read
 * from input, while the text box binds to Input.value, so edits are written into that object when
 * the change event fires.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;

namespace Components.Prinoria.Component.ProductStart
{
    public class ProductStartOthers : ProductStartComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "start-field-container");
            // Only CHAR, INTEGER and DECIMAL get a named label; any other data type shows the
            // unknown label.
            switch (input.Data_type)
            {
                case WinsureLibrary.RestModels.Models.WSDatatype.CHAR:
                    __builder.AddMarkupContent(2, "<span>Character</span>");
                    break;
                case WinsureLibrary.RestModels.Models.WSDatatype.INTEGER:
                    __builder.AddMarkupContent(3, "<span>Integer</span>");
                    break;
                case WinsureLibrary.RestModels.Models.WSDatatype.DECIMAL:
                    __builder.AddMarkupContent(4, "<span>Flyttal</span>");
                    break;
                default:
                    __builder.AddMarkupContent(5, "<span>Okänt</span>");
                    break;
            }
            // Whitespace-only validation text counts as none and the row is left out.
            if (!string.IsNullOrWhiteSpace(input.validation))
            {
                __builder.OpenElement(6, "div");
                __builder.AddContent(7, "Valideringstyp: ");
                __builder.AddContent(8, input.validation);
                __builder.CloseElement();
            }
            // The row appears when either limit is set, and each part is dropped when its own
            // value is blank; with only a minimum of 1, the row reads "Min: 1 ".
            if (!string.IsNullOrWhiteSpace(input.maxvalue) ||
                !string.IsNullOrWhiteSpace(input.minvalue))
            {
                __builder.OpenElement(9, "div");
                __builder.AddContent(10, !string.IsNullOrWhiteSpace(input.minvalue) ? "Min: " + input.minvalue + " "  : "");
                __builder.AddMarkupContent(11, "\r\n        ");
                __builder.AddContent(12, !string.IsNullOrWhiteSpace(input.maxvalue) ? "Max: " + input.maxvalue: "");
                __builder.CloseElement();
            }
            __builder.OpenElement(13, "div");

            __builder.OpenElement(14, "span");
            __builder.AddContent(15, input.description);
            __builder.AddContent(16, " (");
            __builder.OpenElement(17, "i");
            __builder.AddContent(18, input.fieldname);
            __builder.CloseElement();
            __builder.AddContent(19, ")");
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n    ");
            __builder.OpenElement(21, "input");
            __builder.AddAttribute(22, "type", "text");
            // Two-way binding updates Input.value on the change event, which fires when the box
            // loses focus or Enter is pressed, not on every keystroke.
            __builder.AddAttribute(23, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Input.value));
            __builder.AddAttribute(24, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Input.value = __value, Input.value));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
