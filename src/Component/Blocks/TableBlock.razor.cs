/*
 * Carries a table, its asterisk rich-text rows and a background colour, which defaults to none.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks;

public partial class TableBlock : ComponentBase
{
    [Parameter]
    public Table Table { get; set; }

    /// <summary>
    /// Counts only the first row's columns and gives 0 when there are no rows. Table must be set
    /// before this is read.
    /// </summary>
    private int TableCount => this.Table.Rows.FirstOrDefault()?.Columns.Count() ?? 0;

    [Parameter]
    public List<List<RichTextItem>> Asterisks { get; set; } = new List<List<RichTextItem>>();

    [Parameter]
    public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.none;
}
