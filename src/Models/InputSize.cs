/*
 * Input widths none 0, standard 1, fullwidth 2; none is the default.
 */
namespace Components.Prinoria.Models
{
    public enum InputSize
    {
        none,
        standard,
        fullwidth
    }
}
