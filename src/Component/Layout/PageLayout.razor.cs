/*
 * Wraps child content in a layout element whose class is "main-layout" followed by caller classes;
 * unmatched attributes are captured for passing through to that element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Components.Prinoria.Component.Layout
{
    public partial class PageLayout : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public string UserClasses { get; set; } = string.Empty;

        [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

        protected string? CssClasses => "main-layout " + UserClasses;
    }
}
