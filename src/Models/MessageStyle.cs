/*
 * Message styles info 0, warning 1, error 2, blueInfo 3; info is the default.
 */
namespace Components.Prinoria.Models
{
    public enum MessageStyle
    {
        info,
        warning,
        error,
        blueInfo
    }
}
