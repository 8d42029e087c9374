/*
 * One search hit with a numeric id, heading, link and description.
 */
namespace Components.Prinoria.Models.Umbraco
{
    public class SearchResultItem
    {
        public int Id { get; set; }
        public string Heading { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
    }


}
