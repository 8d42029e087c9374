/*
 * Renders a generic collection as a ul of li elements, and each li is filled by the caller's
 * ChildContent template for its item. BuildRenderTree either writes every item directly or hands
 * the collection to Blazor's Virtualize component. Both paths build each li through
 * RenderListItem, so the boxed class and the click handling are the same in either mode. Whether
 * an item is boxed comes from IsBoxed, which falls back to the shared Boxed flag when no per-item
 * function is set.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel;

namespace Components.Prinoria.Component
{
    public class LinkList<TItem> : ComponentBase
    {
        [Parameter]
        [EditorRequired]
        public bool Virtualize { get; set; }


        [Parameter]
        [EditorRequired]
        public RenderFragment<TItem> ChildContent { get; set; } = default!;

        private Func<TItem, bool> _isBoxed = null;

        [Parameter]
        public Func<TItem, bool> IsBoxed
        {
            // The fallback lambda reads Boxed each time it runs, not when the getter runs, so a
            // later change to Boxed still takes effect.
            get => _isBoxed ?? new Func<TItem, bool>(i => Boxed);
            set => _isBoxed = value;
        }

        [Parameter]
        [EditorRequired]
        public ICollection<TItem> LinkItemList { get; set; }



        [Parameter]
        public bool Boxed { get; set; } = false;
        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<TItem> OnItemClick { get; set; }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null list renders nothing, not even an empty ul. An empty list renders an empty
            // ul.
            if (LinkItemList == null)
            {
                return;
            }

            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "ul--link-list " + UserClasses);
            if (Virtualize)
            {
                builder.OpenComponent<Microsoft.AspNetCore.Components.Web.Virtualization.Virtualize<TItem>>(2);
                builder.AddAttribute(3, "Items", LinkItemList);
                builder.AddAttribute(4, "ItemContent", (RenderFragment<TItem>)(item => itemBuilder =>
                {
                    itemBuilder.AddContent(5, RenderListItem(item));
                }));
                builder.CloseComponent();
            }
            else
            {
                foreach (TItem item in LinkItemList)
                {
                    builder.AddContent(6, RenderListItem(item));
                }
            }
            builder.CloseElement();
        }


        public RenderFragment RenderListItem(TItem item)
        {
            return (__builder2) =>
            {
                __builder2.OpenElement(7, "li");
                // A boxed item gets the class "li-link-item boxed". Otherwise the attribute is
                // "li-link-item " with a trailing space.
                __builder2.AddAttribute(8, "class", "li-link-item " + (IsBoxed(item) ? "boxed" : ""));
                // A click passes this li's item to OnItemClick. The component is the callback's
                // receiver, so it re-renders after the handler finishes.
                __builder2.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnItemClick.InvokeAsync(item)));
                __builder2.AddContent(10, ChildContent(item));
                __builder2.CloseElement();
            };
        }


    }
}
