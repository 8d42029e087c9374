/*
 * Component parameters for required and invalid messages: two content fragments and two flags,
 * each flag false unless the parent sets it.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public partial class RequiredOrValidationError : ComponentBase
    {
        [Parameter]
        public RenderFragment RequiredContent { get; set; }

        [Parameter]
        public RenderFragment InvalidContent { get; set; }

        [Parameter]
        public bool Required { get; set; } = false;

        [Parameter]
        public bool Invalid { get; set; } = false;

    }
}
