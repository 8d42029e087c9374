/*
 * Media targets All 0, DesktopOnly 1, MobileOnly 2, None 3; All is the default.
 */
namespace Components.Prinoria.Models
{
    public enum MediaStyleType
    {
        All,
        DesktopOnly,
        MobileOnly,
        None
    }
}
