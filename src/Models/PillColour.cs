/*
 * Pill colours none 0 through purple 4; none is the default.
 */
namespace Components.Prinoria.Models
{
    public enum PillColour
    {
        none,
        transparent,
        red,
        green,
        purple
    }
}
