/*
 * Filter input kinds: radiolist 0, checkboxlist 1, slider 2.
 */
namespace Components.Prinoria.Models
{
    public enum FilterType
    {
        radiolist,
        checkboxlist,
        slider
    }
}
