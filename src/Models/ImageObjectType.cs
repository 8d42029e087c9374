/*
 * Image object kinds none 0 through content 4; none is the default.
 */
namespace Components.Prinoria.Models
{
    public enum ImageObjectType
    {
        none,
        splash,
        medalj,
        manustext,
        content
    }
}
