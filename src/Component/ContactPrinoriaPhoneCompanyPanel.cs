/*
 * Renders a grey expandable panel for a business phone contact. The header shows the CallBusiness
 * title and a status div styled by PhoneStatusCompany, with MaxWaitTimePhoneCompany as its text.
 * The body lists ingress paragraphs, mini footnotes and a centred secondary call Button. The
 * isPhoneCompanyVisible flag only changes the Button's CSS class, and the link and label are
 * passed either way. No state is kept between renders.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.PuzzelChat;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json.Linq;
using System;
using static Components.Prinoria.Component.Button;

namespace Components.Prinoria.Component;
public class ContactPrinoriaPhoneCompanyPanel : ComponentBase
{
  /// <summary>
  /// When false, the Button receives the class "disabled"; when true, it receives an empty class
  /// string. The panel content is rendered in both cases.
  /// </summary>
  [Parameter]
public bool isPhoneCompanyVisible { get; set; }

/// <summary>
/// Drives the title, ingress, footnotes and button. A null value still renders the status line and
/// a button with the fixed fallback label.
/// </summary>
[Parameter]
public Models.ContactBlockItem CallBusiness { get; set; }
    /// <summary>
    /// Concatenated after "status " to form the status div's class. For example, "closed" yields
    /// "status closed", and null leaves "status ".
    /// </summary>
    [Parameter]
    public string PhoneStatusCompany { get; set; }
    
    /// <summary>
    /// Plain text shown inside the status div under the title.
    /// </summary>
    [Parameter]
    public string MaxWaitTimePhoneCompany { get; set; }


    /// <summary>
    /// Sequence numbers 0 through 34 are fixed literals that Blazor's diff uses to match frames
    /// across renders, so edits should add new unique literals. Each Open must be closed on the
    /// same builder inside its lambda.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
        __builder.AddAttribute(1, "PanelBackgroundColor", Components.Prinoria.Models.BackgroundColor.grey);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Components.Prinoria.Component.ExpandableContainer>(3);
            __builder2.AddAttribute(4, "UserClasses", "contact call-business");
            __builder2.AddAttribute(5, "IsExpandable", true);
            __builder2.AddAttribute(6, "LinkPosition", Components.Prinoria.Component.HorizontalPosition.Right);
            __builder2.AddAttribute(7, "ContentHeader", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(8);
                __builder3.AddAttribute(9, "Style", Components.Prinoria.Models.FontStyle.h2sBlue);
                __builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(11, CallBusiness?.Content.Title);
                }
                ));
                __builder3.CloseComponent();
                // Inserts a line break and indentation as literal markup between the title and the
                // status div.
                __builder3.AddMarkupContent(12, "\r\n            ");
                __builder3.OpenElement(13, "div");
                __builder3.AddAttribute(14, "class", "status " + PhoneStatusCompany);
                __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(15);
                __builder3.AddAttribute(16, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                __builder3.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(18, MaxWaitTimePhoneCompany);
                }
                ));
                __builder3.CloseComponent();
                __builder3.CloseElement();
            }
            ));
            __builder2.AddAttribute(19, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Guarded so that a null CallBusiness or a null Ingress skips the loop, since
                // foreach over null throws.
                if (CallBusiness?.Content.Ingress != null)
                foreach (var paragraph in CallBusiness.Content.Ingress)
                {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(20);
                    __builder3.AddAttribute(21, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                    __builder3.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(23, paragraph.ContentAsMarkup);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                // Footnotes are checked independently of the ingress and render after it in the
                // mini style.
                if (CallBusiness?.Footnote != null)
                foreach (var paragraph in CallBusiness.Footnote)
                {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(24);
                    __builder3.AddAttribute(25, "Style", Components.Prinoria.Models.FontStyle.mini);
                    __builder3.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(27, paragraph.ContentAsMarkup);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                __builder3.OpenComponent<Components.Prinoria.Component.Button>(28);
                // Only styling changes with visibility. ButtonHrefLink is still set below, so
                // whether a disabled button can be followed depends on the Button component and
                // its CSS.
                __builder3.AddAttribute(29, "UserClasses", !isPhoneCompanyVisible ? "disabled" : "");
                __builder3.AddAttribute(30, "Type", Components.Prinoria.Component.Button.ButtonType.Secondary);
                __builder3.AddAttribute(31, "positionButton", Components.Prinoria.Component.Button.ButtonPosition.center);
                __builder3.AddAttribute(32, "ButtonHrefLink", CallBusiness?.ButtonLink);
                __builder3.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    // The label falls back to a fixed text when CallBusiness, ButtonLink or Title
                    // is null. The ?. chain makes the single null check cover all three before
                    // CallBusiness.ButtonLink.Title is read directly.
                    __builder4.AddContent(34, CallBusiness?.ButtonLink?.Title != null ? CallBusiness.ButtonLink.Title : "Ring oss");
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
