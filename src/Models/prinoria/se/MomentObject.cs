/*
 * Holds a header, rich-text content, a list of cover strings and per-index checked flags. Every
 * list is created empty, so none is null on construction.
 */
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Models.prinoria.se
{
    public class MomentObject
    {
        public string Header { get; set; } = "";
        public List<RichTextItem> Content { get; set; } = new List<RichTextItem>();
        public List<string> Covers { get; set; } = new List<string>();
        public List<IsCovered> Covered { get; set; } = new List<IsCovered>();


    }

    public class IsCovered
    {
        public string Index { get; set; }
        public bool Checked { get; set; }
    }

}
