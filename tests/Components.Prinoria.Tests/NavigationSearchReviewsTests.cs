/*
 * Tests the navigation, site search, pagination and review components with bUnit, against an
 * in-process stub server shared by the class fixture. The constructor makes JS interop loose and
 * registers an IUmbracoAPI aimed at the stub plus a plain HttpClient, which the components take
 * when rendered. Tests that read the address move the NavigationManager with GoTo before
 * rendering, then wait for the stub's answers with WaitForAssertion. Menu data is fetched directly
 * and passed through Menu's private static FixHostNames by reflection, so menu tests get sections
 * rewritten the same way.
 */
using System.Net.Http.Formatting;
using System.Reflection;
using Components.Prinoria.Component;
using Components.Prinoria.Component.Blocks.Navigation;
using Components.Prinoria.Component.Ratings;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using static Components.Prinoria.Models.Reviews.Reviews;

namespace Components.Prinoria.Tests;

/// <summary>Navigation, site search and customer reviews against the stub CMS.</summary>
public class NavigationSearchReviewsTests : BunitContext, IClassFixture<StubServerFixture>
{
    /// <summary>
    /// xUnit gives one fixture instance to all tests of this class, so every test talks to the same
    /// stub server.
    /// </summary>
    private readonly StubServerFixture _stub;

    public NavigationSearchReviewsTests(StubServerFixture stub)
    {
        _stub = stub;
        // Loose mode answers JS calls that have no planned result with defaults instead of
        // throwing. The toolbar test still reads the recorded NavigationScroll call.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Registered in the constructor so it is in place before any Render in a test.
        Services.AddSingleton<IUmbracoAPI>(new UmbracoAPI(stub.BaseUrl));
        Services.AddSingleton(new HttpClient());
    }

    /// <summary>
    /// Components read their query string when they start, so this must run before Render for the
    /// address to count.
    /// </summary>
    private void GoTo(string relative) => Services.GetRequiredService<NavigationManager>().NavigateTo(relative);

    /// <summary>
    /// The stub's sections as Menu.GetNavigationSectionsAsync reads them (ReadAsAsync, then FixHostNames). The https
    /// call itself is left to the demo: the in-process stub answers plain http.
    /// </summary>
    private async Task<List<NavigationSection>> Sections(string path, string host = "cms.test")
    {
        // A fresh client per call, disposed when the method returns.
        using var http = new HttpClient();
        // ReadAsAsync from System.Net.Http.Formatting turns the JSON body into the section list.
        var sections = await (await http.GetAsync(_stub.BaseUrl + path)).Content.ReadAsAsync<List<NavigationSection>>();
        return (List<NavigationSection>)typeof(Menu).GetMethod("FixHostNames", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { sections, host });
    }

    [Fact]
    public async Task Solreren_menu_from_the_stub_opens_by_the_burger_and_closes_when_a_link_is_followed_and_its_header_logs_in_and_out()
    {
        var sections = await Sections("/umbraco/api/Headless/GetMainNavigation");
        var cut = Render<MenuBlockSolreren>(p => p
            .Add(c => c.Model, sections)
            .Add(c => c.ContactLink, new LinkItem { Title = "Kontakt", Href = "/kontakt" })
            .Add(c => c.LoginLink, new LinkItem { Title = "Logga in", Href = "/login" }));
        // The menu starts closed, so its panel is not rendered at all.
        Assert.Empty(cut.FindAll(".menu-and-search"));
        // The header's login goes through the block's own handler.
        cut.Find(".login-ut--login button").Click();
        // The block navigated to LoginLink.Href.
        Assert.EndsWith("/login", Services.GetRequiredService<NavigationManager>().Uri);
        var loggedOut = false;
        // A separate header with IsLoggedIn true is needed, because only then is the logout button
        // there.
        Render<HeaderSolreren>(p => p.Add(c => c.IsLoggedIn, true).Add(c => c.OnLogoutClick, () => loggedOut = true)).Find(".login-ut--logout button").Click();
        Assert.True(loggedOut);

        cut.Find(".menu-button button").Click();
        // The burger opens the panel, and the stub's main navigation yields three link lists in
        // it.
        Assert.Equal(3, cut.FindAll(".menu-and-search .menu-link-list").Count);
        // aria-expanded is present only while the menu is open, and is removed again below.
        Assert.True(cut.Find(".menu-button button").HasAttribute("aria-expanded"));

        // Following any link in the panel closes the menu.
        cut.Find(".menu-and-search .menu-link-list a").Click();
        Assert.Empty(cut.FindAll(".menu-and-search"));
        Assert.False(cut.Find(".menu-button button").HasAttribute("aria-expanded"));
    }

    [Fact]
    public async Task FixHostNames_prefixes_only_the_internal_links_and_footer_sections_follow_the_page_id()
    {
        // Links of all sections are flattened, so the captions are looked up regardless of
        // section.
        var links = (await Sections("/umbraco/api/Headless/GetMainNavigation")).SelectMany(s => s.Links).ToList();
        Assert.Equal("https://cms.test/bilforsakring/", links.First(l => l.Caption == "Bilförsäkring").Link);
        Assert.Equal("/contact", links.First(l => l.Caption == "Kontakta oss").Link);

        // The footer call carries PageId=2, and for that page the stub returns exactly one
        // section.
        Assert.Equal("Solreren", (await Sections("/umbraco/api/Headless/GetFooterNavigation?PageId=2")).Single().Heading);
    }

    [Fact]
    public void Header_opens_the_menu_by_its_Meny_title_with_one_toggle_and_starts_login_and_its_right_link()
    {
        // Records each value passed to the toggle callback; one click must give exactly one true
        // and no extra toggles.
        var states = new List<bool>();
        var loginClicked = false;
        var cut = Render<Header>(p => p.Add(c => c.ToggleMenuCallback, open => states.Add(open)).Add(c => c.OnLoginClick, () => loginClicked = true)
            .Add(c => c.FocusPageRightLinkText, "Omdömen").Add(c => c.FocusPageRightLinkUrl, new Uri("http://localhost/reviews")));

        cut.Find(".menuToggle-title").Click();
        Assert.Equal(new[] { true }, states);
        // The hidden checkbox carries the open state.
        Assert.True(cut.Find("#menuToggle input").HasAttribute("checked"));

        cut.Find(".authentication-status--login-ut--login").Click();
        Assert.True(loginClicked);
        cut.Find(".produkt-nav--right .navigation-link").Click();
        Assert.EndsWith("/reviews", Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void Toolbar_arrow_asks_the_browser_to_scroll_and_the_arrows_switch_when_the_scroll_ends()
    {
        // Five buttons with the arrow buttons turned on.
        var cut = Render<ToolbarBlock>(p => p
            .Add(c => c.ShowNavBtns, true)
            .Add(c => c.ToolbarList, Enumerable.Range(1, 5).Select(i => new HeaderToolbarButton { ButtonText = "B" + i, Route = "/b" + i }).ToList()));
        Assert.Equal(5, cut.FindAll(".toolbar__button").Count);

        cut.Find(".overflow-responsive-button--right").Click();
        // The first argument is skipped and not checked here. The next two must be the scroll
        // distance 255 and the direction "right".
        Assert.Equal(new object[] { 255, "right" }, JSInterop.Invocations["NavigationScroll"].Single().Arguments.Skip(1).Take(2));

        // The arrows belong to the inner generic Toolbar, so its instance is found by its full
        // closed type.
        var toolbar = cut.FindComponent<Toolbar<ToolBarButton<HeaderToolbarButton>>>();
        // Stands in for the browser's callback at the end of the scroll. It runs on the renderer's
        // dispatcher, and afterwards only the left arrow is shown.
        cut.InvokeAsync(() => toolbar.Instance.NavigationScrollEnded());
        Assert.Single(cut.FindAll(".overflow-responsive-button--left"));
        Assert.Empty(cut.FindAll(".overflow-responsive-button--right"));
    }

    [Fact]
    public void Results_page_shows_the_page_of_hits_that_the_address_names_with_the_pager()
    {
        // The page parameter in the address, not a component parameter, chooses which page of hits
        // is shown.
        GoTo("/search?q=försäkring&page=2");
        var cut = Render<SiteSearchResultsPage>(p => p.Add(c => c.HostString, _stub.BaseUrl).Add(c => c.InitialQuery, "försäkring"));

        // Hits arrive asynchronously from the stub, so the card count is polled for up to five
        // seconds.
        cut.WaitForAssertion(() => Assert.Equal(6, cut.FindAll(".search-result-card").Count), TimeSpan.FromSeconds(5));
        Assert.Contains("16 träffar", cut.Markup);
        Assert.Equal("2", cut.Find(".pager .activepage").TextContent.Trim());
    }

    [Fact]
    public void Live_search_says_so_when_nothing_is_found()
    {
        // The query appears both in the address and as InitialSearchQuery.
        GoTo("/search?q=xyzzy");
        var cut = Render<UmbracoSiteSearch>(p => p.Add(c => c.HostString, _stub.BaseUrl).Add(c => c.InitialSearchQuery, "xyzzy"));

        cut.WaitForAssertion(() => Assert.Contains("Din sökning gav tyvärr ingen träff", cut.Markup), TimeSpan.FromSeconds(5));
        // Once the empty answer is shown, the loader must be gone.
        Assert.Empty(cut.FindAll(".menu--search-results--loader"));
    }

    [Fact]
    public async Task Enter_right_after_typing_searches_the_typed_text()
    {
        var cut = Render<UmbracoSiteSearch>(p => p.Add(c => c.HostString, _stub.BaseUrl).Add(c => c.ShowTotalHits, true));
        // Enter comes straight after Input, before any debounce would fire, and the search must
        // still use "fordon" (3 hits in the stub).
        cut.Find("input").Input("fordon");
        await cut.Find("input").KeyUpAsync(new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs { Code = "Enter" });
        Assert.Contains("3 träffar", cut.Markup);
    }

    [Fact]
    public async Task SiteSearch_drops_its_loader_when_nothing_is_found_and_shows_all_on_the_results_page()
    {
        var cut = Render<SiteSearch>(p => p.Add(c => c.HostString, _stub.BaseUrl));

        // Calls the text field's debounce callback directly, so the search starts without waiting
        // for a timer.
        await cut.InvokeAsync(() => cut.FindComponent<TextField>().Instance.TextChangedOnDebounceCallback.InvokeAsync("zzzzz"));
        Assert.Empty(cut.FindAll(".menu--search-results--loader"));
        Assert.Empty(cut.FindAll(".menu--search-results--error-message"));
        Assert.Empty(cut.FindAll(".menu--search-results--list li"));

        cut.Find(".menu--search-form-gotobutton").Click();
        // The go-to button leads to /sok on the given host with the text as q.
        Assert.Equal(_stub.BaseUrl + "/sok?q=zzzzz", Services.GetRequiredService<Bunit.TestDoubles.BunitNavigationManager>().History.First().Uri);
    }

    [Fact]
    public void Pagination_links_keep_the_query_leave_page_one_bare_and_clamp_the_arrows()
    {
        // With 25 items, page 3 and 10 per page, there are 3 pages and the current one is the
        // last.
        var cut = Render<Pagination<int>>(p => p
            .Add(c => c.BaseUrl, "http://site.test/sok?q=bil")
            .Add(c => c.PaginatedList, PaginatedList<int>.Create(Enumerable.Range(1, 25), 3, 10)));

        // The order is the previous arrow, pages 1 to 3, then the next arrow. Previous points to
        // page 2, page 1 drops the page parameter, and next stays on 3 because 3 is the last page.
        var hrefs = cut.FindAll(".pager a").Select(a => a.GetAttribute("href")).ToList();
        Assert.Equal(new[]
        {
            "http://site.test/sok?q=bil&page=2", "http://site.test/sok?q=bil", "http://site.test/sok?q=bil&page=2",
            "http://site.test/sok?q=bil&page=3", "http://site.test/sok?q=bil&page=3"
        }, hrefs);
        // On the last page the right arrow is marked inactive as well as clamped.
        Assert.Contains("inactive", cut.Find(".page-right").GetAttribute("class"));
    }

    [Fact]
    public void Reviews_page_shows_the_average_and_bars_of_the_stubs_reviews_and_pages_the_list()
    {
        GoTo("/reviews");
        // UmbracoHost is passed with a trailing slash.
        var cut = Render<CustomerReviewsPage>(p => p.Add(c => c.UmbracoHost, _stub.BaseUrl + "/"));

        // The average box shows both the count, 51, and the average, 3.8.
        cut.WaitForAssertion(() => Assert.Contains("51", cut.Find(".average-score").TextContent), TimeSpan.FromSeconds(5));
        Assert.Contains("3.8", cut.Find(".average-score").TextContent);
        Assert.Equal(new[] { "width: 33%;", "width: 37%;", "width: 16%;", "width: 8%;", "width: 6%;" },
            cut.FindAll(".percent-bar span").Select(s => s.GetAttribute("style")));
        // With 15 cards a page, 51 reviews make four pages (3 × 15 = 45, leaving 6), so the pager
        // has those four plus two arrows.
        Assert.Equal(15, cut.FindAll(".rating-page-content .rating-card").Count);
        Assert.Equal(6, cut.FindAll(".rating-page-content .pager li").Count); // arrows and pages 1-4
    }

    [Fact]
    public void Reviews_filters_from_the_address_and_from_the_star_list_change_the_list()
    {
        // Star, product and sort filters all come from the address; "Äldst" sorts oldest first.
        GoTo("/reviews?stars=2&products=5&sort=Äldst");
        var cut = Render<CustomerReviewsPage>(p => p.Add(c => c.UmbracoHost, _stub.BaseUrl + "/"));
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll(".rating-page-content .rating-card").Count), TimeSpan.FromSeconds(5));
        var dates = cut.FindAll(".rating-page-content .rating-card-top").Select(d => d.TextContent.Trim()).ToList();
        // The shown dates must already be in ascending text order.
        Assert.Equal(dates.OrderBy(d => d), dates);

        var stars = cut.FindComponent<SelectList<CustomerReviewsPage.StarItem>>().Instance;
        // Picks "5 stjärnor" through the list's own callback, the same way a click would.
        cut.InvokeAsync(() => stars.OnSelectValue.InvokeAsync(stars.SelectionData.Single(s => s.StarText == "5 stjärnor")));
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".rating-page-content .rating-card").Count), TimeSpan.FromSeconds(5));
        // After the switch, every shown review has a fully filled star bar.
        Assert.All(cut.FindAll(".rating-page-content .rating-card .star"), s => Assert.Contains("100%", s.GetAttribute("style")));
    }

    [Fact]
    public void Rating_bars_are_empty_without_reviews_and_round_to_whole_percent()
    {
        // With 30 reviews, 23/30 = 76.7% rounds to 77 and 7/30 = 23.3% rounds to 23.
        var distribution = new Dictionary<string, int> { ["1"] = 0, ["2"] = 0, ["3"] = 7, ["4"] = 0, ["5"] = 23 };
        var cut = Render<RatingBars>(p => p.Add(c => c.BottomLine, new Bottomline { TotalReview = 30, StarDistribution = distribution }));
        Assert.Equal("width: 77%;", cut.Find(".rating-bar-5 .percent-bar span").GetAttribute("style"));
        Assert.Equal("width: 23%;", cut.Find(".rating-bar-3 .percent-bar span").GetAttribute("style"));

        // With TotalReview 0 and all counts 0, each bar must show 0% and the render must not fail.
        cut.Render(p => p.Add(c => c.BottomLine, new Bottomline { TotalReview = 0, StarDistribution = distribution.ToDictionary(d => d.Key, d => 0) }));
        Assert.All(cut.FindAll(".percent-bar span"), s => Assert.Equal("width: 0%;", s.GetAttribute("style")));
    }

    [Fact]
    public void RatingLarge_shows_each_review_of_25_to_150_characters_once_and_RatingMinified_links_to_the_list()
    {
        // Local factory: every review scores 5 and has the same user, so only title and content
        // differ.
        Review Of(string title, string content) => new() { Score = 5, Title = title, Content = content, User = new User { DisplayName = "A" } };
        // Two identical 25-character reviews, one of 8, one of 151 and one of 150 characters. Only
        // the duplicate, shown once, and the 150-character review should appear.
        var reviews = new ResponseContent
        {
            Bottomline = new Bottomline { TotalReview = 4, AverageScore = 4.5 },
            Reviews = new List<Review> { Of("Bra", new string('a', 25)), Of("Bra", new string('a', 25)), Of("Kort", "För kort"), Of("Lång", new string('b', 151)), Of("Okej", new string('c', 150)) }
        };
        // RatingMinified's link is the current path plus #rating, so the address is set first.
        GoTo("/omdomen");

        var large = Render<RatingLarge>(p => p.Add(c => c.Reviews, reviews).Add(c => c.Rubrik, "Omdömen"));
        Assert.Equal(2, large.FindAll(".rating-card").Count);
        // Without a Bottomline the same two reviews are still shown.
        Assert.Equal(2, Render<RatingLarge>(p => p.Add(c => c.Reviews, new ResponseContent { Reviews = reviews.Reviews })).FindAll(".rating-card").Count);

        var minified = Render<RatingMinified>(p => p.Add(c => c.Reviews, reviews));
        Assert.Equal("/omdomen#rating", minified.Find("a").GetAttribute("href"));
        Assert.Contains("4.5", minified.Markup);
    }
}
