/*
 * Fetches a form definition from the host's forms API and renders one of three states: a loading
 * panel, an error message, or a FormBuilder child that receives the definition, upload limits,
 * host and key. OnInitializedAsync calls LoadFormDefinitionAsync once, then either stores the
 * definition or sets the error flag before clearing isLoading. Blazor renders again when that task
 * completes, so BuildRenderTree moves from the loader to one of the other two branches. A null
 * result from the loader, whatever its cause, is shown as the error message.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder
{
    public class Form : ComponentBase
    {
        [Inject]
        private HttpClient Http { get; set; }

        [Parameter] public Guid FormId { get; set; }
        [Parameter] public string HostString { get; set; }
        /// <summary>
        /// 12582912 bytes is 12 × 1024 × 1024.
        /// </summary>
        [Parameter] public long FileUploadMaxTotalData { get; set; } = 12582912; // 12MB, as FormBuilder
        [Parameter] public long FileUploadMaxFileSize { get; set; } = 12582912; // 12MB, as FormBuilder
        [Parameter] public string APIKey { get; set; }
        /// <summary>
        /// Trimming trailing slashes keeps a HostString such as "host/" from producing a double
        /// slash before "umbraco".
        /// </summary>
        private string _formApiServiceUrl => $"{HostString.TrimEnd('/')}/umbraco/forms/api/v1/definitions/{FormId}";
        private bool ErrorConnectingToFormApi { get; set; } = false;
        private bool isLoading { get; set; } = true;
        private FormDefinition formDefinition {get;set;}
        private string FormResponseText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While loading, both checks fail and the loader branch runs. After loading, exactly
            // one of formDefinition and ErrorConnectingToFormApi is set.
            if (!isLoading && formDefinition != null)
            {
                // Sequence numbers are fixed constants per call site, so Blazor can diff each
                // branch's frames between renders.
                builder.OpenComponent<FormBuilder>(0);
                builder.AddAttribute(1, "FileUploadMaxTotalData", FileUploadMaxTotalData);
                builder.AddAttribute(2, "FileUploadMaxFileSize", FileUploadMaxFileSize);
                builder.AddAttribute(3, "FormDefinition", formDefinition);
                builder.AddAttribute(4, "HostString", HostString);
                builder.AddAttribute(15, "APIKey", APIKey);
                builder.CloseComponent();
            }
            else if (ErrorConnectingToFormApi)
            {
                builder.OpenComponent<FontType>(5);
                builder.AddAttribute(6, "Style", FontStyle.error);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
                    content.AddMarkupContent(8, "Något blev fel, formuläret kan inte visas.")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "panel tmpLoader");
                builder.OpenComponent<FontType>(11);
                builder.AddAttribute(12, "FontTypeText", "Hämtar formulär");
                builder.AddAttribute(13, "Style", FontStyle.h2s);
                builder.CloseComponent();
                builder.AddMarkupContent(14, "<svg class=\"spinner\" style=\"padding-left:20px;\"><circle cx=\"10\" cy=\"10\" r=\"8\"></circle></svg>");
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Returns null on a non-success status, a blank body, or any exception, and the caller
        /// treats each case as a connection error.
        /// </summary>
        private async Task<FormDefinition> LoadFormDefinitionAsync(string formApiServiceUrl, string APIKey)
        {
            // The injected HttpClient may be shared, so the key is set on this request only
            // and the client's default headers are left untouched.
            FormDefinition fd = null;
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, formApiServiceUrl);
                request.Headers.Add("Api-Key", APIKey);
                var response = await Http.SendAsync(request);

                // Ensure a successful response
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();

                    // Skipping a blank body avoids a deserializer exception and leaves fd null.
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        // FieldConverter is registered so field entries in the JSON go through
                        // custom deserialization.
                        var options = new JsonSerializerOptions
                            {
                                Converters = { new FieldConverter() }
                            };

                            fd = JsonSerializer.Deserialize<FormDefinition>(json, options);
                            // Initialization runs here, before the caller stores the definition or
                            // passes it to FormBuilder.
                            fd.InitializeForm();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. fd is returned as it stood when the
                // exception was thrown.
                Console.WriteLine("An error occurred: " + ex.Message);
            }
            return fd;
        }

        protected override async Task OnInitializedAsync()
        {
            FormDefinition fD = await LoadFormDefinitionAsync(_formApiServiceUrl, APIKey);
            if (fD != null )
            {
                formDefinition = fD;
            }
            else
            {
                ErrorConnectingToFormApi = true;
            }
            // isLoading is cleared last, so the render that follows sees either the definition or
            // the error flag already set.
            isLoading = false;
        }
    }
}
