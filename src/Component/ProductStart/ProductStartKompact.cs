/*
 * Renders a compact product-start panel with a heading, ingress paragraphs that can carry a pill
 * label, and a body that shows either an error, a maintenance notice, or the ProductStart form
 * with GDPR text and a submit button. On initialization it deserializes the sale process from its
 * JSON string and asks a maintenance endpoint whether purchasing is closed. The answer sets
 * OngoingMaintenance, which swaps the heading text and hides the form. Field values come back from
 * the child form through ReceiveNewValues, and the button runs CheckMandatory. CheckMandatory
 * either sends drone requests for organization type "C" to ProductForm's link or posts the inputs
 * and navigates to the address the server returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Helpers;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using WinsureLibrary.RestModels.Models;
using Button = Components.Prinoria.Component.Button;
using FontStyle = Components.Prinoria.Models.FontStyle;

namespace Components.Prinoria.Component.ProductStart;

/// <summary>
/// Maintenance state, error strings, the processing flag, Inputs and the API addresses are
/// inherited; this class adds the compact markup and the start flow that uses them.
/// </summary>
public class ProductStartKompact : ProductStartUmbracoComponentBase
{
    /// <summary>
    /// Grey is used when the block sets no background.
    /// </summary>
    [Parameter] public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.grey;
    [Parameter] public string Title { get; set; } = "";
    /// <summary>
    /// Each item becomes one paragraph, so an empty list renders no ingress.
    /// </summary>
    [Parameter] public List<RichTextItem> Ingress { get; set; } = new();
    /// <summary>
    /// When non-empty, the red pill is placed before every ingress paragraph, not just the first.
    /// </summary>
    [Parameter] public string PillerText { get; set; } = "";
    [Parameter] public ImageObject Image { get; set; } = new();
    /// <summary>
    /// Passed to ProductStart as it is, null included.
    /// </summary>
    [Parameter] public int[] CustomSortOrder { get; set; } = null;
    /// <summary>
    /// Read only in CheckMandatory, for drone requests with organization type "C", and checked for
    /// null there before navigating.
    /// </summary>
    [Parameter] public LinkItem ProductForm { get; set; }
    [Parameter] public List<RichTextItem> GdprText { get; set; }

    public Saleprocess SaleProcessFull { get; set; } = null;
    private Saleprocess saleProcess { get; set; }

    /// <summary>
    /// Builds a Panel whose header, ingress and body are render fragments; on each render the body
    /// picks the error message, the form, or the maintenance notice from the current state.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // HeadContent puts the Radzen material base stylesheet into the document head; Blazor
        // applies it only where the app renders a HeadOutlet.
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.HeadContent>(0);
        __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(2, "<link rel=\"stylesheet\" href=\"_content/Radzen.Blazor/css/material-base.css\">");
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n");
        __builder.OpenComponent<Panel>(4);
        __builder.AddAttribute(5, "PanelBackgroundColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.BackgroundColor>(this.BackgroundColor));
        __builder.AddAttribute(6, "ImageObj", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.ImageObject>(this.Image));
        __builder.AddAttribute(7, "UserClasses", "product-start compact block-margin");
        __builder.AddAttribute(8, "PanelHeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Components.Prinoria.Component.Layout.FontType>(9);
            __builder2.AddAttribute(10, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.FontStyle>(Components.Prinoria.Models.FontStyle.h2l));
            __builder2.AddAttribute(11, "MarginBottom", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.MarginBottomStyle>(Components.Prinoria.Models.MarginBottomStyle.XL));
            __builder2.AddAttribute(12, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // During maintenance the heading always shows the maintenance text, whatever Title
                // holds.
                __builder3.AddContent(13, OngoingMaintenance ? "Pågående underhåll" : this.Title);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(14, "PanelIngress", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // Each rich-text item is wrapped in its own paragraph-styled FontType, with the
            // optional pill first and the item's ContentAsMarkup after it.
            foreach (var paragraph in this.Ingress)
            {
                __builder2.OpenComponent<global::Components.Prinoria.Component.Layout.FontType>(15);
                __builder2.AddAttribute(16, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.FontStyle>(Components.Prinoria.Models.FontStyle.paragraph));
                __builder2.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    if (!string.IsNullOrEmpty(this.PillerText))
                    {
                        __builder3.OpenComponent<Piller>(18);
                        __builder3.AddAttribute(19, "PillColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.PillColour>(Components.Prinoria.Models.PillColour.red));
                        __builder3.AddAttribute(20, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddContent(21, this.PillerText);
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    __builder3.AddContent(22, paragraph.ContentAsMarkup);
                }
                ));
                __builder2.CloseComponent();
            }
        }
        ));
        __builder.AddAttribute(23, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // Together the two checks equal !IsNullOrWhiteSpace, and the test below is their exact
            // opposite, so exactly one branch renders and a message of only spaces counts as no
            // error.
            if (!string.IsNullOrEmpty(ErrorMessageString) && !string.IsNullOrWhiteSpace(ErrorMessageString))
            {
                __builder2.OpenComponent<global::Components.Prinoria.Component.ValidationMessage>(24);
                __builder2.AddAttribute(25, "UserClasses", "error information-message-panel");
                __builder2.AddAttribute(26, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(27, "text");
                    __builder3.AddContent(28, ErrorMessageString);
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
            }
            if (string.IsNullOrEmpty(ErrorMessageString) || string.IsNullOrWhiteSpace(ErrorMessageString))
            {
                // Maintenance replaces both the form and the button with a fixed notice, so no
                // start can be submitted.
                if (!OngoingMaintenance)
                {
                    __builder2.OpenComponent<ProductStart>(29);
                    // ChosenSaleprocess is set from SaleProcessString in OnInitializedAsync.
                    __builder2.AddAttribute(30, "Saleprocess", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::WinsureLibrary.RestModels.Models.Saleprocess>(this.ChosenSaleprocess));
                    __builder2.AddAttribute(31, "ModelSearch", ((global::System.Func<System.String, System.Threading.Tasks.Task<System.Collections.Generic.List<global::WinsureLibrary.RestModels.Models.ObjectModel>>>)(DoModelSearch)));
                    // Every change in the form calls ReceiveNewValues, which keeps Inputs current
                    // for the organization-type check in CheckMandatory.
                    __builder2.AddAttribute(32, "OnValuesChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Collections.Generic.List<global::WinsureLibrary.RestModels.Models.InputValue>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.Generic.List<global::WinsureLibrary.RestModels.Models.InputValue>>(this, this.ReceiveNewValues)));
                    __builder2.AddAttribute(33, "SmallStart", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                    __builder2.AddAttribute(34, "CustomSortOrder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32[]>(this.CustomSortOrder));
                    // Carries the server's field errors into the form; StartProcess empties the
                    // list right after the render that delivers them.
                    __builder2.AddAttribute(62, "WinsureErrors", this._responseError);
                    __builder2.AddAttribute(35, "InlineGdpr", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<GDPR>(36);
                        __builder3.AddAttribute(37, "GdprText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Components.Prinoria.Models.Blocks.RichTextItem>>(this.GdprText));
                        __builder3.AddAttribute(38, "UserClasses", "gdpr");
                        __builder3.CloseComponent();
                    }
                    ));
                    // productStart is set only when ProductStart is rendered. CheckMandatory and
                    // StartProcess read productStart, so they depend on the form being present.
                    __builder2.AddComponentReferenceCapture(39, (__value) => {
                        productStart = (ProductStart)__value;
                    }
                    );
                    __builder2.CloseComponent();
                    // Hidden while a request runs, so the previous attempt's message does not show
                    // next to the processing button.
                    if (!isProcessing && !string.IsNullOrEmpty(InsuranceErrorMessage) && !string.IsNullOrWhiteSpace(InsuranceErrorMessage))
                    {
                        __builder2.AddContent(40, ErrorMessage(InsuranceErrorMessage));
                    }
                    __builder2.OpenComponent<Button>(41);
                    // The click goes through CheckMandatory, so the form is validated before any
                    // request is sent.
                    __builder2.AddAttribute(42, "onclick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CheckMandatory)));
                    __builder2.AddAttribute(43, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Component.Button.ButtonType>(Components.Prinoria.Component.Button.ButtonType.Primary));
                    __builder2.AddAttribute(44, "positionButton", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Component.Button.ButtonPosition>(Components.Prinoria.Component.Button.ButtonPosition.center));
                    __builder2.AddAttribute(45, "RightImage", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Component.Button.ButtonRightImage>(Components.Prinoria.Component.Button.ButtonRightImage.Arrow));
                    // The processing class is present from the start of StartProcess until its
                    // finally block resets isProcessing.
                    __builder2.AddAttribute(46, "UserClasses", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((isProcessing ? " processing " : "")));
                    __builder2.AddAttribute(47, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        // ButtonText starts as ButtonTextDefault and, for drones, is updated by
                        // CustomButtonTextForDrone after each value change.
                        __builder3.AddContent(48, ButtonText);
                    }
                    ));
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.AddContent(49, ErrorMessage("Just nu kan du inte räkna på våra försäkringar. Försök igen om en stund."));
                }
            }
        }
        ));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Builds a red error container with an icon and the message as a paragraph; the message is
    /// cast to MarkupString, so HTML in it is rendered rather than shown as text.
    /// </summary>
    RenderFragment ErrorMessage(string message) => __builder => {
        __builder.OpenComponent<global::Components.Prinoria.Component.Layout.Container>(50);
        __builder.AddAttribute(51, "UserClasses", "mt-20 information-message-container message-type-error red-bg");
        __builder.AddAttribute(52, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Components.Prinoria.Component.Title>(53);
            __builder2.AddAttribute(54, "MarginBottomStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.TitleMarginBottomStyle>(Components.Prinoria.Models.TitleMarginBottomStyle.none));
            __builder2.AddAttribute(55, "IconStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Components.Prinoria.Models.ComponentStyles.GetIconClassName("message-type-error")));
            __builder2.AddAttribute(56, "TitleText", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Components.Prinoria.Component.Layout.FontType>(57);
                __builder3.AddAttribute(58, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Components.Prinoria.Models.FontStyle>(Components.Prinoria.Models.FontStyle.paragraph));
                __builder3.AddAttribute(59, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(60, (Microsoft.AspNetCore.Components.MarkupString)message);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(61, "\r\n");
    };
    /// <summary>
    /// The sale process has to be deserialized first, because its salesprocessno is sent with the
    /// maintenance check.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!string.IsNullOrEmpty(SaleProcessString))
        {
            ChosenSaleprocess = JsonConvert.DeserializeObject<Saleprocess>(SaleProcessString);
            // The button text is only set when a sale process string is present.
            ButtonText = ButtonTextDefault;
        }

        var response = await ClosedForMaintenance(WinsureMaintenanceApiUrl, ChosenSaleprocess.salesprocessno.ToString());
        // A null response (the request threw) or a non-success status counts as not in
        // maintenance, so the form stays available when the check itself fails.
        if (response != null && response.IsSuccessStatusCode)
        {
            var responsecontent = await response.Content.ReadAsStringAsync();
            // The body is read as a bare JSON boolean.
            OngoingMaintenance = System.Text.Json.JsonSerializer.Deserialize<bool>(responsecontent);
        }
        else
        {
            OngoingMaintenance = false;
        }
        
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Set by the reference capture in BuildRenderTree and stays null until ProductStart has
    /// rendered, which does not happen during maintenance or while an error message is shown.
    /// </summary>
    private ProductStart productStart { get; set; }
    
    /// <summary>
    /// Stores the form's latest values in Inputs and re-renders so the button text and later checks
    /// use them.
    /// </summary>
    private void ReceiveNewValues(List<InputValue> values)
    {
        Inputs = values;

        if (IsDrone)
        {
            CustomButtonTextForDrone();
        }
        StateHasChanged();
    }
    
    /// <summary>
    /// A false result from CheckForMandatoryErrors is taken as no missing fields; otherwise nothing
    /// happens here and the form shows its own errors.
    /// </summary>
    private async Task CheckMandatory()
    {
        if (!productStart.CheckForMandatoryErrors())
        { 
            // Finds the organizationtype field; null Inputs or a missing field gives null, which
            // fails the "C" comparison below.
            var organizationType = Inputs?.Where(c => c.InputField.fieldname == "organizationtype").FirstOrDefault();
            // Drone requests for organization type "C" leave this flow with a full page load
            // (forceLoad true) to ProductForm's link instead of posting.
            if (IsDrone && ProductForm != null && IsDrone && organizationType?.value == "C")
            {
                NavigationManager.NavigateTo(ProductForm.Href,true);
            }
            else
            {
                await StartProcess();
            }
           
        }
        
    }

    /// <summary>
    /// Posts the form, then either navigates to the server's address or stores its errors for the
    /// form and the message area.
    /// </summary>
    private async Task StartProcess()
    {
        isProcessing = true;

        try
        {
            // Sends productStart.Inputs, the form's own list rather than the Inputs copy from
            // ReceiveNewValues, together with GetQueryParameters.
            var response = await ProductPickerHelper.PostData(WinsureOfferStartApiUrl,productStart.Inputs, GetQueryParameters());
            if (response.IsSuccessStatusCode)
            {
                var responsecontent = await response.Content.ReadAsStringAsync();
                // The success body is a JSON string, so it is deserialized to get the plain
                // address, which is then navigated to inside the app without a full reload.
                responsecontent = System.Text.Json.JsonSerializer.Deserialize<string>(responsecontent);
                NavigationManager.NavigateTo(responsecontent, false, false);
            }
            else
            {
                // On failure the body is read as a list of WinsureError.
                _responseError = await response.Content.ReadAsAsync<List<WinsureError>>();
                // Only a single error becomes the visible message; with two or more, the errors
                // reach the user only through the form.
                if (_responseError.Count() == 1)
                {
                    InsuranceErrorMessage = _responseError.First().MessageText;
                }
            }

            // Re-renders now so ProductStart receives _responseError before it is reset below.
            StateHasChanged();
            // Cleared after the render that hands the errors to ProductStart, so later renders
            // do not lay them over newer field errors.
            _responseError = new List<WinsureError>();
        }
        catch (Exception exc)
        {
            Console.WriteLine(exc.Message);
            // The generic message takes the exception's place, as in PageTopProduct; the click's
            // render after the handler shows it.
            InsuranceErrorMessage =
                "Ett tekniskt fel har inträffat, var vänlig försök om en stund igen eller kontakta kundtjänst";
        }
        finally
        {
            // Runs on success, failure and exception alike, so the button never stays in the
            // processing state.
            isProcessing = false;
        }
    }
    
    /// <summary>
    /// Posts productStart.Inputs as JSON to the given address with a new HttpClient and returns the
    /// response without checking its status.
    /// </summary>
    private async Task<HttpResponseMessage> PostData(Uri WinsureStartInsuranceApiUrl)
    {
        HttpClient client = new HttpClient();
        return await client.PostAsJsonAsync(WinsureStartInsuranceApiUrl, productStart.Inputs);
    }

    /// <summary>
    /// Any exception from the request is written to the console and gives a null result, which
    /// OnInitializedAsync treats as open for business.
    /// </summary>
    private async Task<HttpResponseMessage> ClosedForMaintenance(Uri maintenanceApiUrl, string salesprocess)
    {
        HttpClient client = new HttpClient();
        HttpResponseMessage response = null;
        try
        {
            // The URL uses the base address's string form with the path appended, and
            // interpolation inserts CloseWhat.All by its enum name.
            response = await client.GetAsync(maintenanceApiUrl + $"/isclosed?closeWhat={WinsureLibrary.RestModels.Models.Maintenance.CloseWhat.All}&purchProcess={salesprocess}");
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        return response;
    }
}
