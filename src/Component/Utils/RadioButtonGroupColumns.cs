/*
 * Three layout values for a radio button group, numbered 0 to 2.
 */
namespace Components.Prinoria.Component.Utils
{
    public enum RadioButtonGroupColumns
    {
        OneColumn, TwoColumnDesktop, TwoColumn
    }
}
