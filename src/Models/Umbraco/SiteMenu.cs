/*
 * Mirrors a menu content item with logo and menu links as UmbracoLink lists, and the contact
 * button, login button and menu button text as plain strings.
 */
namespace Components.Prinoria.Models.Umbraco
{

    public class SiteMenu
    {
        public string name { get; set; }
        public Route route { get; set; }
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties properties { get; set; }

        public class Properties
        {
            public List<UmbracoLink> logoLink { get; set; }
            public List<UmbracoLink> menuLinks { get; set; }
            public string contactButton { get; set; }
            public string loginButton { get; set; }
            public string menuButtonText { get; set; }
        }
    }
}
