/*
 * Renders an Umbraco Forms definition as a Blazor form, gathers the entered values into the
 * definition's post data and posts them as an entry to the Forms API on the configured host.
 * BuildRenderTree picks one of three views: nothing until the first render has finished, the form
 * itself, or a panel shown while the entry is being sent and after it has been accepted. Field
 * components report each change through an EventCallback that writes into FormDefinition via
 * UpdateFormData. Submit validates the definition and then either posts through SubmitFormAsync or
 * sets a flag that OnAfterRenderAsync uses to scroll to the invalid fields after the next render.
 * A showinlinestats=true query parameter appends debug panels listing required fields, current
 * values and the last response.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen.Blazor;
using System.Net.Http;
using System.Web;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    /// <summary>
    /// The render tree is built by hand instead of from Razor markup. Every sequence number passed
    /// to the builders is a fixed literal used once. Blazor diffs renders by these numbers, so they
    /// must stay constant and must not be computed inside loops.
    /// </summary>
    public class FormBuilder : ComponentBase
    {
        /// <summary>
        /// Holds the pages, fields, required and invalid field lists and the post data. Every
        /// render and every update reads and writes this object in place.
        /// </summary>
        [Parameter]
        public FormDefinition FormDefinition { get; set; }

        /// <summary>
        /// Not invoked by any of the code below. The post is made by SubmitFormAsync itself.
        /// </summary>
        [Parameter]
        public EventCallback SubmitForm { get; set; }

        [Inject] IJSRuntime jsRuntime { get; set; }

        [Parameter]
        public string HostString { get; set; }

        /// <summary>
        /// The Forms API key, sent as the Api-Key header with a posted entry.
        /// </summary>
        [Parameter]
        public string APIKey { get; set; }

        /// <summary>
        /// Starts true so that the first render outputs no form. OnAfterRenderAsync clears it once
        /// the component has rendered, and the form appears on the second render.
        /// </summary>
        private bool isPreRendering { get; set; } = true;

        [Inject]
        NavigationManager navigationManager { get; set; }

        /// <summary>
        /// Passed to each file upload field as MaxAllowedData, the limit on all files together.
        /// </summary>
        [Parameter]
        public long FileUploadMaxTotalData { get; set; } = 12582912; // 12MB

        /// <summary>
        /// Passed to each file upload field as MaxAllowedFileSize, the limit on any single file.
        /// </summary>
        [Parameter]
        public long FileUploadMaxFileSize { get; set; } = 12582912; // 12MB

        /// <summary>
        /// Target of the consent link under the submit button. RenderFormContent opens it in a new
        /// tab.
        /// </summary>
        private string linkToGdpr = "https://company.example/om-oss/hantering-av-personuppgifter-gdpr";

        private string linkToGdprText = "Så behandlar vi dina personuppgifter";


        /// <summary>
        /// Reads one parameter from the current browser address. A missing parameter returns an
        /// empty string rather than null, so callers can compare the result directly. For example,
        /// "?showinlinestats=true" gives "true" for "showinlinestats".
        /// </summary>
        private string GetQueryParm(string parmName)
        {
            var uri = new UriBuilder(navigationManager.Uri);
            var query = HttpUtility.ParseQueryString(uri.Query);

            return query[parmName] ?? "";
        }

        protected override void OnInitialized()
        { 
            base.OnInitialized();
        }

        /// <summary>
        /// Runs after each render. The first render only clears isPreRendering and asks for another
        /// render. Later renders carry out a scroll that Submit requested.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                isPreRendering = false;

                // Needed because changing a field inside OnAfterRenderAsync does not by itself
                // cause a new render. Without this call the form would stay hidden until some
                // other event happened.
                StateHasChanged();
            }
            else if (scrollToInvalid)
            {
                // Cleared before scrolling so that later renders, such as those from typing, do
                // not scroll again. Only the render right after a failed submit scrolls.
                scrollToInvalid = false;
                Util.ScrollInvalidIntoView(jsRuntime, "center", "center");
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Set by Submit when validation fails. It is read and cleared in OnAfterRenderAsync
        /// because the invalid markers only exist in the DOM once that render has finished.
        /// </summary>
        private bool scrollToInvalid;
        /// <summary>
        /// Starts true and becomes false at the first press of submit, whatever the result.
        /// </summary>
        private bool InitialFormValidationState { get; set; } = true;
        /// <summary>
        /// Becomes true only when the API accepts the entry. From then on BuildRenderTree shows the
        /// submit message instead of the form.
        /// </summary>
        private bool FormPosted { get; set; } =  false;
        private bool FormIsValid { get; set; } = false;
        /// <summary>
        /// Status code and raw body of the last API response. It is shown only in the inline stats
        /// panel.
        /// </summary>
        string ResponseText { get; set; }
        /// <summary>
        /// Passed to the field components as IsValid. It is true only when the definition and its
        /// required list exist and the field's alias is in neither RequiredFieldNames nor
        /// InvalidFields.
        /// </summary>
        private bool CheckValid(Field field) => FormDefinition != null && FormDefinition.RequiredFieldNames != null
            && !FormDefinition.RequiredFieldNames.Contains(field.Alias) && !FormDefinition.InvalidFields.Contains(field.Alias);

        /// <summary>
        /// True from the moment a valid submit starts until SubmitFormAsync finishes, whether it
        /// succeeded or failed. While it is true, BuildRenderTree shows the spinner panel.
        /// </summary>
        private bool FormIsSubmitting { get; set; } = false;

        private string FormId { get; set; }
        private FormPost FormPost { get; set; }

        private FormResponse FormResponse { get; set; }
        /// <summary>
        /// Handler for the submit button. FormDefinition.FormValidates decides the outcome, and
        /// either branch ends in a re-render because the callback targets this component.
        /// </summary>
        private async Task Submit()
        {
            var isValid = FormDefinition.FormValidates();

            // Records that at least one submit has been attempted.
            if (InitialFormValidationState) InitialFormValidationState= false;

            if (isValid)
            {
                // Set before awaiting the post. Blazor renders when an async handler first yields,
                // so the spinner panel is on screen while the request is in flight.
                FormIsSubmitting = true;
                await SubmitFormAsync();
            }
            else
            {
                // Scrolled after the render that marks the invalid fields (OnAfterRenderAsync).
                scrollToInvalid = true;

                FormIsValid = isValid;
            }
        }

        /// <summary>
        /// Stores a text value for a field. A null value is ignored, so the field keeps whatever
        /// was stored before.
        /// </summary>
        private void UpdateFormPost(Field field ,string value)
        {
            if (value != null) FormDefinition.UpdateFormData(field ,value);
        }

        /// <summary>
        /// Stores the selected options of a multiple choice field. An empty selection stores null.
        /// Otherwise it stores a list of the inner option values; for example, two ticked options
        /// give a list of two values.
        /// </summary>
        private void UpdateFormPost(Field field, List<Option<UmbracoFormsOption>> values)
        {
            if (values?.Count() == 0)
                FormDefinition.UpdateFormData(field, null);
            else
            {
                var vals = values.Select(vs => vs.Value.Value).ToList();

                FormDefinition.UpdateFormData(field, vals);
            }
        }

        /// <summary>
        /// Pairs each uploaded file with its content by position, so Files[0] goes with
        /// FileContent[0]. If the two lists differ in length, the extra items of the longer one are
        /// dropped. The field then stores a list of objects with Name and Content.
        /// </summary>
        private void UpdateFormPost(Field field, UploadFiles uploadFiles)
        {
            var zipped = uploadFiles.Files.Zip(uploadFiles.FileContent,
                (file, content) => new { file.Name, content.Content }).ToList();

            FormDefinition.UpdateFormData(field, zipped);
        }
        /// <summary>
        /// Posts FormDefinition.PostData as JSON to the entries endpoint for FormId. Afterwards it
        /// sets FormPosted and FormIsValid from the status code and finally clears
        /// FormIsSubmitting.
        /// </summary>
        private async Task SubmitFormAsync()
        {
            try
            {
                // The entry goes to the CMS the definition came from.
                var url = $"{HostString?.TrimEnd('/')}/umbraco/forms/api/v1/entries/{FormId}";

                // Uses the default serializer settings, so property names keep their C# casing.
                // The inline stats panel serializes the same data in camel case, so the two texts
                // can differ in their property names.
                var jsonContent = System.Text.Json.JsonSerializer.Serialize(FormDefinition.PostData, new System.Text.Json.JsonSerializerOptions
                {
                });

                var content = new StringContent(jsonContent, System.Text.Encoding.UTF8, "application/json");

                // The Api Key Header is set on this request only, so the shared client's default
                // headers are left untouched.
                using var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
                request.Headers.Add("Api-Key", APIKey);

                // Sent through the injected HttpClient. A network failure throws and is handled in
                // the catch block like a bad response body.
                var response = await Http.SendAsync(request);

                // The body is read and deserialized whatever the status code, so a rejected post
                // still fills FormResponse with its Errors. An empty body, as an accepted entry
                // may have, leaves no FormResponse. Any other body that is not JSON makes
                // Deserialize throw. Control then goes to the catch block and FormResponse keeps
                // its earlier value.
                var json = await response.Content.ReadAsStringAsync();
                // For example, an accepted entry with an empty body gives "201 " here, and a
                // rejected one gives its status followed by the JSON error text.
                ResponseText = $"{(int)response.StatusCode} {json}";

                FormResponse = string.IsNullOrWhiteSpace(json) ? null : System.Text.Json.JsonSerializer.Deserialize<FormResponse>(json);

                if (response.IsSuccessStatusCode)
                {
                    // Setting both flags switches BuildRenderTree to the panel that shows the
                    // definition's MessageOnSubmit.
                    FormPosted = FormIsValid = true;
                }
                else
                {
                    // FormPosted stays false, so the form is rendered again with the values still
                    // in FormDefinition, and the user can correct them and resubmit.
                    FormIsValid = false;
                }
            }
            catch(Exception ex)
            {
                // Only the message is written to the console. FormPosted keeps its value, so after
                // a failure the form comes back once FormIsSubmitting is cleared below.
                Console.WriteLine(ex.Message);
            }

            // Placed after the try/catch so it runs on success, on a rejected post and on an
            // exception alike. Without it the spinner would stay on screen after any failure.
            FormIsSubmitting = false;
        }

        protected override Task OnParametersSetAsync()
        {
            // FormId is taken from the current definition each time parameters arrive. When the
            // definition is null, FormId keeps its previous value.
            if (FormDefinition != null) FormId = FormDefinition.Id.ToString();

            return base.OnParametersSetAsync();
        }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Shows nothing while pre-rendering or when there is no definition. Otherwise it shows the
        /// submit panel once the entry has been posted or while it is being sent, and the form in
        /// every other case. The debug panels are added after either view when the query asks for
        /// them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!isPreRendering && FormDefinition != null)
            {
                if (FormPosted || FormIsSubmitting)
                    RenderSubmitState(builder);
                else
                    RenderForm(builder);
            }

            if (GetQueryParm("showinlinestats") == "true") RenderInlineStats(builder);
        }

        /// <summary>
        /// Shows a transparent panel whose heading holds the success message after a post, or the
        /// sending text and an animated spinner while the post is still running.
        /// </summary>
        private void RenderSubmitState(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelBackgroundColor", BackgroundColor.transparent);
            builder.AddAttribute(2, "PanelHeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<FontType>(3);
                header.AddAttribute(4, "Style", FontStyle.h2s);
                header.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                {
                    if (FormPosted)
                    {
                        text.AddContent(6, FormDefinition.MessageOnSubmit);
                    }
                    else
                    {
                        text.AddMarkupContent(7, "Skickar svar\r\n");
                        text.AddMarkupContent(8, "<svg class=\"spinner\"><circle cx=\"10\" cy=\"10\" r=\"8\"></circle></svg>");
                    }
                }));
                header.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the form in a block-margin container and passes FormPost down as a cascading value
        /// named "FormPost" to the field components rendered by RenderFormContent.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(9);
            builder.AddAttribute(10, "UserClasses", "block-margin");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(container =>
            {
                if (!FormIsSubmitting)
                {
                    container.OpenComponent<CascadingValue<FormPost>>(12);
                    container.AddAttribute(13, "Name", "FormPost");
                    container.AddAttribute(14, "Value", FormPost);
                    container.AddAttribute(15, "ChildContent", (RenderFragment)RenderFormContent);
                    container.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Walks pages, then fieldsets, then columns, then fields. Pages, fieldsets and fields that
        /// are not ConditionallyVisible are skipped; columns are not filtered themselves. Each page
        /// becomes a section and each fieldset a fieldset element. The submit button and consent
        /// link are added once after all pages.
        /// </summary>
        private void RenderFormContent(RenderTreeBuilder builder)
        {
            foreach (var page in FormDefinition.Pages.Where(p => p.ConditionallyVisible))
            {
                builder.OpenElement(16, "section");
                builder.AddAttribute(17, "class", "umbraco-form-section");

                foreach (var fieldset in page.Fieldsets.Where(flds => flds.ConditionallyVisible))
                {
                    builder.OpenElement(18, "fieldset");

                    // The caption is shown only if it is non-empty and at least one column in the
                    // fieldset has a visible field. This keeps headings of fully hidden groups off
                    // the page.
                    if (!string.IsNullOrEmpty(fieldset.Caption)
                        && fieldset.Columns.Where(column => column.Fields.Any(fld => fld.ConditionallyVisible)).Count() > 0)
                    {
                        builder.OpenComponent<FontType>(19);
                        builder.AddAttribute(20, "FontTypeText", fieldset.Caption);
                        builder.AddAttribute(21, "Style", FontStyle.h2s);
                        builder.AddAttribute(22, "UserClasses", "group-caption");
                        builder.CloseComponent();
                    }

                    foreach (var column in fieldset.Columns)
                    {
                        foreach (var field in column.Fields.Where(fld => fld.ConditionallyVisible))
                        {
                            // Builds a CSS class from the field type. "Short answer" becomes
                            // "short-answer" and keeps that name, while "Dropdown" becomes
                            // "dropdown-answer" and "File upload" becomes "file-upload-answer".
                            var fieldClass = field.Type.Name.ToLower().Replace(" ", "-");

                            if (!fieldClass.Contains("answer")) fieldClass += "-answer";

                            builder.OpenComponent<Container>(23);
                            builder.AddAttribute(24, "UserClasses", fieldClass);
                            // Each loop pass declares its own field variable, so every child
                            // fragment renders the field from its own pass and not the last field
                            // of the loop.
                            builder.AddAttribute(25, "ChildContent", (RenderFragment)(fieldBuilder => RenderField(fieldBuilder, field)));
                            builder.CloseComponent();
                        }
                    }

                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.OpenComponent<Container>(101);
            builder.AddAttribute(102, "UserClasses", "umbraco-form-bottom");
            builder.AddAttribute(103, "ChildContent", (RenderFragment)(bottom =>
            {
                bottom.OpenComponent<Button>(104);
                // The button calls Submit. It is disabled and gets the "processing" class while
                // FormIsSubmitting is true.
                bottom.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                bottom.AddAttribute(106, "ButtonText", FormDefinition.SubmitLabel);
                bottom.AddAttribute(107, "positionButton", Button.ButtonPosition.center);
                bottom.AddAttribute(108, "UserClasses", FormIsSubmitting ? "processing" : "");
                bottom.AddAttribute(109, "Disabled", FormIsSubmitting);
                bottom.CloseComponent();
                bottom.AddMarkupContent(110, "\r\n");
                bottom.OpenComponent<FontType>(111);
                bottom.AddAttribute(112, "UserClasses", "form-consent-link");
                bottom.AddAttribute(113, "Style", FontStyle.paragraphSmallLink);
                bottom.AddAttribute(114, "LinkHref", linkToGdpr);
                bottom.AddAttribute(115, "LinkTarget", LinkTargetType._blank);
                bottom.AddAttribute(116, "ChildContent", (RenderFragment)(link => link.AddContent(117, linkToGdprText)));
                bottom.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Chooses a field component by the lowercased type name, so "Short Answer" and "short
        /// answer" both match. Input fields get a callback that writes the new value into
        /// FormDefinition. Because each callback is created with this component as its receiver,
        /// this component re-renders after the value is stored. Rich text and title fields only
        /// display content, and unknown types render a paragraph naming the type.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, Field field)
        {
            switch (field.Type.Name.ToLower())
            {
                case "short answer":
                    builder.OpenComponent<FormFieldTextField>(26);
                    builder.AddAttribute(27, "field", field);
                    builder.AddAttribute(28, "IsValid", CheckValid(field));
                    builder.AddAttribute(29, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(30, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.AddAttribute(31, "UpdateFormPost", EventCallback.Factory.Create<string>(this,
                        (string value) => FormDefinition.UpdateFormData(field, value)));
                    builder.CloseComponent();

                    if (!string.IsNullOrEmpty(field.HelpText))
                    {
                        builder.OpenComponent<ToolTip>(32);
                        builder.AddAttribute(33, "FontTypeText", field.HelpText);
                        builder.CloseComponent();
                    }
                    break;

                case "long answer":
                    builder.OpenComponent<FormFieldTextField>(34);
                    builder.AddAttribute(35, "InputTypeClass", "text-area");
                    builder.AddAttribute(36, "field", field);
                    builder.AddAttribute(37, "IsValid", CheckValid(field));
                    builder.AddAttribute(38, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(39, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.AddAttribute(40, "UpdateFormPost", EventCallback.Factory.Create<string>(this, (string value) =>
                    {
                        FormDefinition.UpdateFormData(field, value);
                        StateHasChanged();
                    }));
                    builder.CloseComponent();

                    if (!string.IsNullOrEmpty(field.HelpText))
                    {
                        builder.OpenComponent<ToolTip>(41);
                        builder.AddAttribute(42, "FontTypeText", field.HelpText);
                        builder.CloseComponent();
                    }
                    break;

                case "checkbox":
                    builder.OpenComponent<FormFieldCheckbox>(43);
                    builder.AddAttribute(44, "field", field);
                    builder.AddAttribute(45, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(46, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.AddAttribute(47, "UpdateFormPost", EventCallback.Factory.Create<bool>(this,
                        (bool isChecked) => FormDefinition.UpdateFormData(field, isChecked ? "on" : "off")));
                    builder.CloseComponent();
                    break;

                case "dropdown":
                    builder.OpenComponent<FormFieldDropDown>(48);
                    builder.AddAttribute(49, "field", field);
                    builder.AddAttribute(50, "IsValid", CheckValid(field));
                    builder.AddAttribute(51, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(52, "UpdateFormPost", EventCallback.Factory.Create<PreValue>(this, (PreValue preValue) =>
                    {
                        FormDefinition.UpdateFormData(field, preValue.Value);
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case "date":
                    builder.OpenComponent<FormFieldDatePicker>(53);
                    builder.AddAttribute(54, "field", field);
                    builder.AddAttribute(55, "IsValid", CheckValid(field));
                    builder.AddAttribute(56, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(57, "UpdateFormPost", EventCallback.Factory.Create<DateTime?>(this, (DateTime? date) =>
                    {
                        // The date is stored as given, so clearing the picker stores null for the
                        // field.
                        FormDefinition.UpdateFormData(field, date);
                        StateHasChanged();
                    }));
                    builder.AddAttribute(58, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.CloseComponent();

                    if (!string.IsNullOrEmpty(field.HelpText))
                    {
                        builder.OpenComponent<ToolTip>(59);
                        builder.AddAttribute(60, "FontTypeText", field.HelpText);
                        builder.CloseComponent();
                    }
                    break;

                case "multiple choice":
                    builder.OpenComponent<FormFieldMultipleChoice>(61);
                    builder.AddAttribute(62, "field", field);
                    builder.AddAttribute(63, "IsValid", CheckValid(field));
                    builder.AddAttribute(64, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(65, "UpdateFormPost", EventCallback.Factory.Create<List<Option<UmbracoFormsOption>>>(this,
                        (List<Option<UmbracoFormsOption>> values) => UpdateFormPost(field, values)));
                    builder.AddAttribute(66, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.CloseComponent();
                    break;

                case "single choice":
                    builder.OpenComponent<FormFieldRadioGroup>(67);
                    builder.AddAttribute(68, "field", field);
                    builder.AddAttribute(69, "IsValid", CheckValid(field));
                    builder.AddAttribute(70, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(71, "UpdateFormPost", EventCallback.Factory.Create<UmbracoFormsOption>(this, (UmbracoFormsOption option) =>
                    {
                        FormDefinition.UpdateFormData(field, option.Value);
                        StateHasChanged();
                    }));

                    // Looks up the stored value for this field. If no post data entry has the
                    // field's alias, the field's DefaultValue is paired with the alias, so the
                    // radio group opens on the default. Otherwise the first stored pair for the
                    // alias is passed.
                    var selectedValue = FormDefinition.PostData?.Values?.Where(v => v.Key == field.Alias).Count() == 0
                        ? new KeyValuePair<string, object>(field.Alias, field.Settings.DefaultValue)
                        : FormDefinition.PostData.Values.Where(v => v.Key == field.Alias).FirstOrDefault();

                    builder.AddAttribute(72, "SelectedValue", selectedValue);
                    builder.CloseComponent();
                    break;

                case "file upload":
                    builder.OpenComponent<FileUploadDragAndDrop>(73);
                    builder.AddAttribute(74, "IsValid", CheckValid(field));
                    builder.AddAttribute(75, "AllowAllFileTypes", field.FileUploadOptions.AllowAllUploadExtensions);
                    builder.AddAttribute(76, "MultipleFileUploads", field.FileUploadOptions.AllowMultipleFileUploads);
                    builder.AddAttribute(77, "AllowedFileTypes", field.FileUploadOptions.AllowedUploadExtensions);
                    builder.AddAttribute(78, "RequiredErrorMessage", field.RequiredErrorMessage);
                    builder.AddAttribute(79, "InvalidErrorMessage", field.PatternInvalidErrorMessage);
                    builder.AddAttribute(80, "HelpTip", field.HelpText);
                    // The required flag for the upload control comes straight from the required
                    // list, without the InvalidFields check that CheckValid adds.
                    builder.AddAttribute(81, "Required", FormDefinition.RequiredFieldNames.Contains(field.Alias));
                    builder.AddAttribute(82, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.AddAttribute(83, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(84, "UpdateFormPost", EventCallback.Factory.Create<UploadFiles>(this,
                        (UploadFiles uploadFiles) => UpdateFormPost(field, uploadFiles)));
                    // At most 10 files are allowed per upload field, one where the field takes a
                    // single file. The two size limits default to 12582912 bytes, which is 12 × 1024 × 1024.
                    builder.AddAttribute(85, "TotalUploadFiles", field.FileUploadOptions.AllowMultipleFileUploads ? 10 : 1);
                    builder.AddAttribute(86, "MaxAllowedData", FileUploadMaxTotalData);
                    builder.AddAttribute(87, "MaxAllowedFileSize", FileUploadMaxFileSize);
                    builder.CloseComponent();
                    break;

                case "data consent":
                    builder.OpenComponent<FormFieldCheckbox>(88);
                    builder.AddAttribute(89, "field", field);
                    builder.AddAttribute(90, "RequiredFieldNames", FormDefinition.RequiredFieldNames);
                    builder.AddAttribute(91, "Invalid", FormDefinition.InvalidFields.Contains(field.Alias));
                    builder.AddAttribute(92, "UpdateFormPost", EventCallback.Factory.Create<bool>(this, (bool isChecked) =>
                    {
                        // Consent is stored with the same "on"/"off" strings as a plain checkbox.
                        FormDefinition.UpdateFormData(field, isChecked ? "on" : "off");
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case "rich text":
                    builder.OpenComponent<FormFieldRichText>(93);
                    builder.AddAttribute(94, "field", field);
                    builder.CloseComponent();
                    break;

                case "title and description":
                    builder.OpenComponent<FormFieldTitleAndDescription>(95);
                    builder.AddAttribute(96, "field", field);
                    builder.CloseComponent();
                    break;

                default:
                    builder.OpenElement(97, "p");
                    builder.AddContent(98, "Field type '");
                    builder.AddContent(99, field.Type.Name.ToLower());
                    builder.AddContent(100, "' not implemented yet");
                    builder.CloseElement();
                    break;
            }
        }

        /// <summary>
        /// Debug output, added only when the page address carries showinlinestats=true. It shows
        /// four panels inside one div: required fields that are currently hidden, all required
        /// field names, the current values together with their camel-cased JSON, and the last API
        /// response with its error messages.
        /// </summary>
        private void RenderInlineStats(RenderTreeBuilder builder)
        {
            builder.OpenElement(118, "div");

            builder.OpenComponent<Panel>(119);
            builder.AddAttribute(120, "PanelHeadingText", "Required Values Hidden after post");
            builder.AddAttribute(121, "ChildContent", (RenderFragment)(panel =>
            {
                // The null-conditional Count makes a null list compare as not greater than zero,
                // so the list is simply omitted.
                if (FormDefinition.RequiredFieldsThatArentVisible?.Count() > 0)
                {
                    panel.AddMarkupContent(122, "<div>\r\n                    Current Required Values That are hidden\r\n                </div>");
                    panel.OpenElement(123, "ul");
                    foreach (var name in FormDefinition.RequiredFieldsThatArentVisible)
                    {
                        panel.OpenElement(124, "li");
                        panel.AddContent(125, name);
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(126, "\r\n");

            builder.OpenComponent<Panel>(127);
            builder.AddAttribute(128, "PanelHeadingText", "Required Values after post");
            builder.AddAttribute(129, "ChildContent", (RenderFragment)(panel =>
            {
                if (FormDefinition.RequiredFieldNames.Count() > 0)
                {
                    panel.AddMarkupContent(130, "<div>\r\n                    Current Required Values\r\n                </div>");
                    panel.OpenElement(131, "ul");
                    foreach (var name in FormDefinition.RequiredFieldNames)
                    {
                        panel.OpenElement(132, "li");
                        panel.AddContent(133, name);
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(134, "\r\n");

            builder.OpenComponent<Panel>(135);
            builder.AddAttribute(136, "PanelHeadingText", "Values");
            builder.AddAttribute(137, "ChildContent", (RenderFragment)(panel =>
            {
                if (FormDefinition.PostData.Values.Count() > 0)
                {
                    panel.AddMarkupContent(138, "<div>\r\n                    Current Values\r\n                </div>");
                    panel.OpenElement(139, "ul");
                    foreach (var value in FormDefinition.PostData.Values)
                    {
                        panel.OpenElement(140, "li");
                        panel.AddContent(141, value.Key);
                        panel.AddContent(142, ": ");
                        panel.AddContent(143, value.Value);
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                }

                var options = new System.Text.Json.JsonSerializerOptions
                {
                    WriteIndented = true,
                    PropertyNamingPolicy = System.Text.Json.JsonNamingPolicy.CamelCase
                };

                var postJson = System.Text.Json.JsonSerializer.Serialize(FormDefinition.PostData, options);

                panel.OpenElement(144, "pre");
                panel.AddContent(145, postJson);
                panel.AddMarkupContent(146, ";\r\n            ");
                panel.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(147, "\r\n");

            builder.OpenComponent<Panel>(148);
            builder.AddAttribute(149, "PanelHeadingText", "Response data");
            builder.AddAttribute(150, "ChildContent", (RenderFragment)(panel =>
            {
                // Stays empty until SubmitFormAsync has received a response, so this panel has no
                // content before the first post.
                if (!string.IsNullOrEmpty(ResponseText))
                {
                    panel.OpenElement(151, "div");
                    panel.AddContent(152, ResponseText);
                    panel.CloseElement();

                    // Errors holds one key per failing item with a list of messages. Each key
                    // becomes an outer list item with its messages nested beneath it, and a key
                    // whose message list is null is shown without a sublist.
                    if (FormResponse?.Errors != null)
                    {
                        panel.OpenElement(153, "ul");
                        foreach (var error in FormResponse.Errors)
                        {
                            panel.OpenElement(154, "li");
                            panel.AddContent(155, error.Key);

                            var messages = error.Value;
                            if (messages != null)
                            {
                                panel.OpenElement(156, "ul");
                                foreach (var message in messages)
                                {
                                    panel.OpenElement(157, "li");
                                    panel.AddContent(158, message);
                                    panel.CloseElement();
                                }
                                panel.CloseElement();
                            }

                            panel.CloseElement();
                        }
                        panel.CloseElement();
                    }
                }
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
