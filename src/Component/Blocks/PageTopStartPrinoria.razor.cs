/*
 * Renders a full-width page-top panel with an h1 heading and, in the panel's image area, a
 * filterable product drop-down that sends the visitor to the chosen product's route.
 * BuildRenderTree passes the parameters into a Panel, nesting a Container and FontType for the
 * heading and a SelectList fed by distinctProducts. Picking an item calls OnValueSelected, which
 * builds an absolute URI from the item's route and forces a full page load. OnInitialized stores
 * the current path relative to the base URI.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Components.Prinoria.Component.Blocks;

namespace Components.Prinoria.Component.Blocks
{
    public class PageTopStartPrinoria : ComponentBase
    { 
        #region Injected Services

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        #endregion

        #region Parameters
        [Parameter]
        public Prinoria.Models.BackgroundColor BackgroundColor { get; set; } = Prinoria.Models.BackgroundColor.blue;
        
        [Parameter]
        public string Rubrik { get; set; } = "";

        [Parameter]
        public Prinoria.Models.ImageObject Image { get; set; } = new();
        
        [Parameter]
        public string SplashChoice { get; set; } = "";
        
        [Parameter]
        public Prinoria.Models.ImageObject SplashImage { get; set; } = new();
        
        [Parameter]
        public List<Models.Umbraco.Products> ProductDropDown { get; set; }= new();

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literal constants that Blazor's diffing uses to match frames
            // between renders, so each must stay unique and unchanged here; a new frame needs a
            // new number.
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelBackgroundColor", BackgroundColor);
            builder.AddAttribute(2, "PanelSize", Panel.PanelSizeStyle.full);
            // SplashChoice is lowercased into a class suffix, so "Left" gives "splash-left" and an
            // empty value leaves a bare "splash-".
            builder.AddAttribute(3, "UserClasses", "pagetop large pagetop-margin splash-" + SplashChoice.ToLower());
            builder.AddAttribute(4, "SplashImageObj", SplashImage);
            builder.AddAttribute(5, "ImageObj", Image);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Layout.Container>(7);
                content.AddAttribute(8, "UserClasses", "pagetopheading");
                content.AddAttribute(9, "ChildContent", (RenderFragment)(heading =>
                {
                    heading.OpenComponent<Layout.FontType>(10);
                    heading.AddAttribute(11, "Style", Prinoria.Models.FontStyle.h1);
                    // The MarkupString cast inserts Rubrik as raw HTML instead of encoded text.
                    heading.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, (MarkupString)Rubrik)));
                    heading.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.AddAttribute(14, "ImagePanelContent", (RenderFragment)(panel =>
            {
                // distinctProducts is rebuilt as a new list on every read.
                if (distinctProducts != null)
                {
                    panel.OpenComponent<SelectList<Models.Umbraco.Products>>(15);
                    panel.AddAttribute(16, "Id", "productlist");
                    panel.AddAttribute(17, "ShowEvenIfNoFilteredSelection", true);
                    panel.AddAttribute(18, "SelectionData", distinctProducts);
                    panel.AddAttribute(19, "OnSelectValue", EventCallback.Factory.Create<Models.Umbraco.Products>(this, OnValueSelected));
                    panel.AddAttribute(20, "isDisabled", false);
                    // Filtering and item labels both use Name, so typed text matches exactly what
                    // the list shows.
                    panel.AddAttribute(21, "FilterSelector", (Func<Models.Umbraco.Products, string>)(product => product.Name));
                    panel.AddAttribute(22, "IsFilterable", true);
                    // defaultText is shown while nothing is selected.
                    panel.AddAttribute(23, "NothingSelectedDefaultText", (RenderFragment)(text => text.AddContent(24, defaultText)));
                    panel.AddAttribute(25, "SelectItem", (RenderFragment<Models.Umbraco.Products>)(product => item => item.AddContent(26, product.Name)));
                    // Fixed markup shown when the filter matches no product.
                    panel.AddAttribute(27, "NoFilterResults", (RenderFragment)(text => text.AddMarkupContent(28, "<div><h4> Inget resultat hittades </h4><p> Hittar du inte rätt försäkring? Kontakta oss via 0700-000 000 så hjälper vi dig.</p></div>")));
                    panel.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        #region Private
        /// <summary>
        /// Groups on Id, Name and Route together, so only entries equal in all three merge. Because
        /// Name is in the key, the joined name is that one name, or empty when it is null or empty.
        /// Two entries {3, "Hem", "/hem"} become one. The list is rebuilt on every read.
        /// </summary>
        List<Models.Umbraco.Products> distinctProducts => ProductDropDown.GroupBy(c => new { c.Id, c.Name, c.Route}) .Select(g => new Models.Umbraco.Products() { Id = g.Key.Id, Route = g.Key.Route, Name =  string.Join(",", g.Where(c => !String.IsNullOrEmpty(c.Name)).Select(c => c.Name).Distinct())  }).ToList();

        private string currentUrl {get;set;}= "";

        protected void OnValueSelected(Models.Umbraco.Products sel)
        {
            // Overwrites the first entry's Route with the selected route.
            ProductDropDown.FirstOrDefault().Route = sel.Route;
            // Leading slashes are trimmed before the route is appended to BaseUri, so a route
            // "/a/b" adds "a/b" to it.
            var absoluteUri = NavigationManager.BaseUri + sel.Route?.TrimStart('/');
            // forceLoad true makes a full page load, and replace true replaces the current history
            // entry instead of adding a new one.
            NavigationManager.NavigateTo(absoluteUri.ToString(), true, true);

        }

        private string defaultText = "Vad vill du försäkra?";

        protected override void OnInitialized()
        {
            // Removing BaseUri leaves the path and query relative to the app root.
            currentUrl = NavigationManager.Uri.Replace(NavigationManager.BaseUri, "");
        }

        #endregion
  

    }
}
