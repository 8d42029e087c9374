/*
 * Holds the title and pill text parameters for a slogan block.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks;

public partial class Slogan : ComponentBase
{
    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string PillText { get; set; }
}
