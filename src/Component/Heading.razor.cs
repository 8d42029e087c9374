/*
 * Renders a heading in one of three layouts chosen from Type and IconContent. NONE gives a
 * clickable div holding the icon and the child content, with no Typography. Any other type renders
 * a Typography component whose element type comes from Mapping. That Typography is wrapped in a
 * clickable icon container when an icon is supplied and the type allows an icon layout.
 * GetHeadingClassForType is a separate static lookup from HeadingType to a CSS class name.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel;

namespace Components.Prinoria.Component
{
    public class Heading : ComponentBase
    {
        [Parameter]
        public HeadingType Type { get; set; } = HeadingType.H1;
        [Parameter]
        public FontSize Size { get; set; } = FontSize.Large;
        [Parameter]
        public VisualStyle Style { get; set; } = VisualStyle.Default;
        [Parameter]
        public string UserClasses { get; set; } = string.Empty;
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public RenderFragment IconContent { get; set; }
        [Parameter]
        public EventCallback<MouseEventArgs> OnClickCallBack { get; set; }

        public enum HeadingType
        {
            H1, H2, H2L, H2M, H2S, NONE
        }

        /// <summary>
        /// Covers every HeadingType except NONE; the indexer would throw KeyNotFoundException for
        /// NONE, and BuildRenderTree avoids that by handling NONE in its first branch.
        /// </summary>
        private Dictionary<HeadingType, ElementType> Mapping = new Dictionary<HeadingType, ElementType>()
        {
            { Heading.HeadingType.H1, ElementType.H1 },
            { Heading.HeadingType.H2, ElementType.H2 },
            { Heading.HeadingType.H2S, ElementType.H2S},
            { Heading.HeadingType.H2M, ElementType.H2M},
            { Heading.HeadingType.H2L, ElementType.H2L},
        };


        public static string GetHeadingClassForType(HeadingType ht)
        {

            // NONE, and any value outside the enum, falls to the default and yields an empty class
            // name.
            switch (ht)
            {
                case HeadingType.H1:
                    return "h1";
                case HeadingType.H2:
                    return "h2";
                case HeadingType.H2L:
                    return "h2-l";
                case HeadingType.H2M:
                    return "h2-m";
                case HeadingType.H2S:
                    return "h2-s";
                default:
                    return "";
            }

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // H2M and NONE are left out, so an H2M heading with IconContent set still takes the
            // plain Typography branch and does not render the icon.
            bool hasIconLayout = Type == HeadingType.H1 || Type == HeadingType.H2 || Type == HeadingType.H2S || Type == HeadingType.H2L;

            if (Type == HeadingType.NONE)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "headingIcon-container");
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallBack));
                builder.AddContent(3, IconContent);
                builder.AddMarkupContent(4, "\r\n        ");
                builder.AddContent(5, ChildContent);
                builder.CloseElement();
            }
            else if (IconContent == null || !hasIconLayout)
            {
                builder.OpenComponent<Typography>(6);
                builder.AddAttribute(7, "Size", Size);
                builder.AddAttribute(8, "Type", Mapping[Type]);
                builder.AddAttribute(9, "UserClasses", UserClasses);
                builder.AddAttribute(10, "OnClickCallBack", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallBack));
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddContent(12, ChildContent);
                }));
                builder.CloseComponent();
            }
            else if (hasIconLayout)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "headingIcon-container");
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallBack));
                builder.AddContent(16, IconContent);
                builder.AddMarkupContent(17, "\r\n        ");
                builder.OpenComponent<Typography>(18);
                builder.AddAttribute(19, "Type", Mapping[Type]);
                builder.AddAttribute(20, "UserClasses", UserClasses);
                builder.AddAttribute(21, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddContent(22, ChildContent);
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }


    }
}
