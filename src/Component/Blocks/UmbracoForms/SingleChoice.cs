/*
 * Renders only a fixed heading as static markup, with no parameters or state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace Components.Prinoria.Component.Blocks.UmbracoForms
{

    public class  SingleChoice : ComponentBase
	{
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence number 0 is enough because this is the only frame ever emitted.
            builder.AddMarkupContent(0, "<h3>SingleChoice</h3>");
        }
	}
}
