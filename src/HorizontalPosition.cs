/*
 * Horizontal placements: Left is 0 and the default, Right 1, Center 2.
 */
namespace Components.Prinoria.Component;

public enum HorizontalPosition
{
    Left, Right, Center
}
