/*
 * Six background colours, numbered 0 to 5 in the order they are declared.
 */
namespace Components.Prinoria.Models
{
    public enum BackgroundColor
    {
        blue,
        grey,
        white,
        none,
        transparent,
        beige
    }
}
