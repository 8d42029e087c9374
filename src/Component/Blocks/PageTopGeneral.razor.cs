/*
 * Renders a page-top block by building the render tree in code instead of Razor markup.
 * BuildRenderTree opens a Container whose child content is RenderContainerContent, which adds an
 * optional breadcrumb and then a Panel. The Panel gets two fragments: RenderHeader for the heading
 * from Rubrik and RenderIngress for the preamble paragraphs. One BackgroundColor value colors both
 * the container and the panel.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Blocks;

public class PageTopGeneral : ComponentBase
{
    #region Parameters

    [Parameter]
    public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.grey;

    [Parameter]
    public BreadcrumbData? Breadcrumb { get; set; } = new BreadcrumbData();

    [Parameter]
    public string? Rubrik { get; set; } = "";

    [Parameter]
    public List<RichTextItem>? Ingress { get; set; } = new List<RichTextItem>();

    #endregion Parameters


    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    /// <summary>
    /// The child content is passed as a RenderFragment, so it is built when Container renders its
    /// ChildContent and reads the parameter values current at that time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Container>(0);
        builder.AddAttribute(1, "UserClasses", "pagetop no-product");
        builder.AddAttribute(2, "ContainerBackgroundColorStyle", BackgroundColor);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderContainerContent);
        builder.CloseComponent();
    }

    private void RenderContainerContent(RenderTreeBuilder builder)
    {
        // The breadcrumb needs at least two ancestors, so with ShowBreadcrumb true and only one
        // ancestor it is skipped.
        if (Breadcrumb != null && Breadcrumb.ShowBreadcrumb && Breadcrumb.Ancestors.Count() >= 2)
        {
            builder.OpenComponent<Navigation.Breadcrumb>(4);
            builder.AddAttribute(5, "BreadcrumbData", Breadcrumb);
            builder.CloseComponent();
        }

        builder.OpenComponent<Panel>(6);
        builder.AddAttribute(7, "PanelBackgroundColor", BackgroundColor);
        builder.AddAttribute(8, "PanelHeaderContent", (RenderFragment)RenderHeader);
        builder.AddAttribute(13, "PanelIngress", (RenderFragment)RenderIngress);
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FontType>(9);
        builder.AddAttribute(10, "Style", FontStyle.h1);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
        {
            // Casting to MarkupString writes Rubrik as raw HTML rather than encoded text.
            content.AddContent(12, (MarkupString)Rubrik);
        }));
        builder.CloseComponent();
    }

    private void RenderIngress(RenderTreeBuilder builder)
    {
        foreach (var paragraph in Ingress)
        {
            // Each ingress item becomes its own preamble-styled FontType with no bottom margin, in
            // list order, so an empty list leaves the ingress slot empty.
            builder.OpenComponent<FontType>(14);
            builder.AddAttribute(15, "Style", FontStyle.preamble);
            builder.AddAttribute(16, "MarginBottom", MarginBottomStyle.zero);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(18, paragraph.ContentAsMarkup);
            }));
            builder.CloseComponent();
        }
    }
}
