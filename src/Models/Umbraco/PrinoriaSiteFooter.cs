/*
 * Footer view model with navigation sections as a list of lists, a logo image and its alt text, a
 * legend and two button links.
 */
namespace Components.Prinoria.Models.Umbraco
{
    public class PrinoriaSiteFooter
    {
        public List<List<NavigationSection>>? FooterList { get; set; }
        public string? LogoImg { get; set; }
        public string? Legend { get; set; }
        public string? LogoAltText { get; set; }
        public LinkItem UpperButton { get; set; }
        public LinkItem LowerButton { get; set; }
    }
}
