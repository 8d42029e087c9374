/*
 * blue 0 and grey 1 match BackgroundColor's numbers, even though grey is listed first.
 */
namespace Components.Prinoria.Models
{
    public enum ListBlockBackgroundColor
    {
        grey = 1,
        blue = 0
    }
}
