/*
 * Weights normal 0, bold 1, bolder 2, boldest 3; normal is the default.
 */
namespace Components.Prinoria.Models
{
    public enum FontWeight
    {
        normal,
        bold,
        bolder,
        boldest
    }
}
