/*
 * Renders the library's form inputs, widgets and presentational parts one at a time with bUnit and
 * checks each one by its markup and by the callbacks it raises. Inputs are placed in an EditForm
 * built by RenderForm, with a DataAnnotationsValidator and a Skicka button, and bound to an
 * InputsModel whose Name carries a Required message. JSInterop runs loose, so script calls that
 * are not set up return defaults. Tests that depend on a script's answer set that answer up first:
 * digit filtering, tooltip geometry, visible toolbar buttons and modal vetoes. Several widgets
 * render again after a click, so those steps run inside InvokeAsync or WaitForAssertion.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Components.Prinoria.Component;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;

namespace Components.Prinoria.Tests;

/// <summary>Form inputs, interactive widgets, presentational parts and the small testers.</summary>
public class InputsAndWidgetsTests : BunitContext
{
    public InputsAndWidgetsTests()
    {
        // Loose mode lets components call scripts such as menuStickyHandler or ScrollLeft without
        // a set-up, and the tests can still count those calls afterwards through
        // JSInterop.Invocations.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The Radzen services are needed by the date picker inside DateFieldRadzen.
        Services.AddRadzenComponents();
    }

    /// <summary>
    /// Only Trafik has a Description, so ToOptions labels it "Trafikförsäkring" while Halv and Hel
    /// keep their member names, as the ToOptions test expects.
    /// </summary>
    public enum Cover { [Description("Trafikförsäkring")] Trafik, Halv, Hel }

    public class InputsModel
    {
        /// <summary>
        /// This message is the text the required-field test expects after an empty submit.
        /// </summary>
        [Required(ErrorMessage = "Ange ditt namn")] public string Name { get; set; }
        public string Phone { get; set; }
        public Cover Cover { get; set; }
        public string Payment { get; set; }
    }

    /// <summary>An EditForm with DataAnnotations around the given fields, as the /inputs page has it.</summary>
    private IRenderedComponent<EditForm> RenderForm(InputsModel model, Action<RenderTreeBuilder> fields) => Render<EditForm>(p => p
        .Add(f => f.Model, model)
        .Add(f => f.ChildContent, (RenderFragment<EditContext>)(_ => b =>
        {
            // The validator turns the Required attribute on InputsModel into a message when the
            // form is submitted.
            b.OpenComponent<DataAnnotationsValidator>(0);
            b.CloseComponent();
            // Callers number their frames from 10 up, so they stay apart from the 0 to 2 used in
            // this fragment.
            fields(b);
            b.OpenComponent<Button>(1);
            b.AddAttribute(2, "ButtonText", "Skicka");
            b.CloseComponent();
        })));

    [Fact]
    public void A_required_field_left_empty_shows_its_message_and_a_tel_field_keeps_only_digits()
    {
        // Any call to the digit filter returns "0701234", so the test checks that a tel field
        // hands on the script's result, not how the digits are filtered.
        JSInterop.Setup<string>("removeNonDigitCharacters", _ => true).SetResult("0701234");
        var model = new InputsModel();
        var cut = RenderForm(model, b =>
        {
            b.OpenComponent<TextField>(10);
            b.AddAttribute(11, "Id", "phone");
            b.AddAttribute(12, "Type", "tel");
            b.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, v => model.Phone = v));
            b.CloseComponent();
            b.OpenComponent<CustomValidationMessage>(14);
            // The message is tied to model.Name, so it is placed before the name field it reports
            // on.
            b.AddAttribute(15, "For", (System.Linq.Expressions.Expression<Func<object>>)(() => model.Name));
            b.CloseComponent();
            b.OpenComponent<TextField>(16);
            b.AddAttribute(17, "Id", "name");
            b.AddAttribute(18, "Required", true);
            b.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, v => model.Name = v));
            // ValueExpression ties the field to model.Name in the EditContext, and the validation
            // message needs that link to find its field.
            b.AddAttribute(20, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => model.Name));
            b.CloseComponent();
        });

        cut.Find("form").Submit();
        Assert.Equal("Ange ditt namn", cut.Find(".validation-message").TextContent);
        // The message follows the text as it is now, not one keystroke behind.
        cut.Find("#name").Input("S");
        Assert.Empty(cut.FindAll(".validation-message"));
        cut.Find("#name").Input("");
        Assert.Single(cut.FindAll(".validation-message"));

        cut.Find("#phone").Input("070-123 4");
        // The typed "070-123 4" reaches the model as the script's digits-only result.
        Assert.Equal("0701234", model.Phone);

        // A debounced field still reports its blur after its text was handed on.
        string handedOn = null;
        // A separate TextField outside the form, with debouncing on.
        var blurred = false;
        var debounced = Render<TextField>(p => p.Add(t => t.Debounce, true)
            .Add(t => t.TextChangedOnDebounceCallback, text => handedOn = text).Add(t => t.onblur, () => blurred = true));
        debounced.Find("input").Input("abc");
        // The key-up follows the input as it would in a browser, and the wait allows up to three
        // seconds for the delayed hand-off.
        debounced.Find("input").KeyUp(new KeyboardEventArgs { Code = "KeyC" });
        debounced.WaitForAssertion(() => Assert.Equal("abc", handedOn), TimeSpan.FromSeconds(3));
        debounced.Find("input").Blur();
        Assert.True(blurred);
    }

    [Fact]
    public async Task SelectList_and_AutoCompleteField_filter_pick_and_close_on_an_outside_click()
    {
        string breed = null, city = null, asked = null;
        var bound = new List<string>();
        var list = Render<SelectList<string>>(p => p
            .Add(s => s.SelectionData, new List<string> { "Labrador", "Tax" })
            .Add(s => s.OnSelectValue, v => breed = v)
            .Add(s => s.SelectItem, item => b => b.AddContent(0, item)));
        // The list re-renders itself a moment after it opens, so each find and click runs as one step.
        await list.InvokeAsync(() => list.Find(".input-select-list-body").Click());
        // The second option is Tax; picking it both reports the value and closes the list.
        await list.InvokeAsync(() => list.FindAll("li button")[1].Click());
        Assert.Equal("Tax", breed);
        Assert.Empty(list.FindAll("li"));
        // With DefaultToFirst the first item shows as chosen without a click.
        Assert.Equal("Labrador", Render<SelectList<string>>(p => p.Add(s => s.SelectionData, new List<string> { "Labrador", "Tax" })
            .Add(s => s.DefaultToFirst, true).Add(s => s.SelectItem, item => b => b.AddContent(0, item))).Find(".chosen").TextContent);

        // FilterSelector maps each city to the text it is filtered on, here the city itself;
        // SelectedValue starts as Umeå.
        var auto = Render<AutoCompleteField<string>>(p => p
            .Add(a => a.SelectionData, new List<string> { "Luleå", "Lund", "Umeå" })
            .Add(a => a.FilterSelector, c => c)
            .Add(a => a.TextChanged, text => Task.FromResult(asked = text))
            .Add(a => a.OnSelectValue, c => city = c)
            .Add(a => a.SelectedValueChanged, c => bound.Add(c)).Add(a => a.SelectedValue, "Umeå")
            .Add(a => a.SelectItem, item => b => b.AddContent(0, item)));
        auto.Find("input").Input("lu");
        auto.Find("input").KeyUp(new KeyboardEventArgs { Code = "KeyU" });
        // "lu" matches Luleå and Lund but not Umeå, so the filter ignores case here.
        auto.WaitForAssertion(() => Assert.Equal(new[] { "Luleå", "Lund" }, auto.FindAll("li button").Select(b => b.TextContent)), TimeSpan.FromSeconds(3));
        // TextChanged receives the typed text as it is.
        Assert.Equal("lu", asked);
        auto.Render(p => p.Add(a => a.UserClasses, "city")); // the parent renders again: the filter stays
        Assert.Equal(2, auto.FindAll("li button").Count);

        var inner = auto.FindComponent<SelectList<string>>();
        // Calling OutsideDropDownSelected directly stands in for the script's report of a click
        // outside the list.
        await inner.InvokeAsync(inner.Instance.OutsideDropDownSelected);
        Assert.Empty(auto.FindAll("li"));

        auto.Find("input").Input("lun");
        auto.Find("input").KeyUp(new KeyboardEventArgs { Code = "KeyN" });
        auto.WaitForAssertion(() => Assert.Single(auto.FindAll("li button")), TimeSpan.FromSeconds(3));
        auto.Find("input").KeyUp(new KeyboardEventArgs { Code = "Enter" }); // Enter picks the one match
        auto.WaitForAssertion(() => Assert.Equal("Lund", city));
        Assert.Equal(new[] { "Lund" }, bound); // a value handed in again by its parent is not reported back
    }

    [Fact]
    public async Task An_open_SelectList_is_closed_only_by_a_list_of_its_own_circuit()
    {
        // Both contexts share the same data list, so only the context tells the lists apart.
        var data = new List<int> { 1, 2 };
        // A separate BunitContext stands for another user's circuit.
        using var otherCircuit = new BunitContext();
        otherCircuit.JSInterop.Mode = JSRuntimeMode.Loose;
        var other = otherCircuit.Render<SelectList<int>>(p => p.Add(s => s.SelectionData, data).Add(s => s.SelectItem, i => b => b.AddContent(0, i)));
        // The list in the other circuit is opened first, and it must still be open at the end.
        await other.InvokeAsync(() => other.Find(".input-select-list-body").Click());

        var mine = Render<SelectList<int>>(p => p.Add(s => s.SelectionData, data).Add(s => s.SelectItem, i => b => b.AddContent(0, i)));
        var mySecond = Render<SelectList<int>>(p => p.Add(s => s.SelectionData, data).Add(s => s.SelectItem, i => b => b.AddContent(0, i)));
        await mine.InvokeAsync(() => mine.Find(".input-select-list-body").Click());
        await mySecond.InvokeAsync(() => mySecond.Find(".input-select-list-body").Click());

        // Opening mySecond closed mine, which shares this context, while the list in the other
        // context stayed open.
        Assert.Contains("options-visible", other.Find(".input-select-list").ClassName);
        Assert.DoesNotContain("options-visible", mine.Find(".input-select-list").ClassName);
        Assert.Contains("options-visible", mySecond.Find(".input-select-list").ClassName);
    }

    [Fact]
    public void RadioButtonGroup_sets_the_value_from_its_tiles_and_from_its_radio_buttons()
    {
        var model = new InputsModel { Cover = Cover.Halv };
        var cut = RenderForm(model, b =>
        {
            b.OpenComponent<RadioButtonGroup<Cover>>(10);
            // Options built from Cover, so the tiles are Trafik, Halv and Hel in that order.
            b.AddAttribute(11, "Options", Util.ToOptions<Cover>());
            b.AddAttribute(12, "Value", model.Cover);
            b.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<Cover>(this, v => model.Cover = v));
            b.CloseComponent();
            b.OpenComponent<RadioButtonGroup<string>>(14);
            b.AddAttribute(15, "Options", new List<Option<string>> { new() { Label = "Månadsvis", Value = "Månad" }, new() { Label = "Helår", Value = "År" } });
            b.AddAttribute(16, "RadioGroupType", RadioGroupListType.FlexListRow);
            b.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, v => model.Payment = v));
            b.CloseComponent();
        });

        // The tile at index 1 is Halv, the starting value.
        Assert.Contains("selected", cut.FindAll(".SelectableBox")[1].ClassName);
        // Clicking the third tile sets Hel through ValueChanged.
        cut.FindAll(".SelectableBox")[2].Click();
        Assert.Equal(Cover.Hel, model.Cover);

        // The payment group comes second in the form, so the last radio input belongs to it and
        // stands for År.
        var yearly = cut.FindAll("input[type=radio]").Last();
        // Change is given the input's own value attribute, as a browser would send it.
        yearly.Change(yearly.GetAttribute("value"));
        Assert.Equal("År", model.Payment);
    }

    [Fact]
    public void Selectable_SelectableBox_ToggleButton_InputCounter_and_the_date_field_report_their_changes()
    {
        bool selected = false, boxed = false, percent = false;
        int counted = 0, increments = 0;
        DateTime? date = null;
        // Each component is rendered alone, and its callback writes into a local that is checked
        // after all of them have run.
        var selectable = Render<Selectable>(p => p.Add(s => s.SelectableTypeStyle, Selectable.SelectableType.Checkbox).Add(s => s.IsSelectedChanged, v => selected = v));
        selectable.Find(".selectable").Click();
        var box = Render<SelectableBox>(p => p.Add(s => s.IsChecked, v => boxed = v).Add(s => s.ConditionalContent, b => b.AddContent(0, "Villkor")));
        box.Find(".SelectableBox").Click();
        var toggle = Render<ToggleButton>(p => p.Add(t => t.IsCheckedChanged, v => percent = v));
        toggle.Find("input").Change(true);
        var counter = Render<InputCounter>(p => p.Add(c => c.Value, 1234567).Add(c => c.OnValueChanged, v => counted = v).Add(c => c.IncrementClick, () => increments++));
        // The typed "12 345 kr" reaches OnValueChanged as 12345, so the spaces and the kr suffix
        // are stripped.
        counter.Find("input").Change("12 345 kr");
        counter.Find("button.increment").Click();
        var field = Render<DateFieldRadzen<DateTime?>>(p => p.Add(d => d.DateChanged, d => date = d));
        // The change goes to the input inside the RadzenDatePicker, and DateChanged receives the
        // parsed date.
        field.FindComponent<Radzen.Blazor.RadzenDatePicker<DateTime?>>().Find("input").Change("2027-03-15");

        Assert.True(selected && boxed && percent);
        Assert.Contains("Villkor", box.Markup);
        // The input keeps the Value parameter of 1234567, shown with spaces between the thousands
        // and a kr suffix.
        Assert.Equal("1 234 567 kr", counter.Find("input").GetAttribute("value"));
        Assert.Equal((12345, 1), (counted, increments));
        Assert.Equal(new DateTime(2027, 3, 15), date);
    }

    [Fact]
    public void Modal_opens_and_closes_through_the_page_script_which_can_veto_either()
    {
        // Both handlers are planned invocations, so each test step decides whether the page script
        // allows the open or the close.
        var opened = JSInterop.Setup<bool>("handleModalOpened");
        var closed = JSInterop.Setup<bool>("handleModalClosed");
        var cut = Render<Modal>(p => p.Add(m => m.ModalContent, b => b.AddContent(0, "Villkor")));

        cut.Render(p => p.Add(m => m.Visible, true));
        // The script answers false to the first open, so no overlay is drawn.
        opened.SetResult(false);
        Assert.Empty(cut.FindAll(".modal-overlay"));

        // With true set as the answer, the next open is allowed and the content shows.
        opened.SetResult(true);
        cut.Render(p => p.Add(m => m.Visible, true));
        Assert.Contains("Villkor", cut.Find(".modal-body").TextContent);

        cut.Find(".modal-button").Click();
        // A false answer from the close handler keeps the overlay in place.
        closed.SetResult(false);
        Assert.NotEmpty(cut.FindAll(".modal-overlay"));
    }

    public record Question(string Title, string Answer);

    [Fact]
    public void TabSet_shows_a_tab_in_each_style_and_FAQList_renders_an_Accordion_with_a_nested_one()
    {
        var questions = new List<Question> { new("Pris?", "Beror på bilen."), new("Start?", "När du vill.") };
        RenderFragment<TabSet<Question>.Tab> title = tab => b => b.AddContent(0, tab.Data.Title);
        RenderFragment<TabSet<Question>.Tab> content = tab => b => b.AddContent(0, tab?.Data.Answer);
        // The same data and fragments are rendered in each of the three styles, and each must hide
        // the second answer until its tab button is clicked.
        foreach (var style in new[] { DisplayStyle.TabSet, DisplayStyle.Accordion, DisplayStyle.Faq })
        {
            var tabs = Render<TabSet<Question>>(p => p.Add(t => t.Data, questions).Add(t => t.Style, style).Add(t => t.Title, title).Add(t => t.Content, content));
            Assert.DoesNotContain("När du vill.", tabs.Markup);
            tabs.FindAll("button.tab")[1].Click();
            Assert.Contains("När du vill.", tabs.Markup);
            // The fragments must be rendered as content, not written out as the name of their
            // type.
            Assert.DoesNotContain("RenderFragment", tabs.Markup);
        }

        // An outer item "Mer" holds a nested Accordion whose item "Utomlands?" has rich text with
        // a b element.
        var faq = new Accordion { Accordions = new() { new() { Title = "Mer", accordion = new Accordion { Accordions = new() { new() { Title = "Utomlands?", Text = new() { new RichTextItem { Content = "<b>Ja</b>" } } } } } } } };
        var list = Render<FAQList>(p => p.Add(f => f.Faq, faq));
        // The first click opens "Mer", which brings the nested tab button into the markup; the
        // second click opens that nested button.
        list.Find("button.tab").Click();
        list.FindAll("button.tab")[1].Click();
        // Both containers are open, and the rich text is rendered as markup, so a real b element
        // holds "Ja".
        Assert.Equal("Ja", list.Find(".tab-content-container.open .tab-content-container.open b").TextContent);
    }

    [Fact]
    public void ToolTip_opens_positioned_and_closes_on_an_outside_click()
    {
        // Fixed window and button sizes make the position worked out by the tooltip predictable.
        JSInterop.Setup<ToolTip.WindowDimensions>("viewDimensions").SetResult(new() { Width = 1280, Height = 800 });
        JSInterop.Setup<ToolTip.BoundingClientRect>("boundingClientRect", _ => true).SetResult(new() { Left = 600, Width = 20, Height = 20 });
        var cut = Render<ToolTip>(p => p.Add(t => t.ChildContent, b => b.AddContent(0, "Självrisk")));

        cut.Find("button.tooltipbutton").Click();
        // The expected style places the tooltip 20px from the bottom, matching the button's height
        // of 20.
        Assert.Equal("position:absolute; left:0px; bottom:20px; visibility:visible", cut.Find(".tooltip").GetAttribute("style"));
        // The third argument is the name of the .NET method the script calls back when a click
        // lands outside the tooltip.
        Assert.Equal("OutsideTipSelected", JSInterop.Invocations["addListenerClosablesWindowListener"].Single().Arguments[2]);

        // Calling the method directly stands in for that script call back.
        cut.InvokeAsync(cut.Instance.OutsideTipSelected);
        Assert.Empty(cut.FindAll(".tooltip"));
    }

    public record Card(string Heading);

    [Fact]
    public void Carousel_steps_through_its_toolbar_and_follows_the_toolbars_reports()
    {
        // The toolbar is told that three buttons are visible, out of the five cards.
        JSInterop.Setup<int>("totalVisibleToolBarButtons", _ => true).SetResult(3);
        var cards = Enumerable.Range(1, 5).Select(i => new Card($"Kort {i}")).ToList();
        var cut = Render<Carousel<Card>>(p => p.Add(c => c.CarouselItems, cards).Add(c => c.ItemTemplate, card => b => b.AddContent(0, card.Heading)));
        var forward = () => cut.Find(".carousel-nav-button.back");
        var back = () => cut.Find(".carousel-nav-button.forward");
        // At the start the button found by back is disabled.
        Assert.True(back().HasAttribute("disabled"));

        forward().Click();
        // Each step is carried out by the ScrollLeft script, called once per click.
        Assert.Single(JSInterop.Invocations["ScrollLeft"]);
        forward().Click();
        // After two steps the button found by forward is disabled.
        Assert.True(forward().HasAttribute("disabled"));

        var toolbar = cut.FindComponent<Toolbar<ToolBarButton<Card>>>();
        // A report from the toolbar of the current index enables the button again.
        cut.InvokeAsync(() => toolbar.Instance.SetCurrentIndex(2));
        Assert.False(forward().HasAttribute("disabled"));
        // A report that lists all five indices, 0 to 4, hides the navigation buttons.
        cut.InvokeAsync(() => toolbar.Instance.ScrollBarStopped("[0,1,2,3,4]"));
        cut.WaitForAssertion(() => Assert.Contains("hidden", cut.Find(".navigation-buttons").ClassName));
    }

    [Fact]
    public void ExpandableContainer_ExpandableList_and_Sticky_open_close_and_stick()
    {
        var container = Render<ExpandableContainer>(p => p.Add(e => e.IsExpandable, true).Add(e => e.ExpandText, "Visa mer").Add(e => e.ContractText, "Visa mindre")
            .Add(e => e.Content, b => b.AddContent(0, "Stöld och brand")));
        // The content is not rendered until the header is clicked.
        Assert.DoesNotContain("Stöld", container.Markup);
        container.Find("button.container-header").Click();
        Assert.Contains("Stöld och brand", container.Markup);
        Assert.Contains("Visa mindre", container.Markup);

        var items = new Component.ExpandableContent.NavItems
        {
            navItems = new[] { new Component.ExpandableContent.NavItem { NavItemName = "Snabblänkar" }, new Component.ExpandableContent.NavItem { NavItemName = "Widgets", Page = "widgets" } }
        };
        var list = Render<ExpandableList>(p => p.Add(e => e.navItems, items));
        list.Find(".title").Click();
        // Clicking the title of an open list collapses it.
        Assert.Equal("collapse", list.Find("ul").ClassName);
        // With ClosedByDefault the list starts collapsed.
        Assert.Equal("collapse", Render<ExpandableList>(p => p.Add(e => e.navItems, items).Add(e => e.ClosedByDefault, true)).Find("ul").ClassName);

        var stuck = false;
        var sticky = Render<Sticky>(p => p.Add(s => s.StickyChanged, v => stuck = v).Add(s => s.ChildContent, b => b.AddContent(0, "Kontakt")));
        // The script handler is registered once on render.
        Assert.Single(JSInterop.Invocations["menuStickyHandler"]);
        // Calling ChangeSticky directly stands in for the script's report; it raises StickyChanged
        // and adds the sticky class.
        sticky.InvokeAsync(() => sticky.Instance.ChangeSticky(true));
        Assert.True(stuck);
        Assert.Contains("sticky", sticky.Find(".sticky-object").ClassList);
    }

    [Fact]
    public async Task Wait_and_BusyIndicator_show_their_content_when_the_work_allows_it()
    {
        var work = new TaskCompletionSource();
        var wait = Render<Wait>(p => p.Add(w => w.waitFor, work.Task).Add(w => w.ChildContent, b => b.AddContent(0, "Offerten är klar")));
        // The animation shows while the task it waits for is still running.
        Assert.NotEmpty(wait.FindAll(".solrerenAnim"));
        work.SetResult();
        wait.WaitForAssertion(() => Assert.Contains("Offerten är klar", wait.Markup));

        var busy = Render<BusyIndicator>(p => p.Add(b => b.Delay, 500).Add(b => b.ChildContent, b => b.AddContent(0, "Beräknar")));
        // Beräknar is not shown straight away; it appears only after the Delay of 500, so the wait
        // that follows must outlast it.
        await busy.InvokeAsync(() => busy.Instance.TriggerUpdate(true));
        Assert.DoesNotContain("Beräknar", busy.Markup);
        busy.WaitForAssertion(() => Assert.Contains("Beräknar", busy.Markup));
        // Ending the work hides the content at once.
        await busy.InvokeAsync(() => busy.Instance.TriggerUpdate(false));
        Assert.DoesNotContain("Beräknar", busy.Markup);
    }

    [Fact]
    public void Messages_show_their_text_and_close()
    {
        var info = Render<InfoMessageContainer>(p => p.Add(m => m.MessageStyle, MessageStyle.warning).Add(m => m.HasCloseButton, true).Add(m => m.InfoMessage, b => b.AddContent(0, "Driftstörning")));
        Assert.Contains("message-type-warning", info.Find(".information-message-container").ClassName);
        info.Find("button").Click();
        // Closing removes the whole message, leaving no markup at all.
        Assert.Empty(info.Markup.Trim());

        var error = Render<ErrorMessageContainer>(p => p.Add(e => e.ErrorMessage, "Något gick <b>fel</b>"));
        // ErrorMessage is rendered as markup, so the b element is real.
        Assert.Equal("fel", error.Find(".error-message-container b").TextContent);
        Assert.Contains("Reklambyråverksamhet", Render<ExceptionBox>().Markup);
    }

    [Fact]
    public void ComparisonTable_ticks_each_cover_highlights_the_chosen_one_and_opens_a_row()
    {
        var rows = new List<MomentObject>
        {
            new() { Header = "trafik", Content = new() { new RichTextItem { Content = "Skador på andra." } }, Covered = new() { new() { Checked = true }, new() { Checked = true } } },
            new() { Header = "vagnskada", Content = new() { new RichTextItem { Content = "Skador på egen bil." } }, Covered = new() { new() { Checked = false }, new() { Checked = true } } }
        };
        var cut = Render<ComparisonTable>(p => p.Add(c => c.CoverHeaders, new List<string> { "Halvförsäkring", "Helförsäkring" }).Add(c => c.Items, rows)
            .Add(c => c.Icons, new List<IconItem> { new() { HeadingText = "helförsäkring", IconImageUrl = "hel.svg" } }).Add(c => c.ChosenValue, "helförsäkring"));

        // Symbols run row by row, one for each cover: trafik is ticked for both covers, and
        // vagnskada is crossed for the first and ticked for the second.
        Assert.Equal(new[] { "bock-symbol", "bock-symbol", "kryss-symbol", "bock-symbol" }, cut.FindAll(".comparisontable-symbol").Select(s => s.ClassList[1]));
        // The chosen value "helförsäkring" highlights the second cover header "Helförsäkring", so
        // the match ignores case; the icon is matched to its header in the same way.
        Assert.Contains("highlight", cut.FindAll(".modal-forsakringar")[1].ClassName);
        Assert.Equal("hel.svg", cut.FindAll(".modal-icons img")[1].GetAttribute("src"));
        // The row header "vagnskada" is shown with a capital first letter.
        Assert.Equal("Vagnskada", cut.FindAll(".comparisontable-info")[1].TextContent.Trim());
        // Clicking the second row's info opens only that row's description.
        cut.FindAll("button.comparisontable-info-container")[1].Click();
        Assert.Equal(new[] { "hidden", "visible" }, cut.FindAll(".modal-description").Select(d => d.ClassList[1]));

        // Outside the CMS a table may have no product category; its XL level keeps its label.
        Assert.Contains("XL", Render<Comparison<string, MomentObject>>(p => p.Add(c => c.CoverHeaders, new List<string> { "Helförsäkring XL" }).Add(c => c.Items, new List<MomentObject>())).Markup);
    }

    [Fact]
    public async Task Button_shows_its_wait_spinner_and_ignores_a_second_click_while_busy()
    {
        var done = new TaskCompletionSource();
        var clicks = 0;
        var cut = Render<Button>(p => p
            .Add(b => b.ButtonText, "Skicka")
            .Add(b => b.UseWaitIndicator, true)
            .Add(b => b.onclick, async (MouseEventArgs _) => { clicks++; await done.Task; }));

        // The callback is left waiting on done, so the button stays busy and shows its spinner.
        cut.Find("button").Click();
        Assert.NotNull(cut.Find(".button-spinner"));
        // A second click while the button is busy does not call the callback again.
        cut.Find("button").Click();
        Assert.Equal(1, clicks);
        done.SetResult();
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".button-spinner")));

        // A callback that fails after an await reaches the renderer.
        var failing = Render<Button>(p => p.Add(b => b.onclick, async (MouseEventArgs _) => { await Task.Yield(); throw new InvalidOperationException("Nej"); }));
        await failing.Find("button").ClickAsync(new MouseEventArgs());
        // Renderer.UnhandledException receives the exception that the callback throws after its
        // await.
        Assert.Equal("Nej", (await Renderer.UnhandledException.WaitAsync(TimeSpan.FromSeconds(3))).Message);
    }

    [Fact]
    public void Button_renders_a_link_for_an_href_and_knows_every_type()
    {
        var cut = Render<Button>(p => p
            .Add(b => b.ButtonHrefLink, new LinkItem { Href = "/kontakt" })
            .Add(b => b.Type, Button.ButtonType.LinkSecondaryPiller));
        // A link item renders an anchor with target _top.
        Assert.Equal("_top", cut.Find("a").GetAttribute("target"));

        foreach (var type in Enum.GetValues<Button.ButtonType>())
            Render<Button>(p => p.Add(b => b.Type, type));
    }

    [Fact]
    public void The_small_testers_change_what_they_are_given()
    {
        var mini = Render<MiniComponentTester<InfoMessageContainer>>();
        // The tester's select sets MessageStyle on the message it wraps.
        mini.Find("select").Change("error");
        Assert.Contains("message-type-error", mini.Find(".information-message-container").ClassName);

        MessageStyle picked = default;
        var picker = Render<EnumPropertyPicker<MessageStyle>>(p => p.Add(e => e.OnValueChanged, v => picked = v));
        picker.Find("select").Change("blueInfo");
        Assert.Equal(MessageStyle.blueInfo, picked);
        // A SelectedValue given in is shown as the select's value.
        Assert.Equal("error", Render<EnumPropertyPicker<MessageStyle>>(p => p.Add(e => e.SelectedValue, MessageStyle.error)).Find("select").GetAttribute("value"));

        object size = null;
        // Options are given as boxed ints, so the changed value must come back as the int 2, not
        // the string "2".
        var selector = Render<FilterableParameterSelector>(p => p.Add(f => f.Options, new object[] { 1, 2, 3 }).Add(f => f.OnValueChanged, v => size = v));
        selector.Find("select").Change("2");
        Assert.Equal(2, size);
        // After a choice, the options list only All and the chosen value.
        Assert.Equal(new[] { "All", "2" }, selector.FindAll("option").Select(o => o.TextContent));
        Assert.Equal("2", Render<PropertyDisplay>(p => p.Add(d => d.Value, size)).Find("span").TextContent);
    }

    [Fact]
    public void IsMessageActive_needs_both_bounds_around_now()
    {
        Assert.True(InfoMessageContainer.IsMessageActive(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1)));
        Assert.False(InfoMessageContainer.IsMessageActive(DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1)));
        // A missing end bound makes the message inactive even though its start has passed.
        Assert.False(InfoMessageContainer.IsMessageActive(DateTime.Now.AddDays(-1), null));
    }

    [Fact]
    public void ToOptions_labels_by_Description_skips_and_marks_the_selected_member()
    {
        // Halv is skipped and Hel is marked as selected.
        var options = Util.ToOptions(Cover.Hel, new[] { Cover.Halv }).ToList();
        Assert.Equal(new[] { "Trafikförsäkring", "Hel" }, options.Select(o => o.Label));
        Assert.Equal(new bool?[] { false, true }, options.Select(o => o.Selected));
        // SortOrder keeps each member's place in the enum, so Hel stays at 2 after Halv is
        // skipped.
        Assert.Equal(new int?[] { 0, 2 }, options.Select(o => o.SortOrder));
        // System.Enum itself is not a concrete enum, so ToOptions throws ArgumentException.
        Assert.Throws<ArgumentException>(() => Util.ToOptions<Enum>());
    }
}
