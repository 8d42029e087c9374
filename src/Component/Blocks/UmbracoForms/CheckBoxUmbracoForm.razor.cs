/*
 * Renders a single checkbox box with a title, an optional tooltip and passed-through attributes,
 * and holds no checked state of its own. BuildRenderTree builds a Container whose classes combine
 * the margin class, UserClasses and a tooltip class. Inside it comes an UmbracoToolTip when
 * helpTipVisible is true, then the title text, then one SelectableBoxUmbracoForm.
 * AdditionalAttributes are spread onto that box, so anything else the box needs reaches it only
 * through them. Inside the box, Label becomes the heading and TitleText repeats as smaller body
 * text.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Component.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace Components.Prinoria.Component.Blocks.UmbracoForms
{
    public class CheckBoxUmbracoForm : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string TitleText { get; set; }

        [Parameter]
        public string Label { get; set; }
        

        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        private string _helpTip = null;
        [Parameter]
        public bool helpTipVisible { get; set; } = true;

        /// <summary>
        /// Reads back null while helpTipVisible is false but keeps the stored value, so the text
        /// returns once the flag is true again.
        /// </summary>
        [Parameter]
        public string? helpTip
        {
            get
            {
                return helpTipVisible ? _helpTip : null;
            }
            set
            {
                _helpTip = value;
            }
        }

        [Parameter]
        public ContainerMarginBottomStyles ContainerMarginBottomStyle { get; set; } = ContainerMarginBottomStyles.mb35;

        /// <summary>
        /// Maps the margin enum to a CSS class; an enum value absent here throws
        /// KeyNotFoundException when BuildRenderTree indexes the map.
        /// </summary>
        private Dictionary<ContainerMarginBottomStyles, string> ContainerMarginBottomStyleDic = new Dictionary<ContainerMarginBottomStyles, string>
            {
                { ContainerMarginBottomStyles.mb0, "mb-0" },
                { ContainerMarginBottomStyles.mb10, "mb-10" },
                { ContainerMarginBottomStyles.mb15, "mb-15" },
                { ContainerMarginBottomStyles.mb25, "mb-25" },
                { ContainerMarginBottomStyles.mb30, "mb-30" },
                { ContainerMarginBottomStyles.mb35, "mb-35" },
                { ContainerMarginBottomStyles.none, "" }
            };

        [Parameter]
        public List<KeyValuePair<string, object>> AdditionalAttributes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            // Produces the margin class, then UserClasses, then "input-container-with-tooltip"
            // when the tooltip is visible. With mb35, UserClasses "x" and the tooltip on, the
            // result is "mb-35 x  input-container-with-tooltip", with two spaces before the last
            // class; with the tooltip off, the string ends in spaces.
            builder.AddAttribute(1, "UserClasses", $"{ContainerMarginBottomStyleDic[ContainerMarginBottomStyle]} {UserClasses}  {(helpTipVisible ? "input-container-with-tooltip" : "")}");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // The UmbracoToolTip receives this component's Id and the type "checkbox", and it
                // renders whenever helpTipVisible is true, even with no helpTip text.
                if (helpTipVisible)
                {
                    content.OpenComponent<UmbracoToolTip>(3);
                    content.AddAttribute(4, "Id", Id);
                    content.AddAttribute(5, "ToolTipText", helpTip);
                    content.AddAttribute(6, "UmbracoQuestionType", "checkbox");
                    content.CloseComponent();
                }

                // TitleText appears here above the box and again inside the box's TitleText slot
                // further down.
                content.OpenComponent<FontType>(7);
                content.AddAttribute(8, "FontTypeText", TitleText);
                content.AddAttribute(9, "Style", FontStyle.paragraph500);
                content.CloseComponent();
                content.AddMarkupContent(10, "\r\n\r\n    ");

                content.OpenComponent<SelectableBoxUmbracoForm>(11);
                content.AddAttribute(12, "disabled", Disabled);
                content.AddAttribute(13, "SelectableTypeStyle", SelectableBoxUmbracoForm.SelectableType.Checkbox);
                // These come after disabled and SelectableTypeStyle, so under Blazor's last-wins
                // rule for splatted attributes, an entry with either name here replaces the
                // explicit value.
                content.AddMultipleAttributes(14, AdditionalAttributes);
                content.AddAttribute(15, "ChildContent", (RenderFragment)(boxContent =>
                {
                    boxContent.OpenComponent<Title>(16);
                    boxContent.AddAttribute(17, "MarginBottomStyle", TitleMarginBottomStyle.mb0);
                    boxContent.AddAttribute(18, "TitleHeadingText", (RenderFragment)(headingContent =>
                    {
                        // Label becomes the heading only when it is non-empty. It gets the XXS
                        // bottom margin when TitleText is also set, since TitleText then renders
                        // beneath it, and zero margin otherwise. Example: Label "Accept" with an
                        // empty TitleText takes the zero-margin branch.
                        if (!string.IsNullOrEmpty(TitleText) && !string.IsNullOrEmpty(Label))
                        {
                            headingContent.OpenComponent<FontType>(19);
                            headingContent.AddAttribute(20, "Style", FontStyle.h2s);
                            headingContent.AddAttribute(21, "MarginBottom", Models.MarginBottomStyle.XXS);
                            headingContent.AddAttribute(22, "ChildContent", (RenderFragment)(fontContent =>
                            {
                                fontContent.AddContent(23, Label);
                            }));
                            headingContent.CloseComponent();
                        }
                        else if (!string.IsNullOrEmpty(Label))
                        {
                            headingContent.OpenComponent<FontType>(24);
                            headingContent.AddAttribute(25, "Style", FontStyle.h2s);
                            headingContent.AddAttribute(26, "MarginBottom", Models.MarginBottomStyle.zero);
                            headingContent.AddAttribute(27, "ChildContent", (RenderFragment)(fontContent =>
                            {
                                fontContent.AddContent(28, Label);
                            }));
                            headingContent.CloseComponent();
                        }
                    }));
                    boxContent.AddAttribute(29, "TitleText", (RenderFragment)(textContent =>
                    {
                        if (!string.IsNullOrEmpty(TitleText))
                        {
                            textContent.OpenComponent<FontType>(30);
                            textContent.AddAttribute(31, "Style", FontStyle.paragraphSmall400);
                            textContent.AddAttribute(32, "ChildContent", (RenderFragment)(fontContent =>
                            {
                                fontContent.AddContent(33, TitleText);
                            }));
                            textContent.CloseComponent();
                        }
                    }));
                    boxContent.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
