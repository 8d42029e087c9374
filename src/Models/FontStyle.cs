/*
 * Named text styles numbered from 0 upward in the order they are declared, so h1 is 0 and the
 * default; adding a member in the middle shifts the number of every member after it.
 */
namespace Components.Prinoria.Models
{
    public enum FontStyle
    {
        h1,
        h1Green,
        h1White,
        h2l,
        h2lGreen,
        h2l200,
        h2l200ColorGreen,
        h2l200ColorBlack,
        /// <summary>
        /// FormFieldTitleAndDescription maps the tag "h2" to this member, "h3" to h3, and any other
        /// tag to h2l.
        /// </summary>
        h2m,
        h2mGreen,
        h2s,
        h2s400,
        h2sBlue,
        h3,
        h3Green,
        h3Black,
        paragraph,
        paragraphItalic,
        paragraphItalicWhite,
        paragraphLink,
        paragraph500,
        paragraph500ColorBlue,
        paragraph700,
        paragraphSmall,
        paragraphSmallWhite,
        paragraphSmall400,
        paragraphSmallLink,
        paragraphWhite,
        preamble,
        preambleItalic,
        preambleItalicWhite,
        preambleWhite,
        link,
        miniItalicWhite,
        miniItalic,
        mini,
        mini400,
        mini700,
        miniLink,
        error,
        errorLightRed,
        errorBlack,
        pill,
        pillWhite,
        manus
    }
}
