/*
 * AppLink mirrors a content item with a name, id, content type, a nested route path and a page
 * property. Products is a flat record whose Route is a plain string rather than a nested object.
 */
namespace Components.Prinoria.Models.Umbraco
{
    public class AppLink
    {
        public string name { get; set; }
        public Route route { get; set; }
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties properties { get; set; }

        public class Route
        {
            public string path { get; set; }
        }
        public class Properties
        {
            public string page { get; set; }
        }
    }
    public class Products
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Route { get; set; }
    }
}
