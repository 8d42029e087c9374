/*
 * Margin sizes from none 0 and zero 1, then XXS at 2 up to XXL at 8.
 */
namespace Components.Prinoria.Models
{
    public enum MarginBottomStyle
    {
        none,
        zero,
        XXS,
        XS,
        S,
        M,
        L,
        XL,
        XXL
    }
}
