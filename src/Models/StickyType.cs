/*
 * Sticky modes numbered 0 to 5; WindowTop, not None, is the default value 0.
 */
namespace Components.Prinoria.Models
{
    public enum StickyType
    {
        WindowTop, WindowBottom, Relative, None, Top, BackToTopToolBar
    }
}
