/*
 * Text element kinds H1 through Content, numbered 0 to 7 in the order they are declared.
 */
namespace Components.Prinoria.Models
{
    public enum ElementType
    {
        H1,
        H2,
        H2S,
        H2M,
        H2L,
        Paragraph,
        Preamble,
        Content
    }
}
