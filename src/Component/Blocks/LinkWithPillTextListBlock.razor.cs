/*
 * Renders a titled list of links, each optionally prefixed by a red pill label. An optional Rubrik
 * heading sits above a LinkList that receives the whole Links list and renders each item through
 * the template passed as ChildContent. That template turns one LinkWithPillTextItem into a
 * link-style FontType whose content is the pill, when present, followed by the item title.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class LinkWithPillTextListBlock : ComponentBase
    {
        [Inject] IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Rubrik and Links default to an empty string and an empty list, so a block with no
        /// parameters renders a panel with no heading and an empty LinkList.
        /// </summary>
        [Parameter]
        public string? Rubrik { get; set; } = "";

        [Parameter]
        public List<LinkWithPillTextItem> Links { get; set; } = new List<LinkWithPillTextItem>();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            #region <Panel>
            __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
            __builder.AddAttribute(1, "UserClasses", "link-list-block block-margin");
            // This panel has no background colour and uses the standard size, unlike the white or
            // grey panels of the other blocks.
            __builder.AddAttribute(2, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.BackgroundColor>(Models.BackgroundColor.none));
            __builder.AddAttribute(3, "PanelSize", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Panel.PanelSizeStyle>(Panel.PanelSizeStyle.standard));
            #region ChildContent
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
                #region <FontType>
                if (!string.IsNullOrEmpty(Rubrik))
                {
                __builder2.OpenComponent<FontType>(5);
                __builder2.AddAttribute(6, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.h2m));
                #region ChildContent
                __builder2.AddAttribute(7, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.AddContent(8, Rubrik);
                }));
                #endregion
                    __builder2.CloseComponent();
                }
                #endregion
                #region <LinkList>
                // Only a null Links, passed explicitly by a parent, skips the LinkList; an empty
                // list still renders the LinkList component with no items.
                if (Links != null)
                {
                    __builder2.OpenComponent<LinkList<Components.Prinoria.Models.prinoria.se.LinkWithPillTextItem>>(9);
                    __builder2.AddAttribute(10, "Virtualize", false);
                    __builder2.AddAttribute(11, "LinkItemList", Links);
                    // ChildContent is a RenderFragment<T> template: LinkList calls it with each
                    // item, and it returns the fragment that draws that one item using the
                    // LinkItem parameter.
                    __builder2.AddAttribute(12, "ChildContent", (RenderFragment<Components.Prinoria.Models.prinoria.se.LinkWithPillTextItem>)((Components.Prinoria.Models.prinoria.se.LinkWithPillTextItem LinkItem) => (__builder3) => {
                        #region <FontType>
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(13);
                    // The item's Href and target are passed to FontType as LinkHref and
                    // LinkTarget; no separate a element is opened here.
                    __builder3.AddAttribute(14, "LinkHref", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(LinkItem.Href));
                    // Every target, "_self" included, uses the item's own TargetEnum, so
                    // links open where they are configured to.
                    __builder3.AddAttribute(15, "LinkTarget", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.LinkTargetType>(LinkItem.TargetEnum));
                    __builder3.AddAttribute(16, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.link));
                        #region ChildContent
                    __builder3.AddAttribute(17, "ChildContent", (RenderFragment)((__builder4) => {
                        #region <span>
                        // The pill span is added only when PillText has text, and it comes before
                        // the title inside the link.
                        if (!string.IsNullOrEmpty(LinkItem.PillText))
                        {
                        __builder4.OpenElement(18, "span");
                        // The span's class is fixed to "pill red", and the text inside it uses the
                        // pillWhite font style.
                        __builder4.AddAttribute(19, "class", "pill red");
                        #region <FontType>
                        __builder4.OpenComponent<FontType>(20);
                        __builder4.AddAttribute(21, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(Models.FontStyle.pillWhite));
                        #region ChildContent
                        __builder4.AddAttribute(22, "ChildContent", (RenderFragment)((__builder5) => {
                            __builder5.AddContent(23, LinkItem.PillText);
                        }));
                        #endregion
                        __builder4.CloseComponent();
                        #endregion
                        __builder4.CloseElement();
                        }
                        #endregion
                        // Title is added as plain content after the optional span, with no
                        // wrapping element of its own.
                        __builder4.AddContent(24, LinkItem.Title);
                    }));
                        #endregion
                    __builder3.CloseComponent();
                        #endregion
                    }));
                    // LinkList is closed inside the null check, so its open and close calls stay
                    // paired whichever branch runs.
                    __builder2.CloseComponent();
                }
                #endregion
            }));
            #endregion
            __builder.CloseComponent();
            #endregion
        }
    }
}
