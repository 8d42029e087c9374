/*
 * Declares the parameters of a Blazor page-top component. Each has a non-null default except
 * MiniRubrik, so a parent may leave any of them unset.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks;

public partial class PageTopSimple : ComponentBase
{
    [Parameter]
    public BreadcrumbData Breadcrumb { get; set; } = new();

    [Parameter]
    public string Rubrik { get; set; } = "";

    [Parameter]
    public List<RichTextItem> Ingress { get; set; } = new();

    /// <summary>
    /// Unlike the other parameters this defaults to null, so any code reading it must handle the
    /// missing case.
    /// </summary>
    [Parameter]
    public string? MiniRubrik { get; set; } = null;

    [Parameter]
    public ImageObject LogoType { get; set; } = new();

    [Parameter]
    public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.none;
}
