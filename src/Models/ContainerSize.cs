/*
 * Container widths none, small, smallfullwidth and extralarge, numbered 0 to 3; none is the
 * default.
 */
namespace Components.Prinoria.Models
{
    public enum ContainerSize
    {
        none,
        small,
        smallfullwidth,
        extralarge
    }
}
