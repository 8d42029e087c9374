/*
 * Renders caller-supplied content inside a div whose classes mark it as an activities or addresses
 * list item, chosen by ListType.
 */
using Microsoft.AspNetCore.Components;


namespace Components.Prinoria.Component
{
    public class BusinessListItem : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // Any ListType other than Activities, which here means Addresses, gives the addresses
            // class; the default gives activities.
            __builder.AddAttribute(1, "class", "business-list-item " + (ListType == ListTypeEnum.Activities ? "activities" : "addresses"));
            __builder.AddContent(2, BusinessListContent);
            __builder.CloseElement();
        }

        [Parameter]
        public RenderFragment BusinessListContent { get; set; }

        [Parameter]
        public ListTypeEnum ListType { get; set; } = ListTypeEnum.Activities;


        public enum ListTypeEnum
        {
            Activities,
            Addresses
        }
    }
}
