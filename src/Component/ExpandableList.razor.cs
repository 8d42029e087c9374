/*
 * Renders a collapsible navigation list that tracks the current page path relative to the app base
 * and marks itself when an item name matches that path. Clicking an item navigates to it. The
 * collapsed state is taken from ClosedByDefault after the first render and then flips with
 * ToggleNavMenu.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using System.Net.Http.Json;
using Components.Prinoria.Component.ExpandableContent;

namespace Components.Prinoria.Component;
#nullable disable
public partial class ExpandableList
{

    [Inject] NavigationManager _nav { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    [Parameter] public NavItems navItems { get; set; }

    bool _closedByDefault;
    [Parameter]
    public bool ClosedByDefault
    {
        get
        {
            return _closedByDefault;
        }
        set { _closedByDefault = value; }
    }

    bool _collapseNavMenu;

    string NavMenuCssClass => _collapseNavMenu ? "collapse" : null;

    string NavStateCssClass => _collapseNavMenu ? "closed" : "open";
    /// <summary>
    /// Makes a case-insensitive exact match of item names against currentUrl, and any match yields
    /// hasCurrent.
    /// </summary>
    string ContainsCurrentCssClass => navItems.navItems.Where(i => i.NavItemName.ToLower() == currentUrl.ToLower()).Count() > 0 ? "hasCurrent" : "";

    string currentUrl { get; set; } = "";
    void ToggleNavMenu()
    {
        _collapseNavMenu = !_collapseNavMenu;
    }


    protected override void OnParametersSet()
    {

        base.OnParametersSet();
    }
    protected override void OnAfterRender(bool firstRender)
    {

        if (firstRender)
        {
            // Set after the first render, so a re-render is requested to show the initial state.
            _collapseNavMenu = _closedByDefault;
            StateHasChanged();
        }
        base.OnAfterRender(firstRender);
    }
    protected override void OnInitialized()
    {

        // Strips the base URI, so the base followed by docs/intro gives docs/intro; the
        // LocationChanged subscription keeps this current on later navigation.
        currentUrl = _nav.Uri.Replace(_nav.BaseUri, "");
        _nav.LocationChanged += OnLocationChanges;
        base.OnInitialized();

    }
    private void OnLocationChanges(object sender, LocationChangedEventArgs locationChanges)
    {
        currentUrl = locationChanges.Location.Replace(_nav.BaseUri, "");
        StateHasChanged();
    }
    void ListClick(NavItem item)
    {
        // PageAndLink wins when it is non-empty; otherwise Page is used if it is not empty.
        if (item.Page != "" || (item.PageAndLink != null && item.PageAndLink != ""))
        {
            _nav.NavigateTo(item.PageAndLink != null && item.PageAndLink != "" ? item.PageAndLink : item.Page);
        }
    }
}
