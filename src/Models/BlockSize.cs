/*
 * Three block sizes: Default 0, Large 1, ExtraLarge 2.
 */
namespace Components.Prinoria.Models
{
    public enum BlockSize
    {
        Default, Large, ExtraLarge
    }
}
