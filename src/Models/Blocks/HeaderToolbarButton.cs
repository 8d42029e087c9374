/*
 * One header toolbar button: its text, route and icon URL, each starting as an empty string.
 */
namespace Components.Prinoria.Models.Blocks
{
    public class HeaderToolbarButton
    {
        public string ButtonText { get; set; } = "";
        public string Route { get; set; } = "";
        public string IconUrl { get; set; } = "";
    }
}
