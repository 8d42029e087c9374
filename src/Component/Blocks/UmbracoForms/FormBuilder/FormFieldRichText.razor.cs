/*
 * Outputs the field's Settings.Html as a MarkupString, so it is inserted as raw HTML markup rather
 * than as encoded text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class FormFieldRichText : FormFieldComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, (MarkupString)field.Settings.Html);
        }
    }
}
