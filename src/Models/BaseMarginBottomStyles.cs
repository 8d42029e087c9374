/*
 * Bottom margin steps mb0 through mb35 plus none, numbered 0 to 6.
 */
namespace Components.Prinoria.Models
{
    public enum BaseMarginBottomStyles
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
