/*
 * Numbers are explicit: blue 0, grey 1, white 2, beige 5, the same as the matching BackgroundColor
 * names.
 */
namespace Components.Prinoria.Models
{
    public enum BackgroundColorKontakt
    {
        white = 2,
        blue = 0,
        grey = 1,
        beige = 5
    }
}
