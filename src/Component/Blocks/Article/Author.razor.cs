/*
 * Decides which of three article credit blocks to show and forwards its parameters to them:
 * Författare for authors and dates, then Granskare for examiners, then Avsändare for senders, in
 * that order. Each block is skipped when its list is null or empty. The author block also appears
 * when only a published date is set.
 */
namespace Components.Prinoria.Component.Blocks.Article;

using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using static Components.Prinoria.Component.Layout.FontType;
using Components.Prinoria.Component.Layout;

public partial class Author : ComponentBase
{
    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Authors { get; set; }

    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Senders { get; set; }

    [Parameter] public List<Components.Prinoria.Models.Blocks.ArticlePerson> Examiners { get; set; }

    [Parameter] public DateTime? PublishedDate { get; set; }

    [Parameter] public DateTime? EditedDate { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        // Authors?.Count() yields null for a null list, and null > 0 is false, so a null list
        // counts as empty. The author block still renders with no authors if PublishedDate has any
        // value, and Författare then applies its own stricter date test.
        if (Authors?.Count() > 0 || PublishedDate != null)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Blocks.Article.Författare>(0);
            __builder.AddAttribute(1, "Authors", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Authors));
            __builder.AddAttribute(2, "PublishedDate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PublishedDate));
            // EditedDate is passed under the child's UpdatedDate parameter name.
            __builder.AddAttribute(3, "UpdatedDate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EditedDate));
            __builder.CloseComponent();
        }
        if (Examiners?.Count() > 0)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Blocks.Article.Granskare>(4);
            __builder.AddAttribute(5, "Examiners", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Examiners));
            __builder.CloseComponent();
        }
        if (Senders?.Count() > 0)
        {
            __builder.OpenComponent<Components.Prinoria.Component.Blocks.Article.Avsändare>(6);
            __builder.AddAttribute(7, "Senders", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Senders));
            __builder.CloseComponent();
        }
    }
}
