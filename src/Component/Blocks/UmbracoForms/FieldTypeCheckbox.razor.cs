/*
 * Wraps CheckBoxUmbracoForm for an Umbraco Forms checkbox field, passing on its attributes, title,
 * Id and help text with no container margin.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class FieldTypeCheckbox : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string TitleText { get; set; }

        [Parameter]
        public string HelpText { get; set; }

        [Parameter]
        public List<KeyValuePair<string, object>> AdditionalAttributes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CheckBoxUmbracoForm>(0);
            builder.AddAttribute(1, "AdditionalAttributes", AdditionalAttributes);
            builder.AddAttribute(2, "ContainerMarginBottomStyle", ContainerMarginBottomStyles.none);
            // With no Label supplied, the child draws no heading, and TitleText shows both above
            // the box and as the box's body text.
            builder.AddAttribute(4, "TitleText", TitleText);
            builder.AddAttribute(5, "Id", Id);
            // HelpText becomes the child's helpTip; the child's helpTipVisible keeps its default
            // of true, so a tooltip is rendered.
            builder.AddAttribute(6, "helpTip", HelpText);
            builder.CloseComponent();
        }
    }
}
