/*
 * Wraps child content in a container whose stuck state is reported back from JavaScript. After the
 * first render it passes the container element and a .NET reference to itself to the
 * menuStickyHandler script, which calls ChangeSticky. A real change flips isSticky, notifies
 * StickyChanged and re-renders. MediaStyle is turned into a CSS class name through a fixed
 * dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Components.Prinoria.Models;
using Components.Prinoria.Component;

namespace Components.Prinoria.Component
{
    public partial class Sticky : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }


        [Parameter] public EventCallback<bool> StickyChanged { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public StickyType stickyType { get; set; } = StickyType.WindowTop;
        [Parameter] public StickyType stickyTypeMobile { get; set; } = StickyType.WindowTop;

        [Parameter] public MediaStyleType MediaStyle { get; set; } = MediaStyleType.All;
        
        private Dictionary<MediaStyleType, string> MediaStyleDic = new Dictionary<MediaStyleType, string>()
        {
            {MediaStyleType.All, "desktop-and-mobile"},
            {MediaStyleType.DesktopOnly, "desktop-only"},
            {MediaStyleType.MobileOnly, "mobile-only"},
            {MediaStyleType.None, ""}
        };
        
        /// <summary>
        /// The MediaStyle value must be a key in MediaStyleDic or this indexer throws
        /// KeyNotFoundException; None maps to an empty class.
        /// </summary>
        private string mediaStyle { get => MediaStyleDic[MediaStyle]; }
        
        [Parameter] public string UserClasses { get; set; }

        public bool isSticky { get; set; } = false;

        [Parameter] public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.blue;

        public bool isStuck { get => isSticky; }

        public ElementReference StickyContainer { get; set; }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var obj = DotNetObjectReference.Create(this);
                // Registered only on the first render so the script gets the element and reference
                // once; the returned task is discarded, not awaited.
                _ = JSRuntime.InvokeAsync<bool>("menuStickyHandler", StickyContainer, obj);
            }
            return base.OnAfterRenderAsync(firstRender);
        }
        
        [JSInvokable]
        public async Task ChangeSticky(bool issticky)
        {
            // Repeated reports of the same state are ignored, so the callback and re-render happen
            // only on a change; because issticky differs from isSticky here, flipping makes them
            // equal.
            if (issticky != isSticky)
            {
                isSticky = !isSticky;

                await StickyChanged.InvokeAsync(issticky);
                StateHasChanged();
                
            }
        }
    }
}
