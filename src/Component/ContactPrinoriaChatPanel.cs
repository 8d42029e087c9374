/*
 * Renders a grey expandable panel for a chat contact option. The header shows the block title plus
 * a status div whose CSS class and text come from StatusText and MaxWaitTimeText. The body lists
 * ingress paragraphs, then footnote paragraphs, then a PuzzelChat component. IsChatOpen, ConfigId,
 * CustomerKey, QueueKey and the block's button title pass straight through to PuzzelChat. The
 * container reports expand and contract through OnExpandContract, which HandleExpansion records in
 * isExpanded before requesting a re-render.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component;
public class ContactPrinoriaChatPanel : ComponentBase
{
  /// <summary>
  /// Supplies the title, ingress, footnotes and chat button label. A null value leaves those parts
  /// empty but still renders the status line and PuzzelChat.
  /// </summary>
  [Parameter]
  public Models.ContactBlockItem ContactBlockItem { get; set; }
  
/// <summary>
/// Appended to the literal "status " to form the status div's class. For example, "busy" gives the
/// class "status busy", and null leaves just "status ".
/// </summary>
[Parameter]
public string StatusText { get; set; }

[Parameter]
    public string StatusTextBil { get; set; }
    
[Parameter]
    public string StatusTextBat { get; set; }
    
[Parameter]
    public string StatusTextMC { get; set; }
    
[Parameter]
    public string StatusTextDjur { get; set; }

[Parameter]
public string StatusTextPrivat { get; set; }
    
[Parameter]
    public string StatusTextCompany { get; set; }

/// <summary>
/// Shown as small paragraph text inside the header's status div.
/// </summary>
[Parameter]
public string MaxWaitTimeText { get; set; }
    
[Parameter]
    public string MaxWaitTimeTextBil { get; set; }
    
    [Parameter]
    public string MaxWaitTimeTextMC { get; set; }
    
    [Parameter]
    public string MaxWaitTimeTextBat { get; set; }
    
    [Parameter]
    public string MaxWaitTimeTextDjur { get; set; }
    
    [Parameter]
    public string MaxWaitTimeTextCompany { get; set; }
    
    [Parameter]
    public string MaxWaitTimeTextPrivat { get; set; }
    
    /// <summary>
    /// CustomerKey, QueueKey, ConfigId and IsChatOpen are forwarded unchanged to PuzzelChat on
    /// every render; this panel never reads them itself.
    /// </summary>
    [Parameter]
    public string CustomerKey { get; set; }

    [Parameter]
    public string QueueKey { get; set; }

    [Parameter]
    public string ConfigId { get; set; }

    [Parameter]
    public bool IsChatOpen { get; set; }


    private bool isExpanded = false;
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Components.Prinoria.Component.Panel>(0);
        __builder.AddAttribute(1, "PanelBackgroundColor", Components.Prinoria.Models.BackgroundColor.grey);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Components.Prinoria.Component.ExpandableContainer>(3);
            __builder2.AddAttribute(4, "UserClasses", "contact chat");
            __builder2.AddAttribute(5, "IsExpandable", true);
            __builder2.AddAttribute(6, "LinkPosition", Components.Prinoria.Component.HorizontalPosition.Right);
            // Creating the callback with this as receiver binds it to this component, so the bool
            // the container raises reaches HandleExpansion.
            __builder2.AddAttribute(7, "OnExpandContract", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, HandleExpansion));
            __builder2.AddAttribute(8, "ContentHeader", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(9);
                __builder3.AddAttribute(10, "Style", Components.Prinoria.Models.FontStyle.h2sBlue);
                __builder3.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(12, ContactBlockItem?.Content.Title);
                }
                ));
                __builder3.CloseComponent();
                // Inserts a line break and indentation as literal markup between the title and the
                // status div.
                __builder3.AddMarkupContent(13, "\r\n            ");
                __builder3.OpenElement(14, "div");
                // Status class and wait text are separate parameters, so the parent must keep them
                // consistent; this component does not derive one from the other.
                __builder3.AddAttribute(15, "class", "status " + StatusText);
                __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(16);
                __builder3.AddAttribute(17, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                __builder3.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(19, MaxWaitTimeText);
                }
                ));
                __builder3.CloseComponent();
                __builder3.CloseElement();
            }
            ));
            __builder2.AddAttribute(20, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Both lists are null-checked separately before looping, because foreach over null
                // throws; either list can be absent without affecting the other.
                if (ContactBlockItem?.Content.Ingress != null)
                foreach (var paragraph in ContactBlockItem.Content.Ingress)
                {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(21);
                    __builder3.AddAttribute(22, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                    __builder3.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(24, paragraph.ContentAsMarkup);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                // Footnotes follow the ingress and use the smaller mini style.
                if (ContactBlockItem?.Footnote != null)
                foreach (var paragraph in ContactBlockItem.Footnote)
                {
                    __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(25);
                    __builder3.AddAttribute(26, "Style", Components.Prinoria.Models.FontStyle.mini);
                    __builder3.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(28, paragraph.ContentAsMarkup);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                // PuzzelChat is rendered last in the body, after all text, whatever IsChatOpen
                // holds; that flag is only handed on.
                __builder3.OpenComponent<Components.Prinoria.Component.PuzzelChat.PuzzelChat>(29);
                __builder3.AddAttribute(30, "IsChatOpen", IsChatOpen);
                __builder3.AddAttribute(31, "ConfigId", ConfigId);
                __builder3.AddAttribute(32, "CustomerKey", CustomerKey);
                __builder3.AddAttribute(33, "QueueKey", QueueKey);
                // The chat button label is the block's ButtonLink title, or null when the block or
                // its link is missing.
                __builder3.AddAttribute(34, "ChatButtonText", ContactBlockItem?.ButtonLink?.Title);
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
    /// <summary>
    /// Invoked by the container's OnExpandContract with the new expanded state. StateHasChanged
    /// queues a re-render of this panel after the field is updated.
    /// </summary>
    private void HandleExpansion(bool expanded)
    {
        isExpanded = expanded;
        StateHasChanged();
    }
}
