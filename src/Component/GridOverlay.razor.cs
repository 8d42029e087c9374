/*
 * Renders one wrapper div holding a fixed set of static divs, each with a column-width class and a
 * text label naming it, so those widths can be seen on the page. The wrapper gets the "hidden"
 * class unless Display has been set to true.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel;

namespace Components.Prinoria.Component
{
    public class GridOverlay : ComponentBase
    {
       

        /// <summary>
        /// Backing flag for Display; starting false keeps the overlay hidden until a parent passes
        /// true.
        /// </summary>
        private bool _display = false;

        [Parameter]
        public bool Display
        {
            // The parameter has only a setter, so rendering reads the value solely through
            // _display.
            set
            {
                _display = value;
            }
        }

        [Parameter]
        public string? UserClasses { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // With Display false and UserClasses "x" this yields " col-100-mobile col-100
            // gridoverlay hidden x"; a null UserClasses contributes nothing to the concatenation.
            builder.AddAttribute(1, "class", " col-100-mobile col-100 gridoverlay " + (!_display ? "hidden" : "") + " " + UserClasses);
            builder.AddMarkupContent(2, "<div class=\"col-100\">col-100%</div>\r\n    ");
            builder.AddMarkupContent(3, "<div class=\"col-80\">col-87.5%</div>\r\n    ");
            builder.AddMarkupContent(4, "<div class=\"col-70\">col-72,1%</div>\r\n    ");
            builder.AddMarkupContent(5, "<div class=\"col-60\">col-60</div>\r\n    ");
            builder.AddMarkupContent(6, "<div class=\"col-50\">col-51,5%</div>\r\n    ");
            builder.AddMarkupContent(7, "<div class=\"col-45\">col-45%</div>\r\n    ");
            builder.AddMarkupContent(8, "<div class=\"col-40\">col-40%</div>\r\n    ");
            builder.AddMarkupContent(9, "<div class=\"col-35\">col-35%</div>\r\n    ");
            builder.AddMarkupContent(10, "<div class=\"col-25\">col-25%</div>\r\n    ");
            builder.AddMarkupContent(11, "<div class=\"col-20\">col-20%</div>\r\n    ");
            builder.AddMarkupContent(12, "<div class=\"col-4-5\">col-4-5%</div>\r\n\r\n    ");
            builder.AddMarkupContent(13, "<div class=\"col-100-mobile\">col-100%</div>\r\n    ");
            builder.AddMarkupContent(14, "<div class=\"col-92-2-mobile\">col-92%</div>\r\n    \r\n    ");
            builder.AddMarkupContent(15, "<div class=\"col-97-4-mobile\">col-97%</div>");
            builder.CloseElement();
        }


    }
        }
