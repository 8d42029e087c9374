/*
 * Shadow choices: none is 0 and so the default, grey is 1.
 */
namespace Components.Prinoria.Models
{
    public enum BoxShadow
    {
        none,
        grey
    }
}
