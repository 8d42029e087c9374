/*
 * Gives child content the class "row" followed by any caller-supplied classes.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout
{
    public partial class Row : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public string UserClasses { get; set; } = string.Empty;

        protected string? CssClasses => "row " + UserClasses;
    }
}
