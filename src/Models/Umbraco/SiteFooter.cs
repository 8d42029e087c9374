/*
 * Nested classes mirror a footer content item. Its properties hold a main and a secondary button,
 * each a UmbracoLink array, and a footerLinks block list. Each item in that list wraps a content
 * element with a heading and its own link array.
 */
namespace Components.Prinoria.Models.Umbraco
{
    public class SiteFooter
    {
        public string name { get; set; }
        public Route route { get; set; }
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties properties { get; set; }

        public class Properties
        {
            public Footerlinks footerLinks { get; set; }
            public UmbracoLink[] mainButton { get; set; }
            public UmbracoLink[] secondaryButton { get; set; }
        }

        public class Footerlinks
        {
            public Item[] items { get; set; }
        }

        public class Item
        {
            public Content content { get; set; }
            public object settings { get; set; }
        }

        public class Content
        {
            public string id { get; set; }
            public string contentType { get; set; }
            public Properties1 properties { get; set; }
        }

        /// <summary>
        /// The inner element's property bag, kept separate from the outer nested Properties class.
        /// </summary>
        public class Properties1
        {
            public string footerHeading { get; set; }
            public UmbracoLink[] footerLinks { get; set; }
        }
    }

}
