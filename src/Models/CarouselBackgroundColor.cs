/*
 * grey 1 and white 2 match BackgroundColor's numbers; the default value 0 names no member here.
 */
namespace Components.Prinoria.Models
{
    public enum CarouselBackgroundColor
    {
        grey = 1,
        white = 2
    }
}
