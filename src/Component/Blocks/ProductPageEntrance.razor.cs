/*
 * Renders a product entrance block with a title, an image and a button whose click opens its link
 * through JavaScript interop.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks;


public partial class ProductPageEntrance
{
    [Inject]
    private IJSRuntime _jsRuntime { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public LinkItem ButtonLink { get; set; } = new();

    [Parameter]
    public ImageObject Image { get; set; } = new();

    private void FollowLink()
    {
        // Calls the browser's open function with the link's address. When Target is null it uses
        // "_top", which replaces the whole window.
        _jsRuntime.InvokeVoidAsync("open", ButtonLink.Href, ButtonLink.Target ?? "_top");
    }
}
