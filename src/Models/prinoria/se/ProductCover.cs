/*
 * A product's covers as a list of templates, each with name, header, HTML markup, deduction and
 * value held as strings. The list itself starts null.
 */
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Models.prinoria.se
{
    public class ProductCover
    {
        public List<CoverTemplate> covers { get; set; }

    }

    public class CoverTemplate
    {
        public string name { get; set; }
        public string header { get; set; }
        public string html { get; set; }
        public string deduction { get; set; }
        public string  value { get; set; }
    
    }
}
