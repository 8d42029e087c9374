/*
 * Open directions down 0 and up 1; down is the default.
 */
namespace Components.Prinoria.Models
{
    public enum OpenDirection
    {
        down,
        up
    }
}
