using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// A panel with social media links
    /// </summary>
    public partial class SocialMediaPanel : ComponentBase
    {
        /// <summary>
        /// List of navigation sections
        /// </summary>
        [Parameter] public List<NavigationSection> SocialMediaList { get; set; }

        /// <summary>
        /// List of image urls to associate with items in SocialMediaList. 
        /// If there are more than one LinkItem in a section list the image will appear as the list icon. 
        /// Otherwise it will appear in front of the url text instead. 
        /// </summary>
        [Parameter] public List<string> ImageSource { get; set; }

        [Inject] NavigationManager _navigation { get; set; }
    }
}
