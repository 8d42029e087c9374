/*
 * Wraps an array of NavItem entries under a single navItems property.
 */
using System.Text.Json.Serialization;
namespace Components.Prinoria.Component.ExpandableContent
{
    public class NavItems
    {
        public NavItem[] navItems { get; set; }
    }
}
