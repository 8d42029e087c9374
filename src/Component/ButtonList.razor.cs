/*
 * Renders a ul with one clickable li per element of LinkItems, each wrapping the caller's
 * ChildContent template for that item. The same RenderListItem fragment is used whether items are
 * written directly or through the Virtualize component, and clicking an item raises OnItemClick
 * with that item.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Components.Prinoria.Component;

public class ButtonList<TItem> : ComponentBase
{

    [Parameter] public bool Virtualize { get; set; }

    [Parameter]
    public RenderFragment<TItem> ChildContent { get; set; } = default!;

    [Parameter]
    public ICollection<TItem> LinkItems { get; set; } = default!;

    private Func<TItem, bool> _isBoxed = default;

    [Parameter]
    public Func<TItem, bool> IsBoxed
    {
        // With no function supplied, every item uses the Boxed parameter, which is read at call
        // time so later changes apply.
        get => _isBoxed ?? ((TItem i) => Boxed);
        set => _isBoxed = value;
    }

    [Parameter]
    public EventCallback<TItem> OnItemClick { get; set; } = default;

    [Parameter]
    public bool Boxed { get; set; } = false;

    [Parameter]
    public string UserClasses { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null collection renders nothing at all, not even the empty ul.
        if (LinkItems == null)
            return;

        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "ul--button-list " + UserClasses);
        if (Virtualize)
        {
            // Virtualize renders only the items in view, building each one with the same
            // RenderListItem fragment.
            builder.OpenComponent<Virtualize<TItem>>(2);
            builder.AddAttribute(3, "Items", LinkItems);
            builder.AddAttribute(4, "ItemContent", (RenderFragment<TItem>)(item => RenderListItem(item)));
            builder.CloseComponent();
        }
        else
        {
            foreach (var linkItem in LinkItems)
            {
                builder.AddContent(5, RenderListItem(linkItem));
            }
        }
        builder.CloseElement();
    }

    public RenderFragment RenderListItem(TItem item) => builder =>
    {
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", $"li-link-item {(IsBoxed(item) ? "boxed" : "")}");
        // The lambda captures this item, so each li reports its own item to OnItemClick.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnItemClick.InvokeAsync(item)));
        builder.AddContent(3, ChildContent(item));

        builder.CloseElement();
    };
}
