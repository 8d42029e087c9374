/*
 * Site menu view model carrying the navigation list, upper-bar links and buttons, login state, a
 * menu image and a show flag.
 */
using Newtonsoft.Json;

namespace Components.Prinoria.Models.Umbraco
{
    public class PrinoriaSiteMenu
    {
        public List<UmbracoNav>? menuList { get; set; }
        public string? exandableMenuParentName { get; set; }
        public bool isLoggedIn { get; set; } = false;
        public LinkItem? expandableMenuSeeMoreLink { get; set; }
        public List<LinkItem>? upperMenuItems { get; set; }
        public LinkItem? upperRightButton { get; set; }
        public LinkItem? upperContactButton { get; set; }
        public LinkItem? upperLoginButton { get; set; }
        /// <summary>
        /// Newtonsoft.Json leaves ChildContent out when it writes or reads this model.
        /// </summary>
        [JsonIgnore]
        public string? ChildContent { get; set; }
        public bool showMenu { get; set; }
        public Uri? menuImage { get; set; }
    }
}
