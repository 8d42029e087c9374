/*
 * Renders only a fixed h3 heading whose text is the class name. It takes no parameters and reads
 * no data.
 */
namespace Components.Prinoria.Component.Blocks.Article;

using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using static Components.Prinoria.Component.Layout.FontType;
using Components.Prinoria.Component.Layout;

public partial class GranskareAvsändare : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.AddMarkupContent(0, "<h3>GranskareAvsändare</h3>");
    }
}
