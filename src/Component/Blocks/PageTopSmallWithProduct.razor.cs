/*
 * Renders a small page-top block with an optional breadcrumb, a two-column heading, ingress and
 * image, and a slide-in modal that holds a ProductStart form for one sale process.
 * OnInitializedAsync turns the sale process JSON into an object and asks a maintenance endpoint
 * whether the form should be closed. The ingress button sets KöpVisible, which opens the modal,
 * and ProductStart sends its values back through ReceiveNewValues. The submit button runs
 * CheckMandatory or CheckMandatoryCompany. Each validates through the captured ps reference, then
 * either redirects with the organization number, goes to ProductForm, or posts to the offer-start
 * API in StartProcess and follows the URL it returns. The fields isProcessing, _responseError,
 * InsuranceErrorMessage and ErrorMessageString decide what the modal shows on the next render.
 */
using Components.Prinoria.Component.Blocks.Navigation;
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Component.ProductStart;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text.Json;
using WinsureLibrary.RestModels.Models;
using static WinsureLibrary.RestModels.Models.Maintenance;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// Uses members it does not declare (ChosenSaleprocess, Inputs, IsDrone, IsCompany, ButtonText,
    /// the error strings, the API URLs, NavigationManager, ProductPickerHelper), which come from
    /// the base component. This class adds the layout and the submit and navigation logic.
    /// </summary>
    public class PageTopSmallWithProduct : ProductStartUmbracoComponentBase
    {
        [Parameter]
        public List<RichTextItem> GdprText { get; set; }
        /// <summary>
        /// When true, the modal footer also shows the insured-by logo markup.
        /// </summary>
        [Parameter]
        public bool IsMärkesFörsäkring { get; set; } = false;

        /// <summary>
        /// When this is non-empty and the sale process name is företagsförsäkring or
        /// akademikerförsäkring, submit goes through CheckMandatoryCompany. That path navigates
        /// here with the organization number in the query instead of posting to the offer-start
        /// API.
        /// </summary>
        [Parameter]
        public string FormPostRedirectUrl { get; set; } = null;

        [Parameter]
        public string Title { get; set; } = "";
        /// <summary>
        /// Passed unchanged to ProductStart. It is null unless a parent sets it.
        /// </summary>
        [Parameter]
        public int[] CustomSortOrder { get; set; } = null;

        /// <summary>
        /// Its Href is the target of GetURL, and a "?" inside it makes GetUrlParams start with
        /// "&amp;" instead of "?".
        /// </summary>
        [Parameter]
        public LinkItem ProductForm { get; set; }

        /// <summary>
        /// Starts as an empty BreadcrumbData, so the render check only returns null if a parent
        /// passes null.
        /// </summary>
        [Parameter]
        public BreadcrumbData Breadcrumb { get; set; } = new BreadcrumbData();

        [Parameter]
        public string Rubrik { get; set; } = "";

        [Parameter]
        public string? UserClasses { get; set; }

        [Parameter]
        public List<RichTextItem> Ingress { get; set; } = new List<RichTextItem>();

        [Parameter]
        public ImageObject Image { get; set; } = new ImageObject();

        [Parameter]
        public string ModalButtonText { get; set; } = "Räkna på ditt pris";

        /// <summary>
        /// Set to true by the ingress button and passed to Modal as Visible on each render. Nothing
        /// in this class sets it back to false.
        /// </summary>
        private bool KöpVisible { get; set; } = false;

        /// <summary>
        /// Sequence numbers are literal per call site so the renderer can match frames between
        /// renders. Any new frame needs its own hard-coded number, not a computed one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Container>(0);
            // A null UserClasses joins as an empty string, so the fixed classes always stay.
            builder.AddAttribute(1, "UserClasses", "pagetop small-image pagetop-margin with-product " + UserClasses);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // A trail with fewer than two ancestors is hidden even when ShowBreadcrumb is
                // true.
                if (Breadcrumb != null && Breadcrumb.ShowBreadcrumb && Breadcrumb.Ancestors.Count() >= 2)
                {
                    content.OpenComponent<Navigation.Breadcrumb>(3);
                    content.AddAttribute(4, "BreadcrumbData", Breadcrumb);
                    content.CloseComponent();
                }

                content.OpenComponent<ContainerTwoColumns>(5);
                content.AddAttribute(6, "UserClasses", "TwoColumn");
                content.AddAttribute(7, "Column1Content", (RenderFragment)(column =>
                {
                    column.OpenComponent<Panel>(8);
                    column.AddAttribute(9, "PanelBackgroundColor", BackgroundColor.none);
                    column.AddAttribute(10, "PanelHeaderContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<FontType>(11);
                        header.AddAttribute(12, "Style", FontStyle.h1);
                        header.AddAttribute(13, "ChildContent", (RenderFragment)(text =>
                        {
                            // The cast to MarkupString makes HTML inside Rubrik render as markup
                            // instead of escaped text.
                            text.AddContent(14, (MarkupString)Rubrik);
                        }));
                        header.CloseComponent();
                    }));
                    column.AddAttribute(15, "PanelIngress", (RenderFragment)(ingress =>
                    {
                        // Each ingress item becomes one paragraph with no bottom margin. An empty
                        // list leaves only the button below.
                        foreach (RichTextItem paragraph in Ingress)
                        {
                            ingress.OpenComponent<FontType>(16);
                            ingress.AddAttribute(17, "Style", FontStyle.paragraph);
                            ingress.AddAttribute(18, "MarginBottom", MarginBottomStyle.zero);
                            ingress.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(20, paragraph.ContentAsMarkup);
                            }));
                            ingress.CloseComponent();
                        }

                        ingress.OpenComponent<Button>(21);
                        ingress.AddAttribute(22, "ButtonText", ModalButtonText);
                        ingress.AddAttribute(23, "Type", Button.ButtonType.SecondaryPiller);
                        ingress.AddAttribute(24, "UserClasses", "arrow");
                        // Opening the slide-in only sets KöpVisible. Modal reads it through
                        // Visible.
                        ingress.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KöpVisible = true));
                        ingress.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                content.AddAttribute(26, "Column2Content", (RenderFragment)(column =>
                {
                    column.OpenElement(27, "div");
                    column.AddAttribute(28, "class", "right-column-img");
                    // Only a non-empty URL adds the img. The right-column div is rendered either
                    // way, so the layout keeps its second column.
                    if (Image.ImageUrl != "")
                    {
                        column.OpenElement(29, "img");
                        column.AddAttribute(30, "src", Image.ImageUrl);
                        column.AddAttribute(31, "alt", Image.ImageAltTag);
                        column.CloseElement();
                    }
                    column.CloseElement();
                }));
                content.CloseComponent();

                // Sits inside the Container after the two columns. It is always in the tree and
                // only shown or hidden by Visible.
                content.OpenComponent<Modal>(33);
                content.AddAttribute(34, "PresentAsSlide", true);
                content.AddAttribute(35, "Visible", KöpVisible);
                content.AddAttribute(36, "ModalContent", (RenderFragment)(modal =>
                {
                    // Either non-blank string shows the box. Both are written joined by a space,
                    // so a blank one adds only that space.
                    if (!string.IsNullOrWhiteSpace(ErrorMessageString) || !string.IsNullOrWhiteSpace(SearchErrorMessage))
                    {
                        modal.OpenComponent<ValidationMessage>(37);
                        modal.AddAttribute(38, "UserClasses", "error information-message-panel");
                        modal.AddAttribute(39, "ChildContent", (RenderFragment)(message =>
                        {
                            message.OpenElement(40, "text");
                            message.AddContent(41, ErrorMessageString);
                            message.AddContent(42, " ");
                            message.AddContent(43, SearchErrorMessage);
                            message.CloseElement();
                        }));
                        modal.CloseComponent();
                    }

                    // Once ErrorMessageString is set (every catch below sets it), the form panel
                    // is no longer rendered and only the message remains.
                    if (string.IsNullOrWhiteSpace(ErrorMessageString))
                    {
                        modal.OpenComponent<Panel>(44);
                        modal.AddAttribute(45, "PanelBackgroundColor", BackgroundColor.white);
                        // Parity of the field count picks the modifier class, for example 5 inputs
                        // give "product-start odd ".
                        modal.AddAttribute(46, "UserClasses", "product-start " + (TotalInputFields % 2 == 0 ? "even" : "odd") + " ");
                        modal.AddAttribute(47, "PanelHeaderContent", (RenderFragment)(header =>
                        {
                            header.OpenComponent<FontType>(48);
                            header.AddAttribute(49, "Style", FontStyle.h2m);
                            header.AddAttribute(50, "ChildContent", (RenderFragment)(text =>
                            {
                                // During maintenance the heading and the panel body both switch to
                                // maintenance text, and ProductStart is not rendered at all.
                                if (OngoingMaintenance)
                                    text.AddContent(51, "Pågående underhåll");
                                else
                                    text.AddContent(51, (MarkupString)this.Title);
                            }));
                            header.CloseComponent();
                        }));
                        modal.AddAttribute(52, "ChildContent", (RenderFragment)(panel =>
                        {
                            if (OngoingMaintenance)
                            {
                                panel.AddContent(53, ErrorMessage("Just nu kan du inte räkna på våra försäkringar. Försök igen om en stund."));
                            }
                            else
                            {
                                panel.OpenComponent<ProductStart.ProductStart>(54);
                                // ProductStart receives the sale process, calls DoModelSearch for
                                // model lookups, and reports every change through
                                // ReceiveNewValues.
                                panel.AddAttribute(55, "Saleprocess", ChosenSaleprocess);
                                panel.AddAttribute(56, "ModelSearch", new Func<string, Task<List<ObjectModel>>>(DoModelSearch));
                                panel.AddAttribute(57, "OnValuesChanged", EventCallback.Factory.Create<List<InputValue>>(this, ReceiveNewValues));
                                // More than four inputs switch ProductStart to its small layout.
                                // Four or fewer keep the normal one.
                                panel.AddAttribute(58, "SmallStart", TotalInputFields > 4);
                                panel.AddAttribute(59, "CustomSortOrder", CustomSortOrder);
                                // Holds server errors only for the render right after
                                // StartProcess, because that method empties the list straight
                                // after calling StateHasChanged.
                                panel.AddAttribute(60, "WinsureErrors", _responseError);
                                panel.AddAttribute(61, "InlineButton", (RenderFragment)(buttons =>
                                {
                                    // The name is lowercased before comparing, so casing in the
                                    // sale process does not matter. Both branches render the same
                                    // button and differ only in the handler and the sequence
                                    // numbers.
                                    if (!string.IsNullOrEmpty(FormPostRedirectUrl) && (ChosenSaleprocess.name.ToLower() == "företagsförsäkring" || ChosenSaleprocess.name.ToLower() == "akademikerförsäkring"))
                                    {
                                        buttons.OpenComponent<Button>(62);
                                        buttons.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckMandatoryCompany));
                                        buttons.AddAttribute(64, "Type", Button.ButtonType.Primary);
                                        buttons.AddAttribute(65, "positionButton", Button.ButtonPosition.center);
                                        buttons.AddAttribute(66, "RightImage", Button.ButtonRightImage.Arrow);
                                        // The processing class is on while StartProcess awaits the
                                        // API and is cleared when it finishes or fails.
                                        buttons.AddAttribute(67, "UserClasses", isProcessing ? " processing " : "");
                                        buttons.AddAttribute(68, "ChildContent", (RenderFragment)(text =>
                                        {
                                            text.AddContent(69, ButtonText);
                                        }));
                                        buttons.CloseComponent();
                                    }
                                    else
                                    {
                                        buttons.OpenComponent<Button>(70);
                                        buttons.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckMandatory));
                                        buttons.AddAttribute(72, "Type", Button.ButtonType.Primary);
                                        buttons.AddAttribute(73, "positionButton", Button.ButtonPosition.center);
                                        buttons.AddAttribute(74, "RightImage", Button.ButtonRightImage.Arrow);
                                        buttons.AddAttribute(75, "UserClasses", isProcessing ? " processing " : "");
                                        buttons.AddAttribute(76, "ChildContent", (RenderFragment)(text =>
                                        {
                                            text.AddContent(77, ButtonText);
                                        }));
                                        buttons.CloseComponent();
                                    }
                                    // The GDPR links always follow the button, whichever branch
                                    // ran.
                                    buttons.AddContent(78, GDPRLinks(""));
                                }));
                                panel.AddAttribute(79, "InlineGdpr", (RenderFragment)(gdpr =>
                                {
                                    // See ShowInlineGDPR for which field counts add the inline
                                    // copy next to the fields.
                                    if (ShowInlineGDPR)
                                    {
                                        gdpr.AddContent(80, GDPRLinks("inline"));
                                    }
                                }));
                                // ps is assigned only when ProductStart is rendered. During
                                // maintenance, or once ErrorMessageString hides the panel, the
                                // submit handlers have no form to check.
                                panel.AddComponentReferenceCapture(81, value => ps = (ProductStart.ProductStart)value);
                                panel.CloseComponent();

                                // Hidden while a request is running, so an old insurance error
                                // does not stay under a form that is being sent again.
                                if (!isProcessing && !string.IsNullOrWhiteSpace(InsuranceErrorMessage))
                                {
                                    panel.AddContent(82, ErrorMessage(InsuranceErrorMessage));
                                }
                            }
                        }));
                        modal.AddAttribute(83, "PanelFooter", (RenderFragment)(footer =>
                        {
                            // Depending on the field count, the footer copy can appear together
                            // with the inline one, instead of it, or not at all.
                            if (ShowFooterGDPR)
                            {
                                footer.AddContent(84, GDPRLinks(""));
                            }
                            if (IsMärkesFörsäkring)
                            {
                                // Static markup, so the logo path must match where the library
                                // serves its static files.
                                footer.AddMarkupContent(85, "<div class=\"insured-by\"><span>Försäkring via</span><img src=\"/_content/Components.Prinoria/images/prinoria_logo_blue.svg\" alt></div>");
                            }
                        }));
                        modal.CloseComponent();
                    }
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a message in the red error container. The text is cast to MarkupString, so any
        /// HTML in it is rendered.
        /// </summary>
        private RenderFragment ErrorMessage(string ErrorMessage) => builder =>
        {
            builder.OpenComponent<Container>(86);
            builder.AddAttribute(87, "UserClasses", "mt-20 information-message-container message-type-error red-bg");
            builder.AddAttribute(88, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Title>(89);
                content.AddAttribute(90, "MarginBottomStyle", TitleMarginBottomStyle.none);
                content.AddAttribute(91, "IconStyle", ComponentStyles.GetIconClassName("message-type-error"));
                content.AddAttribute(92, "TitleText", (RenderFragment)(title =>
                {
                    title.OpenComponent<FontType>(93);
                    title.AddAttribute(94, "Style", FontStyle.paragraph);
                    title.AddAttribute(95, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(96, (MarkupString)ErrorMessage);
                    }));
                    title.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Worked cases: 3 fields is true through the second clause. 5 fields gives (6 % 3 == 0 and
        /// 5 &gt; 3), so it is true, and so are 8, 11 and so on. 4 and 6 give remainders 2 and 1,
        /// so they are false.
        /// </summary>
        private bool ShowInlineGDPR
        {
            get
            {
                return ((TotalInputFields + 1) % 3 == 0 && TotalInputFields > 3) || TotalInputFields == 3;
            }
        }

        /// <summary>
        /// True for 1, 2 and 4 fields and for any count above 4. False for 0 and 3. So 3 fields
        /// show only the inline links, 4 only the footer, and 5 or 8 show both.
        /// </summary>
        private bool ShowFooterGDPR
        {
            get
            {
                return (TotalInputFields < 5 && TotalInputFields % 3 != 0) || TotalInputFields > 4;
            }
        }

        /// <summary>
        /// Among counts under five, only the odd ones (1 and 3) give true.
        /// </summary>
        private bool ShowGDPRAfter
        {
            get
            {
                return TotalInputFields < 5 && TotalInputFields % 2 != 0;
            }
        }

        /// <summary>
        /// Reads ChosenSaleprocess on every call, so it needs the sale process to exist before the
        /// first render. OnInitializedAsync sets it from SaleProcessString.
        /// </summary>
        private int TotalInputFields { get { return ChosenSaleprocess.input.Count(); } }

        /// <summary>
        /// Component reference captured during rendering. The submit handlers use it for validation
        /// and for the inputs that StartProcess posts.
        /// </summary>
        private ProductStart.ProductStart ps;

        /// <summary>
        /// Called by ProductStart on each value change. It stores the full list that the submit
        /// handlers search, updates the drone button text, then re-renders so the button label and
        /// classes follow.
        /// </summary>
        private void ReceiveNewValues(List<InputValue> values)
        {
            this.Inputs = values;

            if (IsDrone)
            {
                CustomButtonTextForDrone();
            }

            StateHasChanged();
        }

        private RenderFragment GDPRLinks(string classString)
        {
            return builder =>
            {
                builder.OpenComponent<ProductStart.GDPR>(98);
                builder.AddAttribute(99, "GdprText", GdprText);
                // A null class string becomes empty so the GDPR component never gets null.
                builder.AddAttribute(100, "UserClasses", classString ?? "");
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// CheckForMandatoryErrors returning false means the form passed, and only then does
        /// anything happen. Any exception sets ErrorMessageString, which removes the form panel
        /// from the modal and leaves only the error box.
        /// </summary>
        private async Task CheckMandatory()
        {
            try
            {
                if (!ps.CheckForMandatoryErrors())
                {
                    // Takes the first input whose field name is organizationtype. Inputs stays
                    // null until ProductStart first reports values.
                    var organizationType = Inputs?.Where(c => c.InputField.fieldname == "organizationtype")?.FirstOrDefault();

                    if (IsDrone && ProductForm != null && IsDrone && organizationType.value == "C")
                    {
                        // Drones with organization type "C" skip the offer API and do a full page
                        // load to ProductForm.Href plus the current query, since GetURL gets no
                        // extra parameters.
                        NavigationManager.NavigateTo(GetURL(null), true);
                    }
                    else
                    {
                        await StartProcess();
                    }

                }
            }
            catch (Exception e)
            {
                this.HasErrorOccurred = true;
                this.ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// Synchronous handler for the company redirect path. It acts only when IsCompany is true
        /// and the number passes IsValidSwedishOrgnr. An invalid number quietly leaves the user on
        /// the form.
        /// </summary>
        private void CheckMandatoryCompany()
        {
            try
            {
                if (!ps.CheckForMandatoryErrors())
                {
                    var organizationNo = Inputs?.Where(c => c.InputField.fieldname == "organizationno")?.FirstOrDefault();

                    /*OM produktens ska skickas till extern sida ska det göras här*/
                    if (IsCompany)
                    {
                        // Hyphens are removed before validation and before the number goes into
                        // the query, so "123456-7890" is checked and sent as "1234567890".
                        var orgnr = organizationNo.value.Replace("-", "");
                        if (IsValidSwedishOrgnr(orgnr))
                        {
                            try
                            {
                                // The cleaned number always travels as query key "o".
                                Dictionary<string, string> queryparameters = new Dictionary<string, string>() { { "o", orgnr } };


                                if (this.ChosenSaleprocess.name.ToLower() == "akademikerförsäkring")
                                {
                                    // Only the academics product forwards the chosen alliance, as
                                    // affiliateId, and only when that input exists.
                                    var Alliance = Inputs?.Where(c => c.InputField.fieldname == "alliance")?.FirstOrDefault();
                                    if (Alliance != null)
                                        queryparameters.Add("affiliateId", Alliance.value);
                                }
                                // The query merges the current page's parameters with o and
                                // affiliateId. Its first character depends on ProductForm.Href,
                                // not on FormPostRedirectUrl.
                                string queryString = GetUrlParams(queryparameters);
                                string url = this.FormPostRedirectUrl + queryString;

                                // Client-side navigation with no forced reload and no history
                                // replacement.
                                NavigationManager.NavigateTo(url, false, false);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("error posting to navigating with parameters", ex.Message);
                            }
                        }
                    }

                }
            }
            catch (Exception ep)
            {
                this.HasErrorOccurred = true;
                this.ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
                Console.WriteLine("pagetopproduct company failed", ep.Message);
            }
        }
        /// <summary>
        /// Posts the validated inputs to the offer-start API. On success it navigates to the URL
        /// the API returns. On an API error it hands the error list to ProductStart and keeps the
        /// user on the form.
        /// </summary>
        private async Task StartProcess()
        {
            try
            {
                // An EventCallback handler re-renders at its first yielding await, so the
                // processing class shows while PostData is pending.
                isProcessing = true;
                HttpResponseMessage response;

                // Sends ps.Inputs rather than this.Inputs, so the body reflects the form's current
                // state, with the base's query parameters.
                response = await ProductPickerHelper.PostData(WinsureOfferStartApiUrl, ps.Inputs, GetQueryParameters());

                if (response.IsSuccessStatusCode)
                {
                    string responsecontent = await response.Content.ReadAsStringAsync();
                    // The body is a JSON string literal, so deserializing it as string removes the
                    // quotes and escapes and leaves the plain URL.
                    responsecontent = JsonSerializer.Deserialize<string>(responsecontent);

                    // new Uri needs an absolute URL, so a relative URL from the API throws here
                    // and ends in the catch.
                    Dictionary<string, string> urlAsDictionary = GetParamsFromUrlAsDictionary(responsecontent);

                    string extraParameters = GetUrlParams(urlAsDictionary);

                    if (responsecontent.Contains("?") && extraParameters != "")
                    {
                        // When the returned URL has a query, it is replaced by the merge of the
                        // current page's parameters and the returned ones, with returned values
                        // winning on shared keys. Substring(1) drops the leading "?" or "&" from
                        // extraParameters. A URL without "?" is followed unchanged.
                        responsecontent = responsecontent.Substring(0, responsecontent.IndexOf("?")) + "?" + extraParameters.Substring(1);
                    }

                    NavigationManager.NavigateTo(responsecontent ?? "", false, false);
                }
                else
                {
                    // ReadAsAsync comes from WebApi.Client. A single error becomes
                    // InsuranceErrorMessage; every error reaches ProductStart through WinsureErrors.
                    _responseError = await response.Content.ReadAsAsync<List<WinsureError>>();

                    // Only a single error becomes the text below the form. Several errors are left
                    // to ProductStart alone.
                    if (_responseError.Count() == 1)
                    {
                        InsuranceErrorMessage = _responseError.First().MessageText;
                    }
                }
                isProcessing = false;
                this.StateHasChanged();
                // Cleared after the render that hands the errors to ProductStart, so later renders
                // do not lay them over newer field errors.
                _responseError = new List<WinsureError>();
            }
            catch (Exception e)
            {
                // Setting ErrorMessageString hides the form panel. The EventCallback render that
                // follows the handler shows the generic message.
                this.HasErrorOccurred = true;
                this.ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
                InsuranceErrorMessage = "Ett tekniskt fel har inträffat, var vänlig försök om en stund igen eller kontakta kundtjänst";
                isProcessing = false;
            }
        }

        /// <summary>
        /// Builds a query string from the current page URL's parameters, overlaid with
        /// urlParameters. It starts with "&amp;" when ProductForm.Href already has a "?", otherwise
        /// with "?". The result is meant to be appended to a base URL or split at its first
        /// character, as StartProcess does.
        /// </summary>
        private string GetUrlParams(Dictionary<string, string>? urlParameters)
        {
            Uri uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);

            var ExistingParameters = QueryHelpers.ParseQuery(uri.Query);

            string page = "";
            if(ProductForm != null)
            {
                page = ProductForm.Href;
            }
         
            string params_ = page != "" ? page.Contains("?") ? "&" : "?" : "?";

            if (urlParameters != null)
            {
                foreach (var param in urlParameters)
                {
                    // A key already in the page URL (for example "o" or "affiliateId") takes the
                    // value from urlParameters.
                    ExistingParameters[param.Key] = param.Value;
                }
            }

            foreach (var item in ExistingParameters)
            {
                // Keys parsed with no values are left out of the result.
                if (item.Value.Count > 0)
                {
                    foreach (string s in item.Value)
                    {
                        // "&" goes in only after the first pair, because params_ starts one
                        // character long. {a:1, b:2} gives "?a=1&b=2", and no parameters give just
                        // "?". Keys and values are URL-encoded again after ParseQuery decoded them.
                        if (params_.Length > 1)
                            params_ += "&";
                        params_ += System.Web.HttpUtility.UrlEncode(item.Key) + "=" + System.Web.HttpUtility.UrlEncode(s);
                    }
                }
            }

            return params_;
        }
        /// <summary>
        /// Returns the query of an absolute URL as a dictionary. Keys without "=" come back as a
        /// null key and are dropped. A repeated key yields its values joined by commas, and
        /// GetUrlParams later encodes that comma.
        /// </summary>
        private Dictionary<string, string> GetParamsFromUrlAsDictionary(string url)
        {
            Uri uri = new Uri(url);
            var query = System.Web.HttpUtility.ParseQueryString(uri.Query);

            return query.AllKeys
                .Where(key => key != null)
                .ToDictionary(key => key, key => query[key]);
        }

        /// <summary>
        /// Needs a non-null ProductForm, which its one caller checks. For example, Href "/form" on
        /// a page with query "a=1" gives "/form?a=1".
        /// </summary>
        private string GetURL(Dictionary<string, string>? urlParameters)
        {
            Uri uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);

            var ParseQuery = QueryHelpers.ParseQuery(uri.Query);

            string page = this.ProductForm.Href;

            return page + GetUrlParams(urlParameters);
        }



        /// <summary>
        /// Runs before the first render. It prepares the sale process and button text, then sets
        /// OngoingMaintenance, which decides whether the modal shows the form or the maintenance
        /// text.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            //Omvandla saleprocess från JsonString till Saleprocess objekt.
            if (!string.IsNullOrEmpty(SaleProcessString))
            {
                // Newtonsoft is used here. Elsewhere this class uses System.Text.Json only for
                // plain string and bool bodies.
                this.ChosenSaleprocess = JsonConvert.DeserializeObject<Saleprocess>(SaleProcessString);
                ButtonText = ButtonTextDefault;


            }
            //Baserat på saleprocess, kolla pågående underhåll
            try
            {
                // The sale process number is what the maintenance endpoint checks.
                HttpResponseMessage? response = await ClosedForMaintenance(WinsureMaintenanceApiUrl, this.ChosenSaleprocess.salesprocessno.ToString());

                if (response != null && response.IsSuccessStatusCode)
                {
                    string responsecontent = await response.Content.ReadAsStringAsync();
                    // The body must be a JSON boolean, and true switches the modal to the
                    // maintenance text.
                    OngoingMaintenance = JsonSerializer.Deserialize<bool>(responsecontent);
                }
                else
                {
                    // A null or non-success response is read as not in maintenance, so the form
                    // stays usable when the check cannot answer.
                    OngoingMaintenance = false;
                }
            }
            catch (Exception e)
            {
                // Any failure here, including a parse error, also leaves the form open.
                OngoingMaintenance = false;
            }
            // The base initialization runs only after the sale process and maintenance flag are
            // set.
            await base.OnInitializedAsync();
        }
        /// <summary>
        /// Builds the query from the URI's string form, the enum member's name as closeWhat and the
        /// sale process number as purchProcess. A thrown request is logged and returned as null,
        /// which OnInitializedAsync treats as not closed.
        /// </summary>
        private async Task<HttpResponseMessage?> ClosedForMaintenance(Uri WinsureMaintenanaceApiUrl, string salesprocess)
        {
            // A new HttpClient is created on every call and is not disposed here.
            HttpClient httpClient = new HttpClient();
            HttpResponseMessage? response = null;

            try
            {
                response = await httpClient.GetAsync(WinsureMaintenanaceApiUrl + "/isclosed?closeWhat=" + CloseWhat.MortgageAndLoan + "&purchProcess=" + salesprocess);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return response;
        }
    }
}
