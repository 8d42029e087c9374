/*
 * Members mirror the HTML link target keywords; _blank is 0 and the default.
 */
namespace Components.Prinoria.Models
{
    public enum LinkTargetType
    {
        _blank,
        _self,
        _parent,
        _top,
    }
}
