/*
 * Tests the product start blocks and the ProductStart form against the stub's sale endpoints,
 * using bUnit with Radzen and a scoped ProductPickerHelper. Block fetches the stub's sale process
 * list, serialises one process into SaleProcessString and passes the model search and offer start
 * addresses. A query given to Block sets the address first, so fields start prefilled from it.
 * Start renders ProductStart directly with fields from Field, to test control choice, sort order
 * and mandatory checks without the stub. The last two theories call the number validators on their
 * own.
 */
using System.Text.Json;
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.ProductStart;
using Components.Prinoria.Helpers;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Tests;

/// <summary>The product start blocks against the sale system's stand-in.</summary>
public class ProductStartTests : BunitContext, IClassFixture<StubServerFixture>
{
    /// <summary>
    /// The message every empty mandatory field is expected to show.
    /// </summary>
    private const string Mandatory = "Detta fält är obligatoriskt";
    private readonly StubServerFixture _stub;
    private readonly NavigationManager _nav;

    public ProductStartTests(StubServerFixture stub)
    {
        _stub = stub;
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton(new HttpClient());
        Services.AddScoped<ProductPickerHelper>();
        Services.AddRadzenComponents();
        // Resolved last, after all services are added.
        _nav = Services.GetRequiredService<NavigationManager>();
    }

    /// <summary>A block as the demo page passes it: a sale process of the stub's list and the sale system's addresses. Without
    /// the maintenance address the block counts sales as open at once, so it is ready when Render returns.</summary>
    private async Task<IRenderedComponent<T>> Block<T>(int salesprocessno, string query = "", Action<ComponentParameterCollectionBuilder<T>> more = null)
        where T : ProductStartUmbracoComponentBase
    {
        // The block reads prefilled field values from this address when it starts, so navigation
        // comes before Render.
        _nav.NavigateTo("/product" + query);
        // The process list is fetched anew for each block from the stub's sale process endpoint.
        var list = await new SaleProcessService.ProductDataClient().GetSaleprocessesAsync(new HttpClient(), _stub.BaseUrl + "/sale/saleprocesses");
        var cut = Render<T>(p =>
        {
            // Single throws unless the number occurs exactly once in the stub's list.
            p.Add(b => b.SaleProcessString, JsonSerializer.Serialize(list.Single(s => s.salesprocessno == salesprocessno)))
             .Add(b => b.WinsureModelSearchApiUrl, new Uri(_stub.BaseUrl + "/sale/models"))
             .Add(b => b.WinsureOfferStartApiUrl, new Uri(_stub.BaseUrl + "/sale/offers"));
            // Extra parameters are added after the shared ones, so a test can set Ingress,
            // FormPostRedirectUrl or the maintenance address.
            more?.Invoke(p);
        });
        return cut;
    }

    private static List<RichTextItem> Ingress => new() { new RichTextItem { Content = "Ingress" } };

    /// <summary>
    /// Texts of all visible validation messages, in document order.
    /// </summary>
    private static List<string> Errors<T>(IRenderedComponent<T> cut) where T : IComponent =>
        cut.FindAll(".validation-message").Select(e => e.TextContent.Trim()).ToList();

    [Fact]
    public async Task PageTopProduct_refuses_empty_mandatory_fields_then_lands_on_the_offer_address()
    {
        // Process 101 with no prefill: its three mandatory fields start empty.
        var empty = await Block<PageTopProduct>(101, more: p => p.Add(b => b.Ingress, Ingress));
        // Focuses a field before submitting, then expects one message for each of the three
        // fields.
        empty.Find(".text-field").FocusIn();
        empty.Find("button.btn-primary").Click();
        Assert.Equal(new[] { Mandatory, Mandatory, Mandatory }, Errors(empty));

        // A number the check refuses is sent back by the sale system as an error of its field.
        var bad = await Block<PageTopProduct>(101, "?regno=ABC123&personalno=8113321239&mileage=3", p => p.Add(b => b.Ingress, Ingress));
        bad.Find("button.btn-primary").Click();
        // The refused number 8113321239 comes back as the errordescription of the personalno
        // field.
        bad.WaitForAssertion(() => Assert.Equal("Ogiltigt person- eller organisationsnummer", bad.FindComponent<ProductStart>().Instance.Inputs.Single(i => i.InputField.fieldname == "personalno").InputField.errordescription));
        // Since the offer start failed, no navigation to the offer happened.
        Assert.DoesNotContain("/sale/offers/", _nav.Uri);

        var cut = await Block<PageTopProduct>(101, "?regno=ABC123&personalno=8507099805&mileage=3", p => p.Add(b => b.Ingress, Ingress));
        cut.Find("button.btn-primary").Click();
        // With a number the check accepts, the block navigates to an offer address under the stub.
        cut.WaitForAssertion(() => Assert.StartsWith(_stub.BaseUrl + "/sale/offers/", _nav.Uri));
    }

    [Fact]
    public async Task PageTopSmallWithProduct_searches_models_from_three_characters_in_its_slide_in()
    {
        // The slide-in calls handleModalOpened and gets true.
        JSInterop.Setup<bool>("handleModalOpened").SetResult(true);
        var cut = await Block<PageTopSmallWithProduct>(102);
        // The first button opens the slide-in holding the model search.
        cut.Find("button").Click();
        // Types the text, then sends a key up with its last character, as a user keystroke would.
        void Type(string text)
        {
            cut.Find(".autocomplete input").Input(text);
            cut.Find(".autocomplete input").KeyUp(new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs { Key = text[^1..] });
        }

        Type("bu");
        Thread.Sleep(700); // the search box hands its text on 500 ms after the last key
        // Two characters are too few, so no model buttons appear even after the debounce.
        Assert.Empty(cut.FindAll(".input-select-list-selection-value button"));
        Type("bus");
        // "Nimbus 305 Coupé" matches "bus" in the middle of a word, so matching is not only by
        // prefix.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "Buster Magnum", "Buster XL", "Nimbus 305 Coupé" },
            cut.FindAll(".input-select-list-selection-value button").Select(b => b.TextContent)), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task ProductStartKompact_shows_the_maintenance_notice_when_sales_are_closed()
    {
        // Only with the maintenance address given does the block ask whether sales are open;
        // process 105 comes back closed.
        var cut = await Block<ProductStartKompact>(105, more: p => p.Add(b => b.WinsureMaintenanceApiUrl, new Uri(_stub.BaseUrl + "/sale/maintenance")));
        cut.WaitForAssertion(() => Assert.Contains("Pågående underhåll", cut.Markup));
        Assert.Contains("Just nu kan du inte räkna på våra försäkringar", cut.Markup);
        // While closed, no input fields are rendered at all.
        Assert.Empty(cut.FindAll("input"));
    }

    [Fact]
    public async Task ProductStartKompact_shows_the_sale_systems_field_error_on_its_field()
    {
        // livingarea=5 lies outside the range the sale system accepts.
        var cut = await Block<ProductStartKompact>(104, "?personalno=8507099805&postcode=11122&persons=2&livingarea=5");
        cut.Find("button.btn-primary").Click();
        cut.WaitForAssertion(() => Assert.Contains("Ange ett värde mellan 10 och 1000", cut.Find(".message-type-error").TextContent), TimeSpan.FromSeconds(5));
        // The same error is also kept on the livingarea field itself.
        Assert.Equal("Ange ett värde mellan 10 och 1000", cut.FindComponent<ProductStart>().Instance.Inputs.Single(i => i.InputField.fieldname == "livingarea").InputField.errordescription);

        // An answer that is no error list shows the generic message.
        var failing = await Block<ProductStartKompact>(104, "?personalno=8507099805&postcode=11122&persons=2&livingarea=50");
        // Re-rendered with an address the stub does not serve, so the answer is not an error list.
        failing.Render(p => p.Add(b => b.WinsureOfferStartApiUrl, new Uri(_stub.BaseUrl + "/sale/no-such-address")));
        failing.Find("button.btn-primary").Click();
        failing.WaitForAssertion(() => Assert.Contains("Ett tekniskt fel har inträffat", failing.Find(".message-type-error").TextContent), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task Company_process_refuses_a_bad_organisation_number_and_goes_to_FormPostRedirectUrl_with_a_good_one()
    {
        // Any call to removeNonDigitCharacters returns these digits.
        JSInterop.Setup<string>("removeNonDigitCharacters", _ => true).SetResult("5566778890");
        // Process 106 is the company process and redirects to FormPostRedirectUrl instead of an
        // offer.
        var bad = await Block<PageTopProduct>(106, more: p => p.Add(b => b.Ingress, Ingress).Add(b => b.FormPostRedirectUrl, "/forms/1"));
        bad.Find("input[type=tel]").Input("5566778890");
        bad.Find("input[type=tel]").Blur();
        // The organisation field reports the personal number message for a number that fails the
        // check.
        Assert.Equal(new[] { "Ogiltig personnummer (ÅÅMMDDNNNN)" }, Errors(bad));
        bad.Find("button.btn-primary").Click();
        // The refused number keeps the address on /product.
        Assert.EndsWith("/product", _nav.Uri);

        var cut = await Block<PageTopProduct>(106, "?organizationno=556677-8899", p => p.Add(b => b.Ingress, Ingress).Add(b => b.FormPostRedirectUrl, "/forms/1"));
        cut.Find("button.btn-primary").Click();
        // The redirect keeps the original query and adds o, the number with its hyphen removed:
        // 556677-8899 becomes 5566778899.
        Assert.Equal("http://localhost/forms/1?organizationno=556677-8899&o=5566778899", _nav.Uri);
    }

    /// <summary>
    /// Every field is mandatory ("M") with a date range of 2025 to 2030. lookups = n gives values
    /// "1" to "n" described as "Val n".
    /// </summary>
    private static Input Field(string fieldname, int sortorder, string datatype = "string", string validation = null, string lookupfunction = null, int lookups = 0) => new()
    {
        fieldname = fieldname, sortorder = sortorder, datatype = datatype, validation = validation, lookupfunction = lookupfunction,
        inputrule = "M", description = fieldname, minvalue = "2025-01-01", maxvalue = "2030-12-31",
        lookupvalues = Enumerable.Range(1, lookups).Select(n => new Lookupvalue { value = n.ToString(), description = "Val " + n }).ToList()
    };

    /// <summary>
    /// CustomSortOrder may be null or empty, and model search always returns an empty list.
    /// </summary>
    private IRenderedComponent<ProductStart> Start(string name, int[] sortOrder, params Input[] inputs)
    {
        _nav.NavigateTo("/product");
        return Render<ProductStart>(p => p
            .Add(s => s.Saleprocess, new Saleprocess { salesprocessno = 7, name = name, input = inputs.ToList() })
            .Add(s => s.CustomSortOrder, sortOrder)
            .Add(s => s.ModelSearch, _ => Task.FromResult(new List<ObjectModel>())));
    }

    [Fact]
    public void HandleInput_chooses_the_control_by_validation_fieldname_lookups_and_datatype()
    {
        // The fields are listed in the same order as the expected control names below.
        var cut = Start("Bilförsäkring", null,
            Field("regno", 1, validation: "regno"), Field("personalno", 2, validation: "orgno"), Field("organizationtype", 3),
            Field("model", 4, lookupfunction: "cars"), Field("two", 5, lookups: 2), Field("four", 6, lookups: 4),
            Field("bool", 7, "boolean"), Field("text", 8), Field("count", 9, "int"), Field("date", 10, "date"), Field("amount", 11, "decimal"));

        // The first match wins: validation regno or orgno, then fieldname organizationtype, then a
        // lookup function, then two lookups (checkbox), more lookups, and finally the datatype. A
        // string field becomes ProductStartCharacter and decimal falls through to
        // ProductStartOthers.
        Assert.Equal(new[] { "RegistrationNumber", "OrganizationNumber", "OrganizationType", "LookupFunction", "ProductStartCheckBox", "LookupValues",
                             "ProductStartBoolean", "ProductStartCharacter", "ProductStartInteger", "ProductStartDate", "ProductStartOthers" },
            cut.FindComponents<HandleInput>().Select(h => h.FindComponents<ProductStartComponentBase>().Single().Instance.GetType().Name));
        // The same two-value field renders as a radio group for another process name, so the
        // process name decides the control.
        Assert.Single(Start("Båtförsäkring", null, Field("two", 1, lookups: 2)).FindComponents<ProductStartRadioGroup>());
    }

    [Fact]
    public void Two_value_checkbox_shows_the_preselected_first_value_as_checked()
    {
        var cut = Start("Bilförsäkring", null, Field("two", 1, lookups: 2));
        // The first lookup value starts selected.
        Assert.Contains("selected", cut.Find(".selectable").ClassName);
        cut.Find("input[type=checkbox]").Click();
        // Clicking the checkbox switches the value to the second lookup value, "2".
        Assert.Equal("2", cut.Instance.Inputs.Single().value);
    }

    [Fact]
    public void Custom_sort_order_picks_and_orders_the_fields_and_an_empty_one_shows_them_all()
    {
        var inputs = new[] { Field("a", 1), Field("b", 2), Field("c", 3) };
        // The order lists sortorder numbers, so [3, 1] shows c then a and leaves out b.
        Assert.Equal(new[] { "c", "a" }, Start("Hem", new[] { 3, 1 }, inputs).FindComponents<HandleInput>().Select(h => h.Instance.Input.InputField.fieldname));
        // An empty array filters nothing and keeps all three fields.
        Assert.Equal(3, Start("Hem", Array.Empty<int>(), inputs).FindComponents<HandleInput>().Count);
    }

    [Fact]
    public void Mandatory_text_stays_on_the_missing_fields_only_and_leaves_a_field_once_filled()
    {
        var cut = Start("Hem", null, Field("a", 1), Field("b", 2), Field("c", 3));
        var start = cut.Instance;
        // Returns true because at least one mandatory field is empty, and marks all three.
        cut.InvokeAsync(() => Assert.True(start.CheckForMandatoryErrors()));
        var (a, b, c) = (start.Inputs[0], start.Inputs[1], start.Inputs[2]);
        Assert.All(start.Inputs, i => Assert.Equal(Mandatory, i.InputField.errordescription));

        a.value = "x";
        cut.InvokeAsync(() => start.CheckForMandatoryError(a));
        b.value = "y";
        cut.InvokeAsync(() => start.CheckForMandatoryError(b));
        // Checking a again after b is filled must not bring its message back.
        cut.InvokeAsync(() => start.CheckForMandatoryError(a));
        cut.InvokeAsync(() => start.CheckForMandatoryError(c));
        // Filled fields end with an empty string, not null, while c keeps the message.
        Assert.Equal(new[] { "", "", Mandatory }, start.Inputs.Select(i => i.InputField.errordescription));
    }

    [Theory]
    [InlineData("850709-9805", null)]
    [InlineData("8507099806", "Ogiltig personnummer (ÅÅMMDDNNNN)")]
    [InlineData("", "Person eller organisationnummer behöver anges.")]
    public void Person_and_organisation_numbers_must_be_given_and_pass_the_number_check(string number, string message)
    {
        // The hyphenated form is accepted; 8507099806 differs from the accepted 8507099805 only in
        // its last digit and is refused.
        var result = new OrganizationNumber.PersonnummerValidator().Validate(number);
        Assert.Equal(message, result.Errors.Select(e => e.ErrorMessage).FirstOrDefault());
    }

    [Theory]
    [InlineData("abc12d", null)]
    [InlineData("", "Registreringsnummer behöver anges.")]
    [InlineData("AB123", "Ogiltigt registreringsnummer (ABC123)")]
    [InlineData("ABI123", "Kontrollera att registreringsnumret är rätt.")]
    public void Registration_numbers_follow_the_Swedish_pattern(string number, string message)
    {
        var result = new RegistrationNumber.RegistrationNumberValidator().Validate(number);
        Assert.Equal(message, result.Errors.Select(e => e.ErrorMessage).FirstOrDefault());
    }
}
