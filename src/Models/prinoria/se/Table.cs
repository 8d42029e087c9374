/*
 * A table as rows of columns, where each column holds a list of rich text and each row can also
 * hold a Table. Rows and Columns start null, while ColumnText starts empty.
 */
using Components.Prinoria.Models.Blocks;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.prinoria.se
{

    public class Table
    {
        public Table() { }

        public List<TableRow> Rows { get; set; }
    }


    public class TableRow 
    {
        public List<TableColumn> Columns { get; set; }
        public TableRow() { }
        public Table table { get; set; }

    }
    public class TableColumn 
    {
        public List<RichTextItem> ColumnText { get; set; } = new List<RichTextItem>();
    }
}
