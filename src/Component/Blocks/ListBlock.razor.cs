/*
 * Renders a titled list inside a Panel whose background and pill come from the parameters. The
 * body is a manus-styled title followed by the BulletPoint strings as an unordered or ordered
 * list. OnParametersSet converts ListStyle into the private list type before rendering, and the
 * panel's content delegate reads that converted value when Panel renders it.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks
{
    public class ListBlock : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public string Title { get; set; } = "";
        /// <summary>
        /// Each string is added as a MarkupString, so HTML tags inside it render as elements rather
        /// than as literal text.
        /// </summary>
        [Parameter] public List<string> BulletPoint { get; set; } = new();
        [Parameter] public string PillText { get; set; } = "";
        [Parameter] public bool PillVisible { get; set; } = false;
        [Parameter] public PillColour PillColor { get; set; } = PillColour.red;
        [Parameter] public bool SEOSafe { get; set; } = false;
        /// <summary>
        /// 0 maps to PunktLista (ul) and 1 to NummerLista (ol). Any other number casts to an enum
        /// value that matches neither branch, so only the title is rendered.
        /// </summary>
        [Parameter] public int ListStyle { get; set; } = 0;
        [Selectable(typeof(ListBlockBackgroundColor), DisplayName = "Bakgrund", IsSelectable = true, Display = SelectableAttribute.DisplayType.RadioGroup, ValueForComponentTester = "")]
        [Parameter] public ListBlockBackgroundColor backgroundColor { get; set; } = ListBlockBackgroundColor.grey;

        enum ListType
        {
            PunktLista, NummerLista
        }
        private ListType listType;

        protected override void OnParametersSet()
        {
            // The cast does not check the range, and it runs on every parameter update, so a new
            // ListStyle takes effect on the next render.
            listType = (ListType)ListStyle;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            // The enum-to-enum cast goes by underlying integer, so each ListBlockBackgroundColor
            // member becomes the BackgroundColor member with the same number.
            builder.AddAttribute(1, "PanelBackgroundColor", (BackgroundColor)backgroundColor);
            // Pill visibility comes from PillText, not from the PillVisible parameter. For
            // example, PillText "Ny" shows the pill even when PillVisible is false.
            builder.AddAttribute(2, "PillVisible", !string.IsNullOrEmpty(PillText));
            builder.AddAttribute(3, "PanelPillText", PillText);
            builder.AddAttribute(4, "PanelPillColor", PillColor);
            builder.AddAttribute(5, "UserClasses", "list-block block-margin");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(panelContent =>
            {
                panelContent.OpenComponent<FontType>(7);
                panelContent.AddAttribute(8, "Style", FontStyle.manus);
                panelContent.AddAttribute(9, "ChildContent", (RenderFragment)(titleContent => titleContent.AddContent(10, Title)));
                panelContent.CloseComponent();

                if (listType == ListType.PunktLista)
                {
                    panelContent.OpenElement(11, "ul");
                    // No key is set and sequence numbers repeat on each iteration, so Blazor
                    // matches list items by their position when diffing.
                    foreach (var bullet in BulletPoint)
                    {
                        panelContent.OpenElement(12, "li");
                        panelContent.OpenComponent<FontType>(13);
                        panelContent.AddAttribute(14, "Style", FontStyle.paragraph);
                        panelContent.AddAttribute(15, "ChildContent", (RenderFragment)(itemContent => itemContent.AddContent(16, (MarkupString)bullet)));
                        panelContent.CloseComponent();
                        panelContent.CloseElement();
                    }
                    panelContent.CloseElement();
                }

                // The two enum values are exclusive, so at most one of the two lists is emitted.
                if (listType == ListType.NummerLista)
                {
                    panelContent.OpenElement(17, "ol");
                    foreach (var bullet in BulletPoint)
                    {
                        panelContent.OpenElement(18, "li");
                        panelContent.OpenComponent<FontType>(19);
                        panelContent.AddAttribute(20, "Style", FontStyle.paragraph);
                        panelContent.AddAttribute(21, "ChildContent", (RenderFragment)(itemContent => itemContent.AddContent(22, (MarkupString)bullet)));
                        panelContent.CloseComponent();
                        panelContent.CloseElement();
                    }
                    panelContent.CloseElement();
                }
            }));
            builder.CloseComponent();
        }
    }
}
