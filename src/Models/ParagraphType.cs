/*
 * Paragraph variants P 0, pNormal 1, p400 2, psmall 3; P is the default.
 */
namespace Components.Prinoria.Models
{
    public enum ParagraphType
    {
        P,
        pNormal,
        p400,
        psmall,
    }
}
