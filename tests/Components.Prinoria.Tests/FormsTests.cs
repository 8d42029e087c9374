/*
 * Tests the CMS-driven Form component and its form model against the stub server that
 * StubServerFixture starts. The rendered tests load definitions over HTTP from the fixture's
 * BaseUrl and fill fields through the markup. They then post entries, which the stub checks
 * against the definition and keeps, and read them back from the stub's entries endpoint. The model
 * tests load the same JSON files from the test output folder with FieldConverter and call
 * InitializeForm. They then drive UpdateFormData, ConditionallyVisible and FormValidates directly.
 * The upload tests render FileUploadDragAndDrop alone with small limits and collect every
 * UploadFiles it hands to UpdateFormPost.
 */
using System.Text.Json;
using Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Components.Prinoria.Tests;

/// <summary>The CMS forms, against the forms in stubs/Servers/data/forms.</summary>
public class FormsTests : BunitContext, IClassFixture<StubServerFixture>
{
    /// <summary>
    /// Through IClassFixture every test in the class shares one fixture, so entries that one test
    /// posts stay on the stub for the others; the entry test tells its own apart by a fresh API
    /// key.
    /// </summary>
    private readonly StubServerFixture _stub;
    /// <summary>
    /// Ids of definition files under data/forms; both the stub and Definition below read {id}.json,
    /// so these ids must match the file names.
    /// </summary>
    private const string ContactForm = "34ef4a19-efa7-40c1-b8b6-2fd7257f2ed3";
    private const string MoveForm = "8a1e6c2d-3f4b-4c5d-9e6f-7a8b9c0d1e2f";

    public FormsTests(StubServerFixture stub)
    {
        _stub = stub;
        // In loose mode, script calls that are not set up return default results instead of
        // failing the render, so the components can call their scripts freely.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // A plain HttpClient per scope; the valid-entry test resolves this same instance
        // afterwards to check that no Api-Key default header was added to it.
        Services.AddScoped(_ => new HttpClient());
    }

    /// <summary>The Form a CMS page renders, as the demo's /forms/{id} does (the size limits left at their defaults).</summary>
    private IRenderedComponent<Form> RenderForm(string id, string apiKey = "test-key")
    {
        var cut = Render<Form>(p => p
            .Add(c => c.FormId, Guid.Parse(id))
            .Add(c => c.HostString, _stub.BaseUrl)
            .Add(c => c.APIKey, apiKey));
        // The definition arrives over HTTP after the first render, so this waits up to five
        // seconds for either the submit area or the error text; an id with no file ends in the
        // error text rather than a timeout.
        cut.WaitForAssertion(() => Assert.True(cut.Markup.Contains("umbraco-form-bottom") || cut.Markup.Contains("Något blev fel")), TimeSpan.FromSeconds(5));
        return cut;
    }

    /// <summary>
    /// Single throws when no .text-field label, or more than one, starts with the given text, so
    /// callers must pass a prefix that picks out one field; Input raises the input event on that
    /// field's input or textarea.
    /// </summary>
    private static void Type(IRenderedComponent<Form> cut, string label, string value) =>
        cut.FindAll(".text-field").Single(f => f.QuerySelector("label").TextContent.StartsWith(label)).QuerySelector("input, textarea").Input(value);

    private static void Choose(IRenderedComponent<Form> cut, string subject)
    {
        cut.Find(".dropdown-answer button").Click();
        // The list renders again a moment after it opens, so the click is retried on the fresh markup.
        cut.WaitForAssertion(() => cut.Find($".dropdown-answer li button:contains('{subject}')").Click());
        // The chosen text is checked before returning, so callers go on only once the selection
        // shows in the markup.
        cut.WaitForAssertion(() => Assert.Contains(subject, cut.Find(".dropdown-answer .chosen").TextContent));
    }

    private static void Submit(IRenderedComponent<Form> cut) => cut.Find(".umbraco-form-bottom button").Click();

    [Fact]
    public void Form_loads_its_definition_from_the_cms_and_draws_each_field_type()
    {
        var cut = RenderForm(ContactForm);

        // Each CSS class stands for one field type of the contact form; the class name is passed
        // as the assertion message, so a failure names the missing type.
        foreach (var type in new[] { "title-and-description-answer", "short-answer", "single-choice-answer", "checkbox-answer", "dropdown-answer",
                     "multiple-choice-answer", "long-answer", "file-upload-answer", "rich-text-answer", "data-consent-answer" })
            Assert.True(cut.FindAll("." + type).Any(), type);
        Assert.DoesNotContain("not implemented", cut.Markup);
        // The size text of the upload field when the size limits are left at their defaults.
        Assert.Contains("Max filstorlek: 12.00MB", cut.Markup);
        Assert.Empty(cut.FindAll(".date-answer")); // shown only for the subject "Skada"

        // Picking "Skada" meets the date field's condition, so the field must now be drawn.
        Choose(cut, "Skada");
        Assert.NotEmpty(cut.FindAll(".date-answer"));

        // For Guid.Empty the stub has no file and answers 404, which the Form must show as its
        // error text.
        Assert.Contains("Något blev fel", RenderForm(Guid.Empty.ToString()).Markup);
    }

    [Fact]
    public async Task The_cms_api_reads_one_field_of_a_form()
    {
        // The phone field's id comes from the local definition; the stub's customformsdata
        // endpoint then looks that id up across every page, fieldset and column of the form.
        var phone = FieldOf(Definition(ContactForm), "phone");
        var field = await new Components.Prinoria.Services.UmbracoAPI(_stub.BaseUrl).GetCustomUmbracoFormsData(_stub.BaseUrl, Guid.Parse(ContactForm), phone.Id);
        // Alias, type name and the first condition rule's value are compared as one tuple; "on" is
        // also the answer the condition test gives callMe to show phone.
        Assert.Equal(("phone", "Short answer", "on"), (field.Alias, field.Type.Name, field.Condition.Rules[0].Value));
    }

    [Fact]
    public void Submit_shows_the_required_and_pattern_messages_and_posts_nothing()
    {
        var cut = RenderForm(ContactForm);
        // Only the e-mail is typed, and with a value its pattern rejects, so the submit must list
        // every other empty required field that is shown, plus the e-mail's pattern message.
        Type(cut, "E-post", "inte-en-adress");
        Submit(cut);

        // Waiting for the first message lets the submit handler finish before the remaining
        // messages are checked in one pass.
        cut.WaitForAssertion(() => Assert.Contains("Ange ditt namn", cut.Markup));
        foreach (var message in new[] { "Ange en giltig e-postadress", "Välj ett ärende", "Skriv ditt meddelande", "Du behöver godkänna behandlingen" })
            Assert.Contains(message, cut.Markup);
        // callMe is left unset, so phone stays hidden and its required message must not appear.
        Assert.DoesNotContain("Ange ditt telefonnummer", cut.Markup);
    }

    [Fact]
    public async Task A_valid_entry_is_stored_by_the_cms_with_the_api_key_after_a_rejected_one()
    {
        // A fresh key per run lets this entry be found among any others the shared stub holds for
        // the same form.
        var cut = RenderForm(ContactForm, "key-" + Guid.NewGuid());
        Type(cut, "Namn", "Anna Andersson");
        Type(cut, "E-post", "anna@example.se");
        Type(cut, "Meddelande", "Hej!");
        Type(cut, "Försäkringsnummer", "12"); // checked only by the CMS
        // The consent box must be ticked, or the required consent blocks the submit.
        cut.Find(".data-consent-answer .SelectableBox").Click();
        Choose(cut, "Faktura");

        // The stub's pattern check rejects "12", so the form must stay open with its submit button
        // and without the thanks text.
        Submit(cut);
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".umbraco-form-bottom button")));
        Assert.DoesNotContain("Tack!", cut.Markup);

        Type(cut, "Försäkringsnummer", "123456");
        // Opening a second form before the retry checks that the first Form keeps posting to its
        // own id.
        RenderForm(MoveForm); // a form opened meanwhile has an id of its own
        Submit(cut);
        cut.WaitForAssertion(() => Assert.Contains("Tack! Vi har tagit emot ditt meddelande", cut.Markup));
        Assert.False(Services.GetRequiredService<HttpClient>().DefaultRequestHeaders.Contains("Api-Key")); // the key goes on the form's own requests only

        using var http = new HttpClient();
        // Reads back every entry stored for the contact form; other tests may have added entries
        // too, so the entry is picked out by this Form's APIKey, and Single fails if the key is
        // not unique.
        var entries = JsonDocument.Parse(await http.GetStringAsync($"{_stub.BaseUrl}/umbraco/forms/api/v1/entries/{ContactForm}")).RootElement;
        var entry = entries.EnumerateArray().Single(e => e.GetProperty("apiKey").GetString() == cut.Instance.APIKey);
        Assert.Equal("Anna Andersson", entry.GetProperty("values").GetProperty("name").GetString());
        // The dropdown posts the option's value "faktura", not its label "Faktura".
        Assert.Equal("faktura", entry.GetProperty("values").GetProperty("subject").GetString());
    }

    /// <summary>A definition read the way Form reads it, then initialised.</summary>
    private static FormDefinition Definition(string id)
    {
        // Reads from AppContext.BaseDirectory, so the data/forms files must be copied next to the
        // test assembly.
        var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "forms", id + ".json"));
        var form = JsonSerializer.Deserialize<FormDefinition>(json, new JsonSerializerOptions { Converters = { new FieldConverter() } });
        // InitializeForm runs before any test uses the conditions, and company, for one, is
        // expected to start out hidden by its default answer.
        form.InitializeForm();
        return form;
    }

    /// <summary>
    /// Single throws when no field, or more than one, has the alias, so a duplicate alias in a
    /// definition fails the test here.
    /// </summary>
    private static Field FieldOf(FormDefinition form, string alias) => form.GetAllFields().Single(f => f.Alias == alias);

    [Fact]
    public void Show_and_hide_conditions_follow_the_answers()
    {
        var form = Definition(ContactForm);
        // phone is hidden while callMe has no answer.
        Assert.False(FieldOf(form, "phone").ConditionallyVisible);
        Assert.False(FieldOf(form, "company").ConditionallyVisible); // "Hide" while the default answer is "privat"

        // callMe "on" shows phone, and customerType "foretag" no longer meets company's Hide rule,
        // so company is shown.
        form.UpdateFormData(FieldOf(form, "callMe"), "on");
        form.UpdateFormData(FieldOf(form, "customerType"), "foretag");
        Assert.True(FieldOf(form, "phone").ConditionallyVisible);
        Assert.True(FieldOf(form, "company").ConditionallyVisible);

        // Turning callMe back to "off" hides phone again, so visibility is computed again on every
        // update.
        form.UpdateFormData(FieldOf(form, "callMe"), "off");
        Assert.False(FieldOf(form, "phone").ConditionallyVisible);

        // "Is" on a multiple choice answer matches any one of the chosen options.
        FieldOf(form, "policyNumber").Condition = new Condition { ActionType = "Show", LogicType = "All",
            Rules = new() { new Rule { Field = FieldOf(form, "insurances").Id.ToString(), Operator = "Is", Value = "bil" } } };
        // A list answer; the replaced condition asks for "bil", which is the second of the two
        // options chosen.
        form.UpdateFormData(FieldOf(form, "insurances"), new List<string> { "hem", "bil" });
        Assert.True(FieldOf(form, "policyNumber").ConditionallyVisible);
    }

    [Fact]
    public void GreaterThen_rules_show_fields_and_fieldsets()
    {
        var form = Definition(MoveForm);
        // The second fieldset of the first page is expected to carry a condition on persons, so a
        // whole fieldset is shown as well as single fields.
        var contract = form.Pages[0].Fieldsets[1];
        Assert.False(contract.ConditionallyVisible);

        // An answer of 5 shows both the field and the fieldset, and 4 hides the field again, so
        // the rule's boundary must lie between these two answers.
        form.UpdateFormData(FieldOf(form, "persons"), "5");
        Assert.True(FieldOf(form, "bigHousehold").ConditionallyVisible);
        Assert.True(contract.ConditionallyVisible);

        form.UpdateFormData(FieldOf(form, "persons"), "4");
        Assert.False(FieldOf(form, "bigHousehold").ConditionallyVisible);
    }

    [Fact]
    public void Validation_lists_empty_required_fields_that_are_shown_and_wrong_patterns()
    {
        var form = Definition(ContactForm);
        form.UpdateFormData(FieldOf(form, "email"), "not-an-address");

        Assert.False(form.FormValidates());
        // Empty required fields are listed by alias in form order; email is missing here because
        // it has a value and fails only its pattern, and phone is missing because it is hidden.
        Assert.Equal(new[] { "name", "subject", "message", "consent" }, form.RequiredFieldNames);
        Assert.Equal(new[] { "email" }, form.InvalidFields);

        // A bad value left in a field that a condition then hides no longer blocks the form.
        form.UpdateFormData(FieldOf(form, "callMe"), "on");
        // phone is shown at this point, so its bad value counts.
        form.UpdateFormData(FieldOf(form, "phone"), "abc");
        // FormValidates is called again only to refresh InvalidFields; its result is not needed.
        form.FormValidates();
        Assert.Contains("phone", form.InvalidFields);
        form.UpdateFormData(FieldOf(form, "callMe"), "off");
        form.FormValidates();
        Assert.DoesNotContain("phone", form.InvalidFields);
    }

    /// <summary>
    /// Only pdf and txt are allowed, and the defaults are ten files, 100 per file and 1000 in
    /// total, counted in the same units as TextFile's sizes. Each UpdateFormPost is added to
    /// posted, so posted.Last() holds the file set the component handed on most recently.
    /// </summary>
    private IRenderedComponent<FileUploadDragAndDrop> Upload(List<UploadFiles> posted, int totalFiles = 10, long maxFileSize = 100, long maxData = 1000) =>
        Render<FileUploadDragAndDrop>(p => p
            .Add(c => c.AllowAllFileTypes, false)
            .Add(c => c.AllowedFileTypes, new List<string> { "pdf", "txt" })
            .Add(c => c.TotalUploadFiles, totalFiles)
            .Add(c => c.MaxAllowedFileSize, maxFileSize)
            .Add(c => c.MaxAllowedData, maxData)
            .Add(c => c.RequiredFieldNames, new List<string>())
            .Add(c => c.UpdateFormPost, (UploadFiles files) => posted.Add(files)));

    /// <summary>
    /// Each 'x' is one byte in UTF-8, so size is the file's length in bytes.
    /// </summary>
    private static InputFileContent TextFile(string name, int size) =>
        InputFileContent.CreateFromText(new string('x', size), name, contentType: "text/plain");

    [Fact]
    public void Upload_rejects_wrong_type_too_large_and_too_many_files_and_posts_the_rest()
    {
        var posted = new List<UploadFiles>();
        var cut = Upload(posted, totalFiles: 2);

        // One drop of five files: a.exe fails the type list, and big.pdf has an allowed type but
        // is over 100. b.txt and c.txt fit, and d.txt would be a third accepted file when only two
        // are allowed.
        cut.FindComponent<InputFile>().UploadFiles(TextFile("a.exe", 10), TextFile("big.pdf", 500), TextFile("b.txt", 10), TextFile("c.txt", 10), TextFile("d.txt", 10));

        Assert.Contains("Använd ett godkänt filformat", cut.Markup);
        Assert.Contains("Filen är för stor", cut.Markup);
        Assert.Contains("Endast 2 tillåtna", cut.Markup);
        var files = posted.Last();
        Assert.Equal(new[] { "b.txt", "c.txt" }, files.Files.Select(f => f.Name));
        // The content is a data URL: the file's content type, then the ten 'x' bytes in base64.
        Assert.Equal("data:text/plain;base64," + Convert.ToBase64String(new byte[10].Select(_ => (byte)'x').ToArray()), files.FileContent[0].Content);

        // Removing the first preview hands on a new file set without b.txt.
        cut.FindAll(".preview-images-container .remove-uploaded")[0].Click();
        Assert.Equal(new[] { "c.txt" }, posted.Last().Files.Select(f => f.Name));
    }

    [Fact]
    public void Upload_rejects_a_file_that_would_pass_the_total_and_an_empty_file()
    {
        var posted = new List<UploadFiles>();
        // With a total of 15, a.txt (10) fits; b.txt would raise the total to 20, and empty.txt is
        // rejected for having no content.
        var cut = Upload(posted, maxData: 15);

        cut.FindComponent<InputFile>().UploadFiles(TextFile("a.txt", 10), TextFile("b.txt", 10), TextFile("empty.txt", 0));

        Assert.Contains("den totala tillåtna datamängden", cut.Markup);
        Assert.Contains("Filen är tom", cut.Markup);
        Assert.Equal(new[] { "a.txt" }, posted.Last().Files.Select(f => f.Name));
    }

    [Fact]
    public void A_forms_single_file_field_takes_one_file()
    {
        var cut = RenderForm(MoveForm);
        cut.FindAll(".short-answer").Single(f => f.TextContent.Contains("Antal personer")).QuerySelector("input").Input("2");
        // A single-file field renders its input without the multiple attribute.
        Assert.False(cut.Find("input[type=file]").HasAttribute("multiple"));

        // A second upload replaces the first, so only b.txt is left in the preview.
        cut.FindComponent<InputFile>().UploadFiles(TextFile("a.txt", 10));
        cut.FindComponent<InputFile>().UploadFiles(TextFile("b.txt", 10));
        Assert.Equal("b.txt", cut.Find(".preview-images-container .img-container").TextContent.Trim());
    }

    [Fact]
    public async Task An_upload_disposed_after_the_browser_is_gone_ends_quietly()
    {
        // The dispose call throws JSDisconnectedException, as it does once the browser has gone,
        // and the test passes only if DisposeAsync does not let that exception escape.
        JSInterop.SetupVoid("dispose").SetException(new Microsoft.JSInterop.JSDisconnectedException("gone"));
        var cut = Upload(new List<UploadFiles>());
        // Rendering alone must have set up the paste script, so a dispose call has something to
        // release.
        Assert.Contains(JSInterop.Invocations, i => i.Identifier == "initializeFilePaste");
        await cut.Instance.DisposeAsync();
    }

    [Fact]
    public void A_single_file_upload_posts_its_file_and_warns_when_it_passes_the_total()
    {
        var posted = new List<UploadFiles>();
        // A limit of one file takes the single-file path, where a 10-byte file over the total of 5
        // is still posted and only a warning is shown.
        var cut = Upload(posted, totalFiles: 1, maxData: 5);

        cut.FindComponent<InputFile>().UploadFiles(TextFile("a.txt", 10));

        Assert.Equal("a.txt", posted.Last().Files.Single().Name);
        Assert.NotNull(posted.Last().FileContent.Single().Content);
        Assert.Contains("För många eller stora filer", cut.Markup);
    }
}
