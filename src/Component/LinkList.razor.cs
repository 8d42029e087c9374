using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component;

public partial class LinkList<TItem>
{
    [Parameter]
    [EditorRequired]
    public bool Virtualize { get; set; }

    /// <summary>
    /// EditorRequired only warns at design and build time; nothing here stops a null list from
    /// being passed.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public ICollection<TItem> LinkItemList { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment<TItem> ChildContent { get; set; } = default!;
}
