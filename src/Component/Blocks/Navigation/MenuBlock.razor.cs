/*
 * Renders a header element with HeaderPrinoria inside it and forwards most of this block's
 * parameters to it under HeaderPrinoria's own attribute names, sometimes renamed, such as
 * UpperMenuItems to ClosedMenuList and MiddleImageUrl to HeaderImageSrc. The element reference is
 * only filled in while the renderer builds the DOM, so the JavaScript setup waits for
 * OnAfterRenderAsync. On the first render only, SetMenuScrollCheck passes that element and a .NET
 * reference to this instance to a global script function of the same name.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.Blocks.Navigation
{
    /// <summary>
    /// Page header block. It wraps HeaderPrinoria in a header element and, after the first render,
    /// hands that element to the browser-side scroll check.
    /// </summary>
    public class MenuBlockPrinoria : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "header");
            // The renderer runs this callback when it attaches the header element. Until then
            // Header holds a default reference that points to no DOM node, which is why the script
            // call happens after rendering.
            __builder.AddElementReferenceCapture(1, (__value) => {
                Header = __value;;
            }
            );
            __builder.OpenComponent<HeaderPrinoria>(2);
            // HeaderPrinoria matches these attribute names to its parameters by string, so a
            // renamed parameter there must be renamed here too, including the spelling of
            // ExandableMenuParentName.
            __builder.AddAttribute(3, "HostString", 
#nullable restore
                      HostString

#nullable disable
            );
            __builder.AddAttribute(4, "UserClasses", 
#nullable restore
                                      "header"

#nullable disable
            );
            // ToList copies the sequence on every render. A null MenuList would make this call
            // throw, so the empty-list default keeps the first render working when the caller
            // passes no menu.
            __builder.AddAttribute(5, "MenuList", 
#nullable restore
                                 MenuList.ToList()

#nullable disable
            );
            __builder.AddAttribute(6, "ExpandableMenuSeeMoreLink", 
#nullable restore
                                                         ExpandableMenuSeeMoreLink

#nullable disable
            );
            __builder.AddAttribute(7, "ClosedMenuList", 
#nullable restore
                                     UpperMenuItems

#nullable disable
            );
            __builder.AddAttribute(8, "ExandableMenuParentName", 
#nullable restore
                                          ExandableMenuParentName

#nullable disable
            );
            __builder.AddAttribute(9, "UpperRightButton", 
#nullable restore
                                        UpperRightButton

#nullable disable
            );
            __builder.AddAttribute(10, "HeaderImageSrc", 
#nullable restore
                                       MiddleImageUrl

#nullable disable
            );
            // HeaderPrinoria always gets true here, whatever value this block's own ShowMenu
            // parameter holds.
            __builder.AddAttribute(11, "ShowMenu", 
#nullable restore
                     true

#nullable disable
            );
            __builder.AddAttribute(12, "LoginLink", 
#nullable restore
                   LoginLink

#nullable disable
            );
            __builder.AddAttribute(13, "HomeLink", 
#nullable restore
                  HomeLink

#nullable disable
            );
            __builder.AddAttribute(14, "AnmalSkadaLink", 
#nullable restore
                        AnmalSkadaLink

#nullable disable
            );
            __builder.AddAttribute(15, "ShowTeaserButton", 
#nullable restore
                               ShowTeaserButton

#nullable disable
            );
            __builder.AddAttribute(16, "ContactLink", 
#nullable restore
                      ContactLink

#nullable disable
            );
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        #pragma warning restore 1998

       
        private ElementReference Header { get; set; }



        [Parameter]
        public string MiddleImageUrl { get; set; }

        /// <summary>
        /// Checking firstRender keeps the scroll check from being set up again on every later
        /// re-render of the same instance.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await SetMenuScrollCheck(); //-> JS
            }
        }

        public async Task SetMenuScrollCheck()
        {
            // The DotNetObjectReference gives the script a handle to this component instance,
            // which it can keep and use later to reach the component.
            var dotNetObjRef = DotNetObjectReference.Create(this);
            // The name must match a function in the page's global scope. If that function is
            // missing or throws, the awaited call fails with a JSException and OnAfterRenderAsync
            // fails with it.
            await jsRuntime.InvokeVoidAsync("SetMenuScrollCheck", Header, dotNetObjRef);
        }

        [Parameter]
        public IEnumerable<UmbracoNav> MenuList { get; set; } = new List<UmbracoNav>();

        [Parameter]
        public string ExandableMenuParentName { get; set; } = "";

        [Parameter]
        public LinkItem ExpandableMenuSeeMoreLink { get; set; } = new LinkItem();

        [Parameter]
        public List<LinkItem> UpperMenuItems { get; set; } = new List<LinkItem>();

        [Parameter]
        public LinkItem UpperRightButton { get; set; } = new LinkItem();

        [Parameter]
        public LinkItem UpperContactButton { get; set; } = new LinkItem();

        [Parameter]
        public LinkItem UpperLoginButton { get; set; } = new LinkItem();

        [Parameter]
        public bool IsLoggedIn { get; set; } = false;

        [Parameter]
        public bool ShowMenu { get; set; } = true;

        /// <summary>
        /// HeaderPrinoria gets this default host unless the page sets HostString.
        /// </summary>
        [Parameter]
        public string HostString {get;set;} = "https://dev.insurer.example";

        [Parameter]
        public LinkItem LoginLink { get; set; } = new LinkItem() {Href="/"};

        [Parameter]
        public LinkItem ContactLink { get; set; } = new LinkItem() { Href = "/" };

        /// <summary>
        /// HomeLink's default points at the same host as HostString's default, so both must change
        /// together if a page relies on the defaults.
        /// </summary>
        [Parameter]
        public LinkItem HomeLink { get; set; } = new LinkItem() {Href = "https://dev.insurer.example"};

        [Parameter]
        public LinkItem AnmalSkadaLink { get; set; } = new LinkItem() { Href = "/anmal-skada" };

        [Parameter]
        public bool ShowTeaserButton { get; set; } = false;

        [Inject]
        private NavigationManager _navigation { get; set; }

        [Inject]
        private IJSRuntime jsRuntime { get; set; }

#nullable disable
    }
}
