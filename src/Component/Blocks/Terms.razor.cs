/*
 * Renders a terms block by building the render tree by hand as nested components. A Container
 * wraps a Panel that shows the title and description, and that Panel wraps an ExpandableContainer
 * whose header shows the expandable title and whose body lists the link sections. Each nesting
 * level is a private method passed down as a RenderFragment child, so rendering runs from
 * BuildRenderTree through the panel, the expandable container, the header and the content to the
 * sections. Output depends only on the parameters, and no state is kept between renders.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace Components.Prinoria.Component.Blocks;

public class Terms : ComponentBase
{
    [Parameter]
    public string TermsTitle { get; set; }

    [Parameter]
    public FontStyle TermsTitleStyle { get; set; } = FontStyle.h2l;

    [Parameter]
    public string IconImageUrl { get; set; }

    [Parameter]
    public string TermsDescription { get; set; }

    [Parameter]
    public string TermsExpandableTitle { get; set; }

    /// <summary>
    /// May stay null; BuildSections then renders an empty content panel instead of failing.
    /// </summary>
    [Parameter]
    public List<TermsSection> TermsSectionList { get; set; } = null;

    /// <summary>
    /// Drives the ExpandableContainer's two flags and the extra CSS class chosen in
    /// BuildExpandableContainer.
    /// </summary>
    [Parameter]
    public bool IsExpanded { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so that Blazor's diffing can match frames across
        // renders. Keep them constant for each source position and never compute them.
        builder.OpenComponent<Container>(0);
        builder.AddAttribute(1, "UserClasses", "TermsBlockContainer block-margin");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildTermsPanel);
        builder.CloseComponent();
    }

    private void BuildTermsPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Panel>(3);
        builder.AddAttribute(4, "PanelHeadingSize", TermsTitleStyle);
        builder.AddAttribute(5, "PanelIngressText", TermsDescription);
        builder.AddAttribute(6, "PanelBackgroundColor", BackgroundColor.none);
        builder.AddAttribute(7, "UserClasses", "terms");
        builder.AddAttribute(8, "PanelHeadingText", TermsTitle);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildExpandableContainer);
        builder.CloseComponent();
    }

    private void BuildExpandableContainer(RenderTreeBuilder builder)
    {
        // For example, IsExpanded true with a null or empty TermsExpandableTitle gives
        // "isexpanded-no-title". Any other combination gives an empty string.
        var userClasses = IsExpanded && string.IsNullOrEmpty(TermsExpandableTitle) ? "isexpanded-no-title" : "";

        builder.OpenComponent<ExpandableContainer>(10);
        // The two flags are always opposite: a block preset to expanded is passed as not
        // expandable, and a collapsed block as expandable.
        builder.AddAttribute(11, "IsExpandable", !IsExpanded);
        builder.AddAttribute(12, "IsExpanded", IsExpanded);
        builder.AddAttribute(13, "LinkPosition", HorizontalPosition.Right);
        builder.AddAttribute(14, "UserClasses", userClasses);
        builder.AddAttribute(15, "ContentHeader", (RenderFragment)BuildContentHeader);
        // BuildContentHeader uses sequence numbers 16 to 20, so the numbering here continues at
        // 21.
        builder.AddAttribute(21, "Content", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContentHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FontType>(16);
        builder.AddAttribute(17, "Style", FontStyle.h2s);
        builder.AddAttribute(18, "MarginBottom", MarginBottomStyle.zero);
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(20, TermsExpandableTitle)));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Panel>(22);
        builder.AddAttribute(23, "PanelBackgroundColor", BackgroundColor.transparent);
        builder.AddAttribute(24, "UserClasses", "mt-0");
        builder.AddAttribute(25, "ChildContent", (RenderFragment)BuildSections);
        builder.CloseComponent();
    }

    private void BuildSections(RenderTreeBuilder builder)
    {
        if (TermsSectionList == null)
        {
            return;
        }

        foreach (var termsSection in TermsSectionList)
        {
            // A section with a null link list is skipped whole, including its title. A non-null
            // but empty list still renders its title and an empty LinkList.
            if (termsSection.LinkItemList == null)
            {
                continue;
            }

            // A null or empty title renders no heading, and the section's links follow directly.
            if (!string.IsNullOrEmpty(termsSection.Title))
            {
                builder.OpenComponent<FontType>(26);
                builder.AddAttribute(27, "Style", FontStyle.paragraph500);
                builder.AddAttribute(28, "MarginBottom", MarginBottomStyle.M);
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(30, termsSection.Title)));
                builder.CloseComponent();
            }

            // Turns each LinkItem into a FontType link that uses the item's Href as the target and
            // its Title as the text. It reads only the item, not the enclosing section.
            RenderFragment<LinkItem> itemTemplate = linkItem => itemBuilder =>
            {
                itemBuilder.OpenComponent<FontType>(35);
                itemBuilder.AddAttribute(36, "Style", FontStyle.paragraphLink);
                itemBuilder.AddAttribute(37, "LinkHref", linkItem.Href);
                itemBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(39, linkItem.Title)));
                itemBuilder.CloseComponent();
            };

            builder.OpenComponent<LinkList<LinkItem>>(31);
            builder.AddAttribute(32, "Virtualize", false);
            builder.AddAttribute(33, "LinkItemList", termsSection.LinkItemList);
            builder.AddAttribute(34, "ChildContent", itemTemplate);
            builder.CloseComponent();
        }
    }
}
