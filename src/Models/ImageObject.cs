/*
 * Describes an image by URL, alt text and type, defaulting to empty strings and
 * ImageObjectType.none.
 */
namespace Components.Prinoria.Models
{
    public class ImageObject
    {
        public string ImageUrl { get; set; } = "";
        public string ImageAltTag { get; set; } = "";
        public ImageObjectType ImageType { get; set; } = ImageObjectType.none;
    }
}
