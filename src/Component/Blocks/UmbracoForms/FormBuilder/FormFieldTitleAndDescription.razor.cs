/*
 * Turns a heading tag string into a FontStyle for the form's title and description component.
 */
using Components.Prinoria.Models;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public partial class FormFieldTitleAndDescription : FormFieldComponentBase
    {
        private FontStyle getFontStyle(string tag)
        {
            // The match is exact and case-sensitive, so "H2", null or "h4" all fall to h2l, while
            // "h2" gives h2m and "h3" gives h3.
            switch (tag)
            {
                case "h2":
                    return FontStyle.h2m;
                case "h3":
                    return FontStyle.h3;
                default:
                    return FontStyle.h2l;
            }
        }
    }
}
