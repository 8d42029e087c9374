/*
 * Renders a single div whose class attribute is assembled from the base "container" class, the
 * caller's classes, a class cascaded from an ancestor, and several style enums mapped to class
 * names. Any attributes the caller passes that match no parameter are copied onto the same div,
 * and the child content goes inside it.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public class Container : ComponentBase
    {

        public enum MarginBottomStyle
        {
            mb10,
            mb15,
            mb25,
            none
        }

        /// <summary>
        /// Maps each margin option to its class, and none maps to an empty string. The indexer
        /// throws for a value cast from an integer outside these four members.
        /// </summary>
        private Dictionary<MarginBottomStyle,string> MarginBottomStyleDic = new Dictionary<MarginBottomStyle,string>()
        {
            {MarginBottomStyle.mb10,"mb-10"},
            {MarginBottomStyle.mb15,"mb-15"},
            {MarginBottomStyle.mb25,"mb-25"},
            {MarginBottomStyle.none,""}
        };

        /// <summary>
        /// Supplied by an ancestor's cascading value with this name. When there is none it stays
        /// null and adds nothing to the class.
        /// </summary>
        [CascadingParameter(Name = "SelectableParentClass")]
        public string SelectableParentClass { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        [Parameter]
        public bool HoverableContainer { get; set; } = false;

        [Parameter]
        public BackgroundColor ContainerBackgroundColorStyle { get; set; } = BackgroundColor.none;

        [Parameter]
        public BoxShadow ContainerBoxShadowStyle { get; set; } = BoxShadow.none;

        [Parameter]
        public ContainerSize ContainerSizeStyle { get; set; } = ContainerSize.none;

        [Parameter]
        public MarginBottomStyle ContainerMarginBottomStyle { get; set; } = MarginBottomStyle.none;

        protected string CssClasses => "container " + UserClasses;

        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // The line breaks and spaces only separate class tokens. With SelectableParentClass
            // null, mb15, background transparent and HoverableContainer true, the tokens are
            // "container", "mb-15", "bg-transparent", "transparent" and "hoverable". Shadow and
            // size add their enum names unless their underlying value is 0.
            __builder.AddAttribute(1, "class", CssClasses + " " + (SelectableParentClass != null ? SelectableParentClass : "") + " " + MarginBottomStyleDic[ContainerMarginBottomStyle] + "\r\n    " + (ContainerBackgroundColorStyle != BackgroundColor.none ? ("bg-" + ContainerBackgroundColorStyle.ToString() + " " + ContainerBackgroundColorStyle.ToString()) : "") + "\r\n    " + (ContainerBoxShadowStyle != 0 ? ContainerBoxShadowStyle.ToString() : "") + "\r\n    " + (ContainerSizeStyle != 0 ? ContainerSizeStyle.ToString() : "") + "\r\n    " + (HoverableContainer ? "hoverable": ""));
            // These are added after class, so a caller-supplied "class" among the unmatched
            // attributes replaces the computed one.
            __builder.AddMultipleAttributes(2, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.IEnumerable<KeyValuePair<string, object>>>(AdditionalAttributes));
            if (ChildContent != null)
            {
                __builder.AddContent(3, ChildContent);
            }
            __builder.CloseElement();
        }
    }
}
