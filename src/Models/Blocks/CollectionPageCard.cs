/*
 * A card that links to a collection page through an image, title and link.
 */
namespace Components.Prinoria.Models.Blocks
{
    public class CollectionPageCard
    {
        public ImageObject Image { get; set; }
        public string Title { get; set; }
        public LinkItem Link { get; set; }
    }
}
