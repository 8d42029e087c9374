/*
 * Renders an FAQ section: a container holding a grey panel whose heading text and size come from
 * parameters, whose body is an FAQList, and whose link-button slot holds an optional centred
 * secondary button. The parameters pass straight through to Panel and FAQList; this component only
 * arranges them and decides whether the button appears.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks
{
    public class FAQBlock : ComponentBase
    {
        [Inject] IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// If the parent omits a parameter, the defaults apply: h2m heading, Faq display style, an
        /// empty Accordion, an empty heading, an empty LinkItem and SEOSafe off.
        /// </summary>
        [Parameter]
        public FontStyle HeaderSize { get; set; } = FontStyle.h2m;

        [Parameter]
        public DisplayStyle ViewStyle { get; set; } = DisplayStyle.Faq;

        [Parameter]
        public Accordion FaqObject { get; set; } = new Accordion();

        [Parameter]
        public string PanelHeading { get; set; } = "";

        [Parameter]
        public LinkItem LinkButton { get; set; } = new LinkItem();

        /// <summary>
        /// SEOSafe is forwarded unchanged to FAQList, which decides what it affects.
        /// </summary>
        [Parameter]
        public bool SEOSafe { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            #region <Container>
            __builder.OpenComponent<Container>(0);
            __builder.AddAttribute(1, "UserClasses", "FAQBlockContainer block-margin");
            #region ChildContent
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                #region <Panel>
                __builder2.OpenComponent<Components.Prinoria.Component.Panel>(3);
                __builder2.AddAttribute(4, "PanelHeadingText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(PanelHeading));
                __builder2.AddAttribute(5, "PanelHeadingSize", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.FontStyle>(HeaderSize));
                __builder2.AddAttribute(6, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.BackgroundColor>(Models.BackgroundColor.grey));
                __builder2.AddAttribute(7, "UserClasses", "faqPanel");
                #region ChildContent
                __builder2.AddAttribute(8, "ChildContent", (RenderFragment)((__builder3) => {
                    #region <FAQList>
                    // FAQList receives the display style, the Accordion data and the SEOSafe flag
                    // exactly as given; because of the default Accordion, an FAQ with no data
                    // still renders the list component.
                    __builder3.OpenComponent<FAQList>(9);
                    __builder3.AddAttribute(10, "DisplayStyle", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.DisplayStyle>(ViewStyle));
                    __builder3.AddAttribute(11, "Faq", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Models.prinoria.se.Accordion>(FaqObject));
                    __builder3.AddAttribute(12, "SEOSafe", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(SEOSafe));
                    __builder3.CloseComponent();
                    #endregion
                }));
                #endregion
                #region <PanelLinkButton>
                __builder2.AddAttribute(13, "PanelLinkButton", (RenderFragment)((__builder3) => {
                    // The button appears only when LinkButton.Title has text. Href is not checked,
                    // so a titled link with no Href still produces a button. With the default
                    // empty LinkItem this slot renders nothing.
                    if (!string.IsNullOrEmpty(LinkButton.Title))
                    {
                    #region <Button>
                    __builder3.OpenComponent<Button>(14);
                    // The whole LinkItem goes to Button as its link target, and its Title is also
                    // passed separately as the visible button text.
                    __builder3.AddAttribute(15, "ButtonHrefLink", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<LinkItem>(LinkButton));
                    __builder3.AddAttribute(16, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Button.ButtonType>(Button.ButtonType.Secondary));
                    __builder3.AddAttribute(17, "positionButton", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Component.Button.ButtonPosition>(Button.ButtonPosition.center));
                    __builder3.AddAttribute(18, "ButtonText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(LinkButton.Title));
                    __builder3.CloseComponent();
                    #endregion
                    }
                }));
                #endregion
                // Closing Panel ends its attribute list; the fragments added above are invoked
                // later, when Panel renders.
                __builder2.CloseComponent();
                #endregion
            }));
            #endregion
            __builder.CloseComponent();
            #endregion
        }
    }
}
