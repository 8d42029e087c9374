/*
 * Visual styles Default 0 through Contrast 4; Default is also the enum's default value.
 */
namespace Components.Prinoria.Models
{
    public enum VisualStyle
    {
        Default,
        Primary,
        Secondary,
        Standard,
        Contrast
    }
}
