/*
 * Renders expandable tabs built from Data, one Tab per item, each holding its own open state. Each
 * time parameters are set, existing Tab objects are reused by matching their Data, so open state
 * survives. Clicking a tab link calls SetActive, which may close the others, flips Open and makes
 * the tab ActiveTab. Tabs marked NeedsToggle have their height toggled in JavaScript after a later
 * render, either on the tab's own container or by its index inside the tabset element.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Rendering;
using Components.Prinoria.Models;

namespace Components.Prinoria.Component
{
    public partial class TabSet<TItem> : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public DisplayStyle Style { get; set; } = DisplayStyle.TabSet;
        [Parameter] public OpenDirection OpenDirection { get; set; } = OpenDirection.down;
        private bool _autoClose = false;
        [Parameter]
        public bool AutoClose { get => Style == DisplayStyle.TabSet || _autoClose;  set => _autoClose = value; }

        [Parameter]
        public bool KeepOpenIfOnlyOne { get; set; } = false;

        [Parameter]
        public IEnumerable<TItem> Data { get; set; }
        public IEnumerable<Tab> Tabs { get; set; } = new List<Tab>();

        [Parameter]
        public EventCallback<TItem> OnTabActivate { get; set; }
        public IEnumerable<Tab> VisibleTabs { get => Tabs.Where(i => i.Hidden == false); }

        private Tab _activeTab = null;

        [Parameter]
        public bool SEOSafe { get; set; } = false;

        public Tab ActiveTab
        {
            get => _activeTab;
            set
            {
                _activeTab = value;
                // OnTabActivate is fired without being awaited; value must not be null, since its
                // Data is read here.
                OnTabActivate.InvokeAsync(_activeTab.Data);
                StateHasChanged();
            }
        }

        [Parameter]
        public RenderFragment<Tab> Title { get; set; }

        [Parameter]
        public RenderFragment<Tab> Content { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = string.Empty;

        private ElementReference ThisTabset { get; set; }

        protected override Task OnParametersSetAsync()
        {
            // Keyed by Data, so items must be distinct and non-null or ToDictionary throws;
            // matching uses TItem's equality. Data itself must be set before this runs.
            var currentTabs = Tabs.ToDictionary(t => t.Data, t => t);

            Tabs = Data.Select(item =>
            {
                // New items get a fresh closed Tab; tabs whose item left Data are dropped from
                // Tabs.
                if (!currentTabs.TryGetValue(item, out var tab))
                {
                    tab = new Tab
                    {
                        Data = item,
                        Owner = this
                    };
                }
                return tab;
            }).ToList();

            // Only applies when there is exactly one tab, so First() always has a tab to return.
            if (KeepOpenIfOnlyOne && Tabs.Count() == 1 && Tabs.First() != ActiveTab)
            {
                // SetActive toggles Open rather than setting it, so this opens the single tab only
                // when it is currently closed.
                Tabs.First().SetActive();
            }

            return base.OnParametersSetAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // No toggling happens on the first render; flags raised then wait for the next render.
            if (firstRender) { return; }
             // The counter advances for every tab in Tabs, hidden ones included, so the index sent
             // to the script is the tab's position in Tabs.
             int TabIndexCounter = 0;
            foreach (var tab in Tabs)
            {
                // A tab with a captured container is toggled directly; otherwise the tabset
                // element plus index is used, and if neither has an Id the flag stays set for a
                // later render.
                if (tab.NeedsToggle && tab.container.Id != null) 
                {
                    await tab.Owner.JSRuntime.InvokeVoidAsync("toggleTabsetHeight", tab.container, tab.Open, 100);
                    tab.NeedsToggle = false;
                }
                else if (tab.NeedsToggle && ThisTabset.Id != null)
                {
                    await JSRuntime.InvokeVoidAsync("toggleTabsetHeightViaIndex", ThisTabset, tab.Open, 100, TabIndexCounter);
                    tab.NeedsToggle = false;
                }
                TabIndexCounter++;
            }
        }

        /// <summary>
        /// Per-item state; Owner links back to the tabset so any state change can trigger its
        /// re-render.
        /// </summary>
        public class Tab
        {
            public TabSet<TItem> Owner { get; init; }
            public ElementReference container { get; set; }
            public TItem Data { get; set; }
            public bool IsFAQList { get; set; } = false;

            public bool Hidden { get; set; } = false;
            private bool _open = false;

            public bool Enabled { get; set; } = true;
            /// <summary>
            /// Setting Open queues a toggle only once the container reference has an Id; before
            /// that the value changes without setting NeedsToggle.
            /// </summary>
            public bool Open { get => _open; set { _open = value; if(container.Id != null) { ToggleDiv(); } } }
            internal string MaxTabHeight { get; set; } = "300px";

            public bool NeedsToggle { get; set; } = false;

            public void ToggleDiv()
            {
                NeedsToggle = true;
                Owner.StateHasChanged();
            }
            public void ToggleDivViaStyle()
            {
                NeedsToggle = true;
                Owner.StateHasChanged();
            }

            public void SetActive()
            {
                // With auto-close every other tab is closed first, and each of their Open setters
                // may queue its own toggle.
                if (Owner.AutoClose)
                    Owner.Tabs.Where(i => !i.Equals(this)).ToList().ForEach(i => i.Open = false);

                Open = !Open;
                Owner.ActiveTab = this;
            }
        }

        public RenderFragment GetTabLink(Tab tab)
        {
            return __builder2 => {
                __builder2.OpenElement(0, "button");
                // For example an open tab in FaqLeftArrow style gets the classes tab, clickable,
                // active and leftarrow, with extra spaces between them.
                __builder2.AddAttribute(1, "class", "tab clickable " + (tab.Open ? " active " : "") + " " + (Style == DisplayStyle.FaqLeftArrow ? " leftarrow " : ""));
                // ToggleDiv runs after SetActive so NeedsToggle is set even when the container has
                // no Id yet, letting the index-based path in OnAfterRenderAsync handle it.
                __builder2.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { tab.SetActive(); tab.ToggleDiv(); }));
                __builder2.AddContent(3, Title.Invoke(tab));
                __builder2.CloseElement();
            };
        }
    }
}
