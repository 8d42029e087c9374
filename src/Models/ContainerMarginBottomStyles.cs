/*
 * Same names and numbers as BaseMarginBottomStyles, from mb0 at 0 through none at 6.
 */
namespace Components.Prinoria.Models
{
    public enum ContainerMarginBottomStyles
    {
        mb0,
        mb10,
        mb15,
        mb25,
        mb30,
        mb35,
        none
    }
}
