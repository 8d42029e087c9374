/*
 * Declares the parameters a parent passes to this Blazor component: an optional render fragment
 * for extra markup and three nullable text values.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Layout.Views
{
    public partial class DinaUppgifterView
    {
        [Parameter]
        public RenderFragment? ExtraContent { get; set; }

        [Parameter]
        public string? RegistationalNumber { get; set; }
        [Parameter]
        public string? ManufactureName { get; set; }
        [Parameter]
        public string? ClientName { get; set; }
    }
}
