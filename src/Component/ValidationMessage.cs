using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// A validation or error message: its child content in a div with the class validation-message
    /// and UserClasses.
    /// </summary>
    public class ValidationMessage : ComponentBase
    {
        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "validation-message " + UserClasses);
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}
