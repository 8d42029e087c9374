/*
 * Builds an icon CSS class from a shared static prefix, so "Star" becomes "title-icon-star".
 */
namespace Components.Prinoria.Models
{
    public class ComponentStyles
    {
        public static string className = "title-icon-";
        public static string GetIconClassName(string icon)
        {
            return className + icon.ToLower();
        }
    }
}
