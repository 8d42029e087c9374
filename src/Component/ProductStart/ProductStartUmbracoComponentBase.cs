/*
 * Holds the shared state and helpers of the sales-process start component: the API endpoints, the
 * chosen Saleprocess and its inputs, and the texts for errors and buttons. Flags such as
 * IsCompany, IsDrone, IsBoat and IsAnimal are worked out from substrings of the process name, and
 * they decide the button text. Model search goes through ProductPickerHelper and stores a readable
 * message if it fails. Organization numbers are checked with PersonnummerValidator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Components.Prinoria.Component.Utils;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Components.Prinoria.Helpers;
using static Components.Prinoria.Component.ProductStart.OrganizationNumber;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart;

public class ProductStartUmbracoComponentBase : ComponentBase
{
    [Parameter] public Uri WinsureModelSearchApiUrl { get; set; }
    [Parameter] public Uri WinsureProductApiUrl { get; set; }
    [Parameter] public Uri WinsureOfferStartApiUrl { get; set; }
    [Parameter] public Uri WinsureMaintenanceApiUrl { get; set; }

    private string _ButtonText { get; set; }
    public const string ButtonTextDefault = "Se ditt pris";
    public const string AnimalBoatButtonDefaultText = "Räkna på ditt pris";

    [Inject] protected NavigationManager NavigationManager { get; set; }
    [Inject] protected HttpClient HttpClient { get; set; }
    [Inject] protected IJSRuntime JsRuntime { get; set; }
    [Inject] protected ProductPickerHelper ProductPickerHelper { get; set; }

    [Parameter] public string SaleProcessString { get; set; } = "";

    [Parameter] public bool HasErrorOccurred { get; set; } = false;

    [Parameter] public string ErrorMessageString { get; set; } = "";

    [Parameter] public Saleprocess ChosenSaleprocess { get; set; }
    
    private List<InputValue>? _inputs;

    /// <summary>
    /// Built on the first read once ChosenSaleprocess is set, sorted by sortorder and cached, so a
    /// later change of ChosenSaleprocess does not rebuild it unless null is assigned first. While
    /// no process is chosen it returns null and caches nothing.
    /// </summary>
    public List<InputValue>? Inputs
    {
        get
        {
            if (_inputs is null && ChosenSaleprocess is not null)
            {
                return _inputs = ChosenSaleprocess.GetInputValues.OrderBy(i => i.InputField.sortorder).ToList();
            }

            return _inputs;
        }
        set { _inputs = value; }
    }


    /// <summary>
    /// Matching is on the lowercased name, so a name containing "Företag" counts as a company
    /// process. One name can match several of these flags.
    /// </summary>
    public bool IsCompany => ChosenSaleprocess.name.ToLower().Contains("företag") ||
                             ChosenSaleprocess.name.ToLower().Contains("akademiker");
    
    public bool IsDrone => ChosenSaleprocess.name.ToLower().Contains("drön");
    
    /// <summary>
    /// Only true for drone processes whose organizationtype input holds "C"; a missing field makes
    /// the null-conditional give null, so the result is false.
    /// </summary>
    public bool IsCompanyDrone => IsDrone && Inputs.FirstOrDefault(i => i.InputField.fieldname == "organizationtype")?.value == "C";
    
    public bool IsBoat => ChosenSaleprocess.name.ToLower().Contains("båt");
    
    public bool IsAnimal => ChosenSaleprocess.name.ToLower().Contains("katt") ||
                            ChosenSaleprocess.name.ToLower().Contains("hund");

    /// <summary>
    /// Gets query parameters.
    /// </summary>
    /// <returns>NameValueCollection of items</returns>
    public NameValueCollection GetQueryParameters()
    {
        // ToAbsoluteUri makes sure a full Uri exists before its Query part is parsed into
        // name/value pairs; a page with no query gives an empty collection.
        Uri uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
        return System.Web.HttpUtility.ParseQueryString(uri.Query);
    }

    protected async Task<List<ObjectModel>> DoModelSearch(string query)
    {
        try
        {
            return await ProductPickerHelper.ModelSearch(query, WinsureModelSearchApiUrl, ChosenSaleprocess.salesprocessno);
        }
        catch (Exception)
        {
            // The message is set before rethrowing, so the caller still sees the exception while
            // the text is ready to show.
            ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
            throw;
        }
    }

    /// <summary>
    /// Static, so one value is shared by every instance of this component in the process.
    /// </summary>
    public static bool isProcessing { get; set; }
    public string InsuranceErrorMessage { get; set; }
    public bool OngoingMaintenance { get; set; }
    public string SearchErrorMessage { get; set; }
    public string _response { get; set; }
    public List<WinsureError> _responseError { get; set; }
    
    public void CustomButtonTextForDrone()
    {
        // Organization type "C" leads to the quote-request text, and any other value leads to the
        // default text.
        var organizationType = Inputs.Where(c => c.InputField.fieldname == "organizationtype")
            .FirstOrDefault();

        if (organizationType.value == "C")
        {
            ButtonText = "Begär offert";
        }
        else
        {
            ButtonText = ButtonTextDefault;
        }
    }

    public string ButtonText
    {
        get
        {
            // Boat and animal processes always get this text, whatever was assigned. Other
            // processes get the stored value, which stays null until something assigns it.
            if (IsBoat || IsAnimal)
            {
                return AnimalBoatButtonDefaultText;
            }
            return _ButtonText;
        }
        set { _ButtonText = value; }
    }
    
    public bool hasErrorDescription { get; set; } = false;
    
    protected PersonnummerValidator Validator { get; set; } = new PersonnummerValidator();
    public bool IsValidSwedishOrgnr(string validateString)
    {
        // When hasErrorDescription is already true, the method returns true without validating.
        // Otherwise it gives the validator's verdict: an invalid number falls through to return
        // false.
        if (!hasErrorDescription)
        {
            ValidationResult result = Validator.Validate(validateString);

            if (result.IsValid)
            {
                return true;
            }
        }
        return hasErrorDescription;
    }
}
