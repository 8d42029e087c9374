/*
 * Sizes XXSmall 0 through XLarge 5; Normal comes last at 6 rather than between them.
 */
namespace Components.Prinoria.Models
{
    public enum FontSize
    {
        XXSmall,
        XSmall,
        Small,
        Medium,
        Large,
        XLarge,
        Normal
    }
}
