/*
 * mb0 to mb30 are 0 to 4; none is set to 6 to match the other margin enums, so 5 has no name.
 */
namespace Components.Prinoria.Models
{
    public enum TitleMarginBottomStyle
    {
        mb0, mb10, mb15, mb25, mb30, none = 6
    }
}
