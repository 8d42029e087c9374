using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel;

namespace Components.Prinoria.Component;

/// <summary>
/// A totally awesome title component!
/// </summary>
public class Title : ComponentBase
{
    [Parameter]
    public string? UserClasses { get; set; }

    /// <summary>
    /// The actual title of the component
    /// </summary>
    [Parameter]
    public RenderFragment? TitleHeadingText { get; set; }

    /// <summary>
    /// Small text under the Title (optional)
    /// </summary>
    [Parameter]
    public RenderFragment? TitleText { get; set; }

    /// <summary>
    /// Button RenderFragment on right side of title (optional)
    /// </summary>
    [Parameter]
    public RenderFragment? TitleButton { get; set; }

    /// <summary>
    /// Text of a regular button on right side of title (optional, used only when TitleButton is not set).
    /// </summary>
    [Parameter]
    public string TitleButtonText { get; set; } = "";

    /// <summary>
    /// MarginBottom style of title
    /// </summary>
    [Parameter]
    public TitleMarginBottomStyle MarginBottomStyle { get; set; } = TitleMarginBottomStyle.mb25;

    /// <summary>
    /// Icon Style (optional). 
    /// </summary>
    [Parameter]
    public string IconStyle { get; set; } ="" ;
    /// <summary>
    /// Icon Image (optional).
    /// </summary>
    [Parameter]
    public ImageObject IconImage { get; set; } = new ImageObject();
    
    /// <summary>
    /// Every TitleMarginBottomStyle value must have an entry here, since the lookup in
    /// BuildRenderTree uses the indexer and throws KeyNotFoundException for a missing key.
    /// </summary>
    private Dictionary<TitleMarginBottomStyle, String> MarginBottomStyleDic = new Dictionary<TitleMarginBottomStyle, string>()
    {
        {TitleMarginBottomStyle.mb0, "mb-0" },
        {TitleMarginBottomStyle.mb10, "mb-10" },
        {TitleMarginBottomStyle.mb15, "mb-15" },
        {TitleMarginBottomStyle.mb25, "mb-25" },
        {TitleMarginBottomStyle.mb30, "mb-30" },
        {TitleMarginBottomStyle.none, "" }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The icon image is shown only when ImageUrl is non-empty; IconImage is assumed non-null,
        // so setting the parameter to null would throw here.
        bool hasIconImage = !string.IsNullOrEmpty(IconImage.ImageUrl);
        // The leading space keeps these classes separate from the base class when concatenated; an
        // empty IconStyle adds no icon classes at all.
        string iconClasses = IconStyle == "" ? "" : " title-icon title-component-icon " + IconStyle;

        builder.OpenElement(0, "div");
        // A null UserClasses concatenates as an empty string, leaving only a trailing space in the
        // class list.
        builder.AddAttribute(1, "class", "title-component " + MarginBottomStyleDic[MarginBottomStyle] + " " + UserClasses);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "title-component-content  " + iconClasses + " " + (hasIconImage ? " icon-image " : ""));
        if (hasIconImage)
        {
            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "src", IconImage.ImageUrl);
            // A null alt tag becomes an empty alt attribute rather than leaving the attribute out.
            builder.AddAttribute(6, "alt", IconImage.ImageAltTag ?? "");
            builder.CloseElement();
        }
        builder.AddContent(7, TitleHeadingText);
        builder.AddMarkupContent(8, "\r\n        ");
        builder.AddContent(9, TitleText);
        builder.CloseElement();

        // A TitleButton fragment takes precedence; the plain button is rendered only when no
        // fragment is given and the text is non-empty.
        if (TitleButton != null)
        {
            builder.AddContent(10, TitleButton);
        }
        else if (TitleButtonText != "")
        {
            // This button has no click handler, so it renders but triggers nothing by itself.
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "title-component-button link-button");
            builder.AddContent(13, TitleButtonText);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
