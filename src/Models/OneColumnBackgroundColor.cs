/*
 * blue 0, grey 1 and white 2, matching BackgroundColor's numbers for those names.
 */
namespace Components.Prinoria.Models
{
    public enum OneColumnBackgroundColor
    {
        blue,
        grey,
        white
    }
}
