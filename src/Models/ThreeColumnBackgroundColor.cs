/*
 * blue 0 and grey 1, matching BackgroundColor's numbers for those names.
 */
namespace Components.Prinoria.Models
{
    public enum ThreeColumnBackgroundColor
    {
        blue,
        grey
    }
}
