/*
 * Runs the contact pages and the chat and call-back components against the stub server of
 * StubServerFixture, and also calls ContactModuleService directly. Settings builds a PuzzelData
 * section that points every backend call at the stub. Its time keys choose the hours: the tests
 * expect DygnetRunt to give open channels and Stangt closed ones. The service, the scoped
 * PuzzelContext and an HttpClient based on the stub are registered in the constructor, so rendered
 * components and direct calls reach the same stub. Call-backs posted by any test stay in the
 * stub's memory for the life of the fixture.
 */
using System.Net.Http.Json;
using Components.Prinoria.Component;
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.PuzzelChat;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.Umbraco;
using Components.Prinoria.Services.ContactModule;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using UmbracoWeb.Services.ContactModule;

namespace Components.Prinoria.Tests;

/// <summary>The contact pages, the chat start and the contact centre's queues and hours.</summary>
public class ContactTests : BunitContext, IClassFixture<StubServerFixture>
{
    /// <summary>
    /// Comes from IClassFixture, so a single stub server serves every test of this class. Its
    /// stored call-backs build up across the tests.
    /// </summary>
    private readonly StubServerFixture _stub;
    /// <summary>
    /// Has no base address. Its calls follow PuzzelData.AppAuthUrl, which is why pointing that URL
    /// at an unmapped path makes them fail.
    /// </summary>
    private readonly ContactModuleService _service = new(NullLogger<ContactModuleService>.Instance, new HttpClient());

    public ContactTests(StubServerFixture stub)
    {
        _stub = stub;
        // Unplanned JS calls return defaults. InitChat is still recorded, so VerifyInvoke can
        // check its arguments.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Components get the very instance the tests call directly.
        Services.AddSingleton(_service);
        // Scoped, so the page and the test resolve the same PuzzelContext within this test
        // context. The Solreren closed test reads the text the page stored there.
        Services.AddScoped<PuzzelContext>();
        // Used by components that take an HttpClient from DI. The trailing slash makes relative
        // addresses resolve under the stub's base URL.
        Services.AddSingleton(new HttpClient { BaseAddress = new Uri(stub.BaseUrl + "/") });
    }

    /// <summary>The PuzzelData section as the demo binds it, pointed at the stub and the given chat time key.</summary>
    private PuzzelData Settings(string chatKey = "DygnetRunt", string phoneKey = "DygnetRunt") =>
        new PuzzelSettings(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["PuzzelData:AppAuthUrl"] = _stub.BaseUrl,
            ["PuzzelData:CustomerKey"] = "10001",
            ["PuzzelData:TimeKeys:Chat"] = chatKey,
            ["PuzzelData:TimeKeys:ChatSolreren"] = chatKey,
            ["PuzzelData:TimeKeys:PrivatTelephone"] = phoneKey,
            ["PuzzelData:TimeKeys:CompanyTelephone"] = "Stangt",
            ["PuzzelData:PrinoriaChat:QueueKey"] = "q_chat_prinoria",
            ["PuzzelData:PrinoriaChat:ConfigId"] = "cfg-prinoria",
            ["PuzzelData:PuzzelCustomerKey"] = "10001",
            ["PuzzelData:PuzzelAccessPoint"] = "ap-prinoria-web",
            ["PuzzelData:PuzzelCallbackQueueKey"] = "q_callback_privat",
            ["PuzzelData:PuzzelChatVisualQueueId"] = "38973",
        }).Build()).puzzelData;

    /// <summary>
    /// Wraps one paragraph as the rich-text list the models take.
    /// </summary>
    private static List<RichTextItem> Text(string paragraph) => new() { new RichTextItem { Content = paragraph } };

    /// <summary>
    /// Every text is derived from the title, so each channel's block can be told apart in the
    /// markup.
    /// </summary>
    private static ContactBlockItem Block(string title) => new()
    {
        Icon = new IconItem(), Content = new ContactContent { Title = title, Ingress = Text(title + " ingress") },
        Footnote = Text(title + " fotnot"), ButtonLink = new LinkItem { Title = title + " knapp" },
    };

    [Fact]
    public void Contact_page_shows_each_channel_status_and_puts_the_open_ones_first()
    {
        var cut = Render<ContactPagePrinoria>(p => p
            .Add(c => c.PageTop, new ContactContent { Title = "Kontakta oss", Ingress = Text("Välkommen") })
            .Add(c => c.PuzzelSettings, Settings())
            .Add(c => c.Chat, Block("Chatt")).Add(c => c.CallPrivate, Block("Privat")).Add(c => c.CallBusiness, Block("Företag"))
            .Add(c => c.QuestionsAndAnswers, Block("Frågor"))
            .Add(c => c.Email, new ContactEmailBlock { Content = new ContactContent { Title = "Mejla", Ingress = Text("Skriv") }, FormHtml = "<p class=\"form-note\">Notis</p>" })
            .Add(c => c.ReportClaim, new ContactContent { Title = "Anmäl skada", Ingress = Text("Dygnet runt") })
            .Add(c => c.Complaints, new ContactContent { Title = "Klagomål" })
            .Add(c => c.Address, new ContactContent { Title = "Adress", Ingress = Text("Box 100") })
            .Add(c => c.FormId, Guid.Parse("34ef4a19-efa7-40c1-b8b6-2fd7257f2ed3")).Add(c => c.Host, _stub.BaseUrl).Add(c => c.APIKey, "test-key"));

        // CompanyTelephone always gets the Stangt key in Settings, so the business line is the
        // only closed channel. Open chat and private phone lead, then questions and e-mail, and
        // the closed business line comes last.
        WaitUntilLoaded(cut, () => Assert.Equal(new[] { "chat", "call-private", "qa", "email", "call-business" },
            cut.FindAll(".expandable-container.contact").Select(e => e.ClassList.Last())));
        // Chat: the queues' size-weighted estimate, 159 s; private phone: the average longest wait, 246 s.
        Assert.Equal(("status active", "Ungefär 2 minuter väntetid."), (cut.Find(".chat .status").ClassName, cut.Find(".chat .status").TextContent));
        // Wait texts give whole minutes rounded down. The 246 s is (380 + 240 + 120) / 3 from the
        // private phone queues; 246 s shows as 4 minutes, as 299 s does in the StatusMessage
        // theory. Likewise 159 s shows as 2.
        Assert.Equal(("status active", "Ungefär 4 minuter väntetid."), (cut.Find(".call-private .status").ClassName, cut.Find(".call-private .status").TextContent));
        Assert.Equal("status off", cut.Find(".call-business .status").ClassName);
        // The button sits in the collapsed content, so the header must be clicked open before the
        // button can be found.
        cut.Find(".call-business .container-header").Click();
        Assert.Contains("disabled", cut.Find(".call-business .container-content .btn").ClassName);
        // The e-mail panel shows the CMS form from the forms API, then the CMS's own form markup.
        cut.Find(".email .container-header").Click();
        // The e-mail form is fetched from the stub's forms API for FormId with APIKey, so it
        // appears only after that call returns.
        cut.WaitForAssertion(() => cut.Find(".email .umbraco-form-bottom"), TimeSpan.FromSeconds(5));
        // FormHtml is rendered as markup, so its own element and class reach the page.
        Assert.NotNull(cut.Find(".email .form-note"));
        Assert.Equal(new[] { "Anmäl skada", "Klagomål", "Adress" }, cut.FindAll(".reportclaim h2, .complaints h2, .address h2").Select(h => h.TextContent));
    }

    [Fact]
    public void Contact_page_with_everything_closed_leads_with_the_email_panel()
    {
        var cut = Render<ContactPagePrinoria>(p => p
            .Add(c => c.PageTop, new ContactContent { Title = "Kontakta oss", Ingress = Text("Välkommen") })
            .Add(c => c.PuzzelSettings, Settings("Stangt", "Stangt"))
            .Add(c => c.Chat, Block("Chatt")).Add(c => c.CallPrivate, Block("Privat")).Add(c => c.CallBusiness, Block("Företag"))
            .Add(c => c.QuestionsAndAnswers, Block("Frågor"))
            .Add(c => c.Email, new ContactEmailBlock { Content = new ContactContent { Title = "Mejla", Ingress = Text("Skriv") } }));

        // With chat and both phone keys on Stangt, every channel is closed. E-mail then leads,
        // questions follow, and the closed channels come last in the order private, business,
        // chat.
        WaitUntilLoaded(cut, () => Assert.Equal(new[] { "email", "qa", "call-private", "call-business", "chat" },
            cut.FindAll(".expandable-container.contact").Select(e => e.ClassList.Last())));
        Assert.Equal("Just nu har vi stängt.", cut.Find(".chat .status").TextContent);
        cut.Find(".chat .container-header").Click();
        // Waits because the chat button shows its disabled state only once the hours have been
        // fetched.
        cut.WaitForAssertion(() => Assert.Contains("disabled", cut.Find(".chat .container-content button").ClassName), TimeSpan.FromSeconds(5));
    }

    /// <summary>
    /// The page's own customer, queue and config keys differ from Settings' PrinoriaChat keys, so
    /// the InitChat arguments show which set the page used.
    /// </summary>
    private IRenderedComponent<ContactPageSolreren> SolrerenPage(string chatKey) => Render<ContactPageSolreren>(p => p
        .Add(c => c.ToppytaRubrik, "Solreren").Add(c => c.Title, "Chatta med oss").Add(c => c.ChatButtonText, "Starta chatten")
        .Add(c => c.CustomerKey, "10001").Add(c => c.QueueKey, "q_chat_solreren").Add(c => c.ConfigId, "cfg-solreren")
        .Add(c => c.PuzzelSettings, Settings(chatKey))
        .Add(c => c.TowingAttributes, new("Bärgning", Text("Dygnet runt"), new IconItem { IconImageUrl = "tow.svg" }, Text("Regnummer"), new LinkItem { Title = "Ring" }, null))
        .Add(c => c.RepairsAttributes, new("Reparation", Text("Verkstad"), null, null, new LinkItem { Title = "Hitta" }, null))
        .Add(c => c.ClaimsAttributes, new("Skador", Text("Anmäl"), null, null, new LinkItem(), new LinkItem { Title = "Chatta om skadan" })));

    /// <summary>Waits until a page shows what its backend calls gave, and then for its last re-renders.</summary>
    private static void WaitUntilLoaded<T>(IRenderedComponent<T> cut, Action loaded) where T : Microsoft.AspNetCore.Components.IComponent
    {
        // Re-runs the assertion after each render until it passes, failing after 5 seconds.
        cut.WaitForAssertion(loaded, TimeSpan.FromSeconds(5));
        // Queues an empty action on the renderer's dispatcher and blocks until it has run, so work
        // queued there before it finishes before the test reads the markup.
        cut.InvokeAsync(() => { }).Wait();
    }

    [Fact]
    public void Solreren_page_starts_its_chat_with_its_own_keys_when_open()
    {
        var cut = SolrerenPage("DygnetRunt");
        WaitUntilLoaded(cut, () => Assert.Contains("Chatta med oss", cut.Find(".kontaktblock").TextContent));
        Assert.Equal("tow.svg", cut.Find(".tow img").GetAttribute("src"));
        // With the hours open, clicking the chat button starts the chat.
        cut.Find(".kontaktblock button").Click();
        // The arguments are the keys passed to the page, not the ones in Settings.
        Assert.Equal(new object[] { "10001", "q_chat_solreren", "cfg-solreren" }, JSInterop.VerifyInvoke("InitChat").Arguments);
        // The sixth argument of ClaimsAttributes is the link whose title becomes the damage
        // section's chat button, and that button shows only once the section is expanded.
        cut.Find(".damage .container-header").Click();
        Assert.Contains("Chatta om skadan", cut.Find(".damage .container-content button").TextContent);
    }

    [Fact]
    public void Solreren_page_out_of_hours_shows_both_chat_buttons_closed()
    {
        var cut = SolrerenPage("Stangt");
        // Waits on the closed text the page stores in the shared PuzzelContext rather than on the
        // markup.
        WaitUntilLoaded(cut, () => Assert.Equal("Just nu har vi stängt.", Services.GetRequiredService<PuzzelContext>().MaxWaitTimeChat));
        Assert.Contains("Chatta direkt", cut.Find(".kontaktblock").TextContent);
        cut.Find(".damage .container-header").Click();
        // Both chat entries on the page, the contact block's and the damage section's, are
        // disabled together.
        Assert.All(new[] { cut.Find(".kontaktblock button"), cut.Find(".damage .container-content button") }, b => Assert.Contains("disabled", b.ClassName));
    }

    [Fact]
    public async Task Phone_queue_sums_the_customer_lines_and_the_company_queue_keeps_FTG()
    {
        // Without a customer type the private phone queue is given.
        var privat = await _service.GetPhoneQueue(Settings());
        var company = await _service.GetPhoneQueue(Settings(), CustomerType.Company);

        // Kundservice Privat, Skadeservice Privat and Kundservice FTG; mail, call-back, partner, test and
        // unmanned queues are left out.
        Assert.Equal(12 + 8 + 5, privat.AgentsLoggedOn);
        // The integer division gives 740 / 3 = 246, the wait the contact page shows for private
        // phones.
        Assert.Equal((380 + 240 + 120) / 3, privat.WaitTimeMaxSeconds);
        // The company queue keeps only Kundservice FTG: 5 agents and a 120 s longest wait.
        Assert.Equal((5, 120), (company.AgentsLoggedOn, company.WaitTimeMaxSeconds));
    }

    [Fact]
    public async Task Chat_queues_are_the_fixed_ids_and_Solreren_its_own()
    {
        var chat = await _service.GetChatQueues(Settings());
        // Sorted before comparing, so the order the service returns the queues in does not matter.
        Assert.Equal(new[] { 38973, 39201, 42736, 42737, 42738, 42739 }, chat.Select(q => q.Id).Order());
        Assert.Equal("Chat Solreren", (await _service.GetSolrerenChatQueue(Settings())).Description);
    }

    [Fact]
    public async Task Per_product_chat_texts_follow_the_wait_when_open_and_the_closed_text_otherwise()
    {
        var context = new PuzzelContext();
        // Fills the given context rather than returning a result.
        await _service.CalculateAndStoreIndividualQueueTimes(await _service.GetChatQueues(Settings()), Settings(), context);
        Assert.True(context.IsChatVisible);
        // Each product's status follows the StatusMessage thresholds: a 7-minute wait is at least
        // 300 s and so counts as queue.
        Assert.Equal(("queue", "Ungefär 7 minuter väntetid."), (context.ChatStatusBil, context.MaxWaitTimeBil));
        Assert.Equal(("active", "Just nu är det ingen väntetid."), (context.ChatStatusMC, context.MaxWaitTimeMC));
        Assert.Equal(("queue", "Väntetiden är mer än 15 minuter."), (context.ChatStatusForetag, context.MaxWaitTimeForetag));

        var closed = new PuzzelContext();
        // The Stangt key closes the chat, which hides it and gives the closed text in place of any
        // wait.
        await _service.CalculateAndStoreIndividualQueueTimes(await _service.GetChatQueues(Settings("Stangt")), Settings("Stangt"), closed);
        Assert.False(closed.IsChatVisible);
        Assert.Equal(("off", "Just nu har vi stängt."), (closed.ChatStatusBil, closed.MaxWaitTimeBil));
    }

    /// <summary>
    /// The cases pin the boundaries. 0 s means no wait, 59 s less than a minute, and 299 s is still
    /// active with 4 whole minutes. From 300 s the status turns to queue, and at 900 s the text
    /// caps at more than 15 minutes.
    /// </summary>
    [Theory]
    [InlineData(0, "active", "Just nu är det ingen väntetid.")]
    [InlineData(59, "active", "Mindre än en minut väntetid.")]
    [InlineData(299, "active", "Ungefär 4 minuter väntetid.")]
    [InlineData(300, "queue", "Ungefär 5 minuter väntetid.")]
    [InlineData(900, "queue", "Väntetiden är mer än 15 minuter.")]
    public void Status_and_wait_text_follow_the_longest_wait(int seconds, string status, string message)
    {
        var result = _service.StatusMessage(seconds);
        Assert.Equal((status, message), (result.Status, result.Message));
    }

    [Fact]
    public void Estimated_queue_time_weights_each_queue_by_its_size()
    {
        var queues = new List<Queue>
        {
            // 60 s average, 4 waiting, 2 free agents: 120 s, weighted 4.
            new() { AgentsLoggedOn = 3, AgentsInPause = 1, WaitTimeAverageSeconds = 60, QueueSize = 4 },
            // No free agent: the longest wait, 300 s, weighted 1.
            new() { AgentsLoggedOn = 1, AgentsUnavailable = 1, WaitTimeMaxSeconds = 300, QueueSize = 1 },
            // Nobody waiting adds nothing.
            new() { AgentsLoggedOn = 1, WaitTimeMaxSeconds = 999 },
        };
        // The third queue has a QueueSize of 0, so the weights total 5 and the estimate is (480 +
        // 300) / 5 = 156 s.
        Assert.Equal((120 * 4 + 300) / 5, _service.CalculateEstimatedQueueTime(queues));
    }

    [Fact]
    public async Task An_unreachable_backend_gives_no_phone_queue_and_no_chat_queues_but_a_failing_hours_call_throws()
    {
        var broken = Settings();
        // The stub maps nothing under this path, so every backend call returns 404.
        broken.AppAuthUrl = _stub.BaseUrl + "/saknas";
        Assert.Null(await _service.GetPhoneQueue(broken));
        Assert.Empty(await _service.GetChatQueues(broken));
        // Unlike the queue calls, which fall back to null or an empty list, the hours call lets
        // the failure surface as an exception.
        await Assert.ThrowsAsync<HttpRequestException>(() => _service.GetTimeData("DygnetRunt", broken));
    }

    [Fact]
    public async Task AddCallback_is_stored_by_the_backend_and_refused_for_an_unknown_customer()
    {
        // The stub answers an unknown customer key with text starting "ERROR" while keeping status
        // 200. AddCallback reports that as false, and the call is not stored.
        Assert.True(await _service.AddCallback("0701112233", Settings()));
        var wrong = Settings();
        wrong.PuzzelCustomerKey = "99999";
        Assert.False(await _service.AddCallback("0701112234", wrong));

        // The stub's list also holds call-backs from other tests of this class, so each test uses
        // a number of its own and checks only with Contains and DoesNotContain.
        var stored = await new HttpClient().GetFromJsonAsync<List<Dictionary<string, string>>>(_stub.BaseUrl + "/Chat/callbacks");
        Assert.Contains(stored, c => c["callbackNumber"] == "0701112233" && c["queueKey"] == "q_callback_privat");
        Assert.DoesNotContain(stored, c => c["callbackNumber"] == "0701112234");
    }

    [Fact]
    public void PuzzelChat_when_open_raises_OnClicked_and_calls_InitChat_with_the_keys()
    {
        var clicked = 0;
        var cut = Render<PuzzelChat>(p => p
            .Add(c => c.IsChatOpen, true).Add(c => c.CustomerKey, "10001").Add(c => c.QueueKey, "q_chat")
            .Add(c => c.ConfigId, "cfg").Add(c => c.OnClicked, () => clicked++));

        // The click both raises OnClicked and starts the chat through InitChat.
        cut.Find("button").Click();
        Assert.Equal(1, clicked);
        Assert.Equal(new object[] { "10001", "q_chat", "cfg" }, JSInterop.VerifyInvoke("InitChat").Arguments);
    }

    [Fact]
    public void PuzzelChat_when_closed_is_disabled_and_starts_nothing()
    {
        var clicked = 0;
        var cut = Render<PuzzelChat>(p => p.Add(c => c.IsChatOpen, false).Add(c => c.OnClicked, () => clicked++));

        Assert.Contains("disabled", cut.Find("button").ClassName);
        // A click on the disabled button neither raises OnClicked nor calls InitChat.
        cut.Find("button").Click();
        Assert.Equal(0, clicked);
        JSInterop.VerifyNotInvoke("InitChat");
    }

    [Fact]
    public void ContactButtons_show_chat_and_call_while_the_chat_is_open()
    {
        // No keys are passed in. The InitChat arguments the test expects come from what the
        // component loads, hence the wait before the click.
        var cut = Render<ContactButtons>(p => p.Add(c => c.IsChatOpen, true));
        WaitUntilLoaded(cut, () => Assert.Contains("Starta chatt", cut.Find(".chat").TextContent));

        cut.Find(".chat button").Click();
        Assert.Equal(new object[] { "10001", "q_chat_prinoria", "cfg-prinoria" }, JSInterop.VerifyInvoke("InitChat").Arguments);
        // While the chat is open, the component offers chat and call but no e-mail link.
        Assert.Equal("tel:0700-000 000", cut.Find("a.call").GetAttribute("href"));
        Assert.Empty(cut.FindAll(".email"));
    }

    [Fact]
    public void ContactButtons_when_closed_refuse_a_bad_number_and_post_a_good_one()
    {
        // The chat closes once the keys have loaded.
        var cut = Render<ContactButtons>(p => p.Add(c => c.IsChatOpen, true).Add(c => c.CallbackUrl, _stub.BaseUrl + "/contactcentre5/cow.aspx"));
        WaitUntilLoaded(cut, () => cut.Find(".chat"));
        // Re-rendering with IsChatOpen false switches to the closed layout, which shows the e-mail
        // link and the call-back form.
        cut.Render(p => p.Add(c => c.IsChatOpen, false));
        Assert.Equal("mailto:foretag@company.example", cut.Find("a.email").GetAttribute("href"));

        // The tel field keeps the digits its JS filter hands back.
        var digits = JSInterop.Setup<string>("removeNonDigitCharacters", _ => true);
        cut.Find("button.call").Click();
        // Set before the input, so the input handler receives these digits.
        digits.SetResult("08123456789");
        cut.Find("input").Input("08-123 456 789");
        cut.Find(".call.back button").Click();
        // Only digits reach the validator here, yet an 08 number is still refused with this
        // message.
        Assert.Contains("Det krävs ett giltigt mobilnummer.", cut.Find(".call.back .validation-message").TextContent);

        digits.SetResult("0707654321");
        cut.Find("input").Input("070-765 43 21");
        // The good number is posted to the CallbackUrl given above, the stub's contact-centre
        // endpoint.
        cut.Find(".call.back button").Click();
        cut.WaitForAssertion(() => Assert.Contains("Tack! Vi återkommer snarast", cut.Markup), TimeSpan.FromSeconds(5));
        var stored = new HttpClient().GetFromJsonAsync<List<Dictionary<string, string>>>(_stub.BaseUrl + "/Chat/callbacks").Result;
        // The q_callback_foretag queue key tells this post apart from the q_callback_privat posts
        // of ContactModuleService.AddCallback.
        Assert.Contains(stored, c => c["callbackNumber"] == "0707654321" && c["queueKey"] == "q_callback_foretag");
    }

    [Theory]
    [InlineData("0701234567", null)]
    [InlineData("", "Detta fält är obligatoriskt.")]
    [InlineData("07012", "Ogiltigt mobilnummer.")]
    [InlineData("070-123 45 67", "Det krävs ett giltigt mobilnummer.")]
    public void A_call_back_number_must_be_a_Swedish_mobile_number(string number, string error)
    {
        // FirstOrDefault gives null when the number has no errors. The cases show three distinct
        // messages: one for an empty number, one for a short one, and one for a number written
        // with separators.
        var result = new ContactButtons.TelephoneNumberValidator().Validate(number);
        Assert.Equal(error, result.Errors.Select(e => e.ErrorMessage).FirstOrDefault());
    }

    [Fact]
    public void KontaktBlock_renders_in_the_ComponentTester_with_its_sample_data()
    {
        var cut = Render<ComponentTester<KontaktBlock>>();
        // Last() takes the final .kontaktblock, as the Panel test takes the last .panel.
        var block = cut.FindAll(".kontaktblock").Last();
        Assert.Contains("blue-bg", block.ClassName);
        Assert.Contains("Kontakta oss", block.TextContent);
        Assert.Contains("Behöver du hjälp", block.TextContent);
        // Text is trimmed, since whitespace around the button label in the markup would otherwise
        // fail the exact match.
        Assert.Equal("Anmäl skada", block.QuerySelector(".btn").TextContent.Trim());
        Assert.EndsWith("Tips vänster.svg", block.QuerySelector("img").GetAttribute("src"));
    }
}
