/*
 * Renders the Prinoria content, article and listing blocks with bUnit and checks their markup,
 * JavaScript calls and navigation, and unit-tests the pagination helpers. Shared builders make
 * rich text, icon items and dated article cards. Tests that read the query string set the URL on
 * the test NavigationManager before rendering, because the blocks read it while rendering. The
 * tests that exercise dropdown pickers open the list, wait for its buttons to appear, then click
 * an option on the renderer's dispatcher before checking the URI.
 */
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.Blocks.Article;
using Components.Prinoria.Component.Blocks.Collection_Page;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Components.Prinoria.Models.Umbraco;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Components.Prinoria.Tests;

/// <summary>Content blocks and article blocks.</summary>
public class ContentBlocksTests : BunitContext
{
    /// <summary>
    /// Loose mode makes JavaScript calls that were not set up return defaults instead of throwing,
    /// so blocks that call open or SetCanonicalToCurrentUrl still render, and the calls can be
    /// checked afterwards with VerifyInvoke.
    /// </summary>
    public ContentBlocksTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    /// <summary>
    /// Resolved from the test services on every use, so it always reflects the latest NavigateTo or
    /// click.
    /// </summary>
    private NavigationManager Nav => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// Wraps text in a single paragraph item with the p tag, the smallest valid rich-text body.
    /// </summary>
    private static List<RichTextItem> Paragraph(string text) => new() { new() { HtmlTag = "p", Content = text } };

    /// <summary>
    /// Builds a new list on every access, so no test can change items another test uses; only the
    /// first item has pill text.
    /// </summary>
    private static List<IconItem> IconItems => new()
    {
        new() { HeadingText = "Snabb hjälp", PillText = "Nytt", RichTextItems = Paragraph("Inom en vecka.") },
        new() { HeadingText = "Rätt pris", RichTextItems = Paragraph("Samla och spara.") }
    };

    /// <summary>
    /// Card i gets title "Artikel i+1", URL /artikel/i+1 and a date of June 1 in the given year, so
    /// Cards(2026, 2025) gives /artikel/1 dated 2026-06-01 and /artikel/2 dated 2025-06-01.
    /// </summary>
    private static List<ArticleCard> Cards(params int[] years) => years.Select((year, i) => new ArticleCard
    {
        Title = $"Artikel {i + 1}",
        Ingress = Paragraph($"Ingress {i + 1}"),
        Image = new ImageObject(),
        Date = new DateTime(year, 6, 1),
        Url = $"/artikel/{i + 1}"
    }).ToList();

    [Fact]
    public void Content_blocks_hand_their_lists_to_PuffContentList_and_LinkList_and_show_them()
    {
        var links = new List<LinkItem> { new() { Title = "Villkor", Href = "/villkor" } };
        var right = new ContentItem { HeadingText = "Teckna", RichTextItems = Paragraph("Två minuter.") };

        var markups = new[]
        {
            Render<TwoColumnContentList>(p => p.Add(b => b.IconItems, IconItems)).Markup,
            Render<TwoColumnTextList>(p => p.Add(b => b.IconItems, IconItems).Add(b => b.RightColumn, right).Add(b => b.RightLinkButton, new LinkItem())).Markup,
            Render<OneColumnTextList>(p => p.Add(b => b.IconItems, IconItems)).Markup,
        };
        // "Rätt pris" is the second icon item's heading, so this passes only if each block renders
        // past the first entry.
        Assert.All(markups, markup => Assert.Contains("Rätt pris", markup));

        var terms = Render<Terms>(p => p.Add(b => b.IsExpanded, true).Add(b => b.TermsSectionList, new List<TermsSection> { new() { Title = "Hem", LinkItemList = links } }));
        var twoColumn = Render<TwoColumnContent>(p => p.Add(b => b.LeftColumn, right).Add(b => b.RightColumn, right).Add(b => b.LinkItemList, links));
        // The single link must come through as the href of an anchor inside the ul--link-list list
        // in both blocks.
        Assert.Equal("/villkor", terms.Find("ul.ul--link-list a").GetAttribute("href"));
        Assert.Equal("/villkor", twoColumn.Find("ul.ul--link-list a").GetAttribute("href"));
    }

    [Fact]
    public void Blocks_that_lost_their_content_or_threw_now_render_it()
    {
        // A pill with the IconItem's default colour (none) threw in Piller.
        var three = Render<ThreeColumnText>(p => p.Add(b => b.LeftColumn, IconItems[0]));
        // Uses IconItems[0], the only item with pill text, so the pill must render even though no
        // colour is set.
        Assert.Contains("Nytt", three.Find(".pill").TextContent);

        var notFound = Render<PageNotFound>(p => p
            .Add(b => b.Title, "Sidan finns inte").Add(b => b.Ingress, Paragraph("x"))
            .Add(b => b.Content, Paragraph("Prova sökningen.")).Add(b => b.Link, new LinkItem { Title = "Start", Href = "/" }));
        Assert.Contains("Prova sökningen.", notFound.Markup);

        var simple = Render<PageTopSimple>(p => p.Add(b => b.Rubrik, "Grupp").Add(b => b.Breadcrumb, new BreadcrumbData
        {
            Ancestors = new() { new() { Title = "Hem", Href = "/" }, new() { Title = "Försäkringar", Href = "/f" } },
            CurrentPage = "Grupp"
        }));
        // Two ancestors give two breadcrumb anchors; the current page is not expected to add one.
        Assert.Equal(2, simple.FindAll(".breadcrumb a").Count);
        Assert.Equal("Grupp", simple.Find("h1").TextContent);

        var pills = Render<LinkWithPillTextListBlock>(p => p.Add(b => b.Links, new List<LinkWithPillTextItem> { new() { Title = "Nya villkor", Href = "/n", PillText = "Nytt" } }));
        // Trim allows for whitespace around the pill text in the markup.
        Assert.Equal("Nytt", pills.Find("a .pill").TextContent.Trim());
    }

    [Fact]
    public void Product_page_entrance_click_opens_its_link()
    {
        var cut = Render<ProductPageEntrance>(p => p.Add(b => b.Title, "Bil").Add(b => b.ButtonLink, new LinkItem { Title = "Pris", Href = "/bil" }));

        // The whole panel is the click target, not only the button.
        cut.Find(".panel.entrance").Click();

        var open = JSInterop.VerifyInvoke("open");
        // The panel opens the button link's href with the "_top" target.
        Assert.Equal(new object[] { "/bil", "_top" }, open.Arguments);
    }

    [Fact]
    public async Task Product_picker_on_the_start_page_top_navigates_to_the_product_route()
    {
        var cut = Render<PageTopStartPrinoria>(p => p
            .Add(b => b.Image, new ImageObject { ImageUrl = "/hus.png" })
            .Add(b => b.ProductDropDown, new List<Products> { new() { Id = "1", Name = "Hem", Route = "hem" }, new() { Id = "2", Name = "Bil", Route = "bil" } }));

        // Clicking the list body opens the option list; its buttons only appear after the
        // re-render that WaitForAssertion waits for.
        cut.Find(".input-select-list-body").Click();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".input-select-list li button").Count));
        await cut.InvokeAsync(() => cut.FindAll(".input-select-list li button").Single(b => b.TextContent.Contains("Bil")).Click());

        // Choosing "Bil" navigates to its Route value, relative to the base URI.
        Assert.Equal(Nav.BaseUri + "bil", Nav.Uri);
    }

    [Fact]
    public void Press_release_shows_its_ViaTT_contact_persons()
    {
        var contacts = new UmbracoWeb.Services.ViaTT.Contacts
        {
            persons = new() { new() { name = "Eva Lind", title = "Presschef", phone = "010-1", email = "press@x.example", image = new() { normal = "/eva.png", altText = "Eva" } } }
        };
        var cut = Render<PressRelease>(p => p.Add(b => b.Title, "Nyhet").Add(b => b.Body, "<p>Text</p>").Add(b => b.Date, new DateTime(2026, 1, 2))
            .Add(b => b.Image, new ImageObject()).Add(b => b.Contact, contacts));

        // The contact person comes from the persons list of the ViaTT contacts passed as Contact.
        Assert.Contains("Eva Lind", cut.Find(".contact-person").TextContent);
        // The email field must be turned into a mailto link.
        Assert.Equal("mailto:press@x.example", cut.Find(".press-contact-email").GetAttribute("href"));
    }

    [Fact]
    public void Article_parts_and_byline_render_their_content()
    {
        var person = new List<ArticlePerson> { new() { Name = "Anna", Title = "Expert", ShowTitle = true } };
        var text = Render<Text>(p => p.Add(b => b.RichTextItems, new List<RichTextItem> { new() { HtmlTag = "h2", Content = "Rubrik" }, new() { HtmlTag = "ul", Content = "<li>a</li>" } }));
        var author = Render<Author>(p => p.Add(b => b.Authors, person).Add(b => b.Examiners, person).Add(b => b.Senders, person)
            .Add(b => b.PublishedDate, new DateTime(2026, 10, 5)));
        var link = Render<Components.Prinoria.Component.Blocks.Article.Link>(p => p.Add(b => b.LinkItem, new LinkItem { Title = "Läs", Href = "/l" }));

        Assert.Equal("Rubrik", text.Find("h2").TextContent.Trim());
        // Closing span tags, CRLFs and double spaces are stripped so the label and the date in
        // yyyy-MM-dd form compare as one run of text, whatever the markup layout.
        Assert.Contains("Publicerad: 2026-10-05", author.Markup.Replace("</span>", "").Replace("\r\n", "").Replace("  ", ""));
        Assert.Contains("Granskad och godkänd av", author.Markup);
        // One person passed as author, examiner and sender is expected to give three panels.
        Assert.Equal(3, author.FindAll(".panel").Count);
        Assert.Equal("/l", link.Find("a").GetAttribute("href"));
    }

    [Fact]
    public void Category_children_show_the_page_named_by_the_query_and_set_the_canonical_link()
    {
        // Page 3 with a page size of 4 over ten cards covers cards 9 to 12, of which only 9 and 10
        // exist.
        Nav.NavigateTo("articles?page=3");
        var cut = Render<CategoryChildren>(p => p.Add(b => b.ArticleCards, Cards(Enumerable.Repeat(2026, 10).ToArray()))
            .Add(b => b.PageSize, 4).Add(b => b.PaginationEnabled, true));

        Assert.Equal(new[] { "/artikel/9", "/artikel/10" }, cut.FindAll("a[href^='/artikel']").Select(a => a.GetAttribute("href")));
        Assert.NotEmpty(cut.FindAll(".pager"));
        // Throws unless the block asked the page to set its canonical link to the current URL.
        JSInterop.VerifyInvoke("SetCanonicalToCurrentUrl");
        // An empty card list must render no anchors at all.
        Assert.Empty(Render<CategoryChildren>(p => p.Add(b => b.ArticleCards, new List<ArticleCard>())).FindAll("a"));
    }

    [Fact]
    public async Task Articles_filtered_reads_year_and_count_from_the_query_and_writes_them_back()
    {
        // One article in 2026, three in 2025 and one in 2024.
        var cards = Cards(2026, 2025, 2025, 2025, 2024);
        Nav.NavigateTo("articles?year=2025&count=2");
        var cut = Render<ArticlesFiltered>(p => p.Add(b => b.Articles, cards));

        // count=2 limits the 2025 list to two of its three articles.
        Assert.Equal(2, cut.FindAll(".press-archive ul li").Count);
        Assert.Contains("av 3 artiklar", cut.Find(".show-more-articles").TextContent);
        // The "show more" link asks for count=3.
        Assert.Contains("count=3", cut.Find(".show-more-articles a").GetAttribute("href"));

        cut.Find(".input-select-list-body").Click();
        // The year dropdown is expected to offer four options.
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll(".input-select-list li button").Count));
        await cut.InvokeAsync(() => cut.FindAll(".input-select-list li button").Single(b => b.TextContent.Trim() == "2024").Click());

        // Picking 2024 writes the year back to the query and sets count to 1, and the list then
        // holds that year's single article.
        Assert.Contains("year=2024", Nav.Uri);
        Assert.Contains("count=1", Nav.Uri);
        Assert.Single(cut.FindAll(".press-archive ul li"));
    }

    /// <summary>
    /// A missing page parameter or one that is not a number falls back to page 1.
    /// </summary>
    [Theory]
    [InlineData("http://x/a", 1)]
    [InlineData("http://x/a?page=2", 2)]
    [InlineData("http://x/a?page=tre", 1)]
    public void Pagination_helper_reads_the_page_or_falls_back_to_the_first(string url, int page) =>
        Assert.Equal(page, PaginationHelper.GetCurrentPageFromQuery(url));

    [Fact]
    public void Paginated_list_counts_partial_pages_and_gives_nothing_for_an_empty_list()
    {
        // 21 items at 10 per page make three pages, the third holding only item 21.
        var page = PaginatedList<int>.CurrentPageFromQueryString(Enumerable.Range(1, 21), 10, "http://x/a?page=3");

        Assert.Equal(new[] { 21 }, page);
        Assert.Equal(3, page.TotalPages);
        Assert.True(page.HasPreviousPage);
        Assert.False(page.HasNextPage);
        // With five items the requested page lies past the end, so the list comes back empty.
        Assert.Empty(PaginatedList<int>.Create(Enumerable.Range(1, 5), 4, 2));
        // An empty source gives null here, not an empty page.
        Assert.Null(PaginatedList<int>.CurrentPageFromQueryString(new List<int>(), 10, "http://x/a"));
    }
}
