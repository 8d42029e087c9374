/*
 * Holds two boolean switches and two message strings, all defaulting to false or null.
 */
namespace Components.Prinoria.Models.prinoria.se
{
    public class WebSettings
    {
        public bool AktiveraInformationsRuta { get; set; }
        public string InformationsRutaMessage { get; set; }
        public bool AvaktiveraWinsure { get; set; }
        public string WebCloseMessage { get; set; }
    }
}
