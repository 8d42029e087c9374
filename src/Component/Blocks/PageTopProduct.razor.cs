/*
 * Renders a product landing block: a heading banner with selling points and background images,
 * followed by a grey panel that hosts a ProductStart form and GDPR links. OnInitialized chooses
 * the panel images from SplashOrMedalj. OnInitializedAsync reads the sale process from
 * SaleProcessString and asks a maintenance endpoint whether that process is closed. ProductStart
 * sends field values back through ReceiveNewValues into Inputs and is captured as ps. The button
 * handlers call ps's mandatory check first, then either redirect with query parameters or post the
 * inputs and navigate to the URL that comes back. The error fields, isProcessing and
 * _responseError that the handlers set decide what the next render shows.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Radzen;
using System.Web;
using WinsureLibrary.RestModels.Models;


namespace Components.Prinoria.Component.Blocks
{
    /// <summary>
    /// Adds image, text and redirect parameters to its base class. ChosenSaleprocess, Inputs,
    /// OngoingMaintenance, ButtonText, IsDrone, IsCompany, the error strings and the endpoint URLs
    /// are not declared here, so they come from ProductStartUmbracoComponentBase.
    /// </summary>
    public class PageTopProduct : Components.Prinoria.Component.ProductStart.ProductStartUmbracoComponentBase
    {

        /// <summary>
        /// Each AddAttribute, AddContent and Open call carries a fixed sequence number that the
        /// renderer uses to diff one render against the next. New markup needs numbers that don't
        /// collide within the same builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // HeadContent writes the stylesheet link into the document head rather than into this
            // block's own markup.
            __builder.OpenComponent<HeadContent>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddMarkupContent(2, "<link rel=\"stylesheet\" href=\"_content/Radzen.Blazor/css/material-base.css\">");
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n\r\n    ");
            __builder.OpenComponent<Container>(4);
            // The extra " markesforsakring " class is added only when IsMärkesFörsäkring is set.
            // The same flag also adds the "insured-by" logo in the panel footer.
            __builder.AddAttribute(5, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("pagetop pagetop-margin " + (IsMärkesFörsäkring ? " markesforsakring " : "")));
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "pagetop-background-image");
                __builder2.OpenComponent<Container>(9);
                __builder2.AddAttribute(10, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("pagetopheading " + UspPlacement));
                __builder2.AddAttribute(11, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<FontType>(12);
                    __builder3.AddAttribute(13, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.FontStyle.h1White));
                    __builder3.AddAttribute(14, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        // Rubrik is cast to MarkupString, so its HTML is written out as is and not
                        // escaped.
                        __builder4.AddContent(15, (MarkupString)Rubrik);
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(16, "\r\n                    ");
                    __builder3.OpenComponent<UspList>(17);
                    __builder3.AddAttribute(18, "UspStrings", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<string>>(UspList));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                // The image pair renders only when the desktop URL is not the empty string. The
                // mobile image falls back to the desktop URL when its own URL is null or empty,
                // but its alt text is always taken from BackgroundImageMobile.
                if (BackgroundImage.ImageUrl != "")
                {
                    __builder2.OpenElement(19, "img");
                    __builder2.AddAttribute(20, "class", "desktop");
                    __builder2.AddAttribute(21, "src", BackgroundImage.ImageUrl);
                    __builder2.AddAttribute(22, "alt", BackgroundImage.ImageAltTag);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(23, "\r\n                    ");
                    __builder2.OpenElement(24, "img");
                    __builder2.AddAttribute(25, "class", "mobile");
                    __builder2.AddAttribute(26, "src", !string.IsNullOrEmpty(BackgroundImageMobile.ImageUrl) ? BackgroundImageMobile.ImageUrl : BackgroundImage.ImageUrl);
                    __builder2.AddAttribute(27, "alt", BackgroundImageMobile.ImageAltTag);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();

                // The message shows when either ErrorMessageString or SearchErrorMessage holds any
                // non-whitespace text. Both strings are written into the same element with a space
                // between them.
                if ((!string.IsNullOrEmpty(ErrorMessageString) && !string.IsNullOrWhiteSpace(ErrorMessageString) && ErrorMessageString != "")
                    || (!string.IsNullOrEmpty(SearchErrorMessage) && !string.IsNullOrWhiteSpace(SearchErrorMessage) && SearchErrorMessage != ""))
                {
                    __builder2.OpenComponent<ValidationMessage>(28);
                    __builder2.AddAttribute(29, "UserClasses", "error information-message-panel");
                    __builder2.AddAttribute(30, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenElement(31, "text");
                        __builder3.AddContent(32, ErrorMessageString);
                        __builder3.AddContent(33, " ");
                        __builder3.AddContent(34, SearchErrorMessage);
                        __builder3.CloseElement();
                    }));
                    __builder2.CloseComponent();
                }

                // The whole form panel is left out whenever ErrorMessageString has text. A handler
                // that sets this string therefore swaps the form for the validation message on the
                // next render.
                if (string.IsNullOrEmpty(ErrorMessageString) || string.IsNullOrWhiteSpace(ErrorMessageString))
                {
                    __builder2.OpenComponent<Panel>(35);
                    __builder2.AddAttribute(36, "PanelBackgroundColor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.BackgroundColor.grey));
                    // The parity class follows the field count. With 3 inputs the classes are
                    // "product-start odd ", and with 4 they are "product-start even ".
                    __builder2.AddAttribute(37, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("product-start " + (TotalInputFields % 2 == 0 ? "even" : "odd") + " "));
                    __builder2.AddAttribute(38, "PanelImages", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<ImageObject>>(_PanelImages));
                    __builder2.AddAttribute(39, "PanelHeaderContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<FontType>(40);
                        __builder3.AddAttribute(41, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.FontStyle.h2m));
                        // The heading gets a smaller bottom margin when at least one Ingress
                        // paragraph follows it.
                        __builder3.AddAttribute(42, "MarginBottom", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Ingress.Any() ? Models.MarginBottomStyle.L : Models.MarginBottomStyle.XXL));
                        __builder3.AddAttribute(43, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            // During maintenance a fixed heading replaces Title. Title is
                            // otherwise written as raw markup, and the cast to object lets both
                            // branches of the conditional share one type.
                            __builder4.AddContent(44, OngoingMaintenance ? "Pågående underhåll" : (object)(MarkupString)Title);
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.AddAttribute(45, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        foreach (var paragraph in Ingress)
                        {
                            __builder3.OpenComponent<FontType>(46);
                            __builder3.AddAttribute(47, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.FontStyle.paragraph));
                            __builder3.AddAttribute(48, "MarginBottom", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.MarginBottomStyle.L));
                            __builder3.AddAttribute(49, "ChildContent", (RenderFragment)(__builder4 =>
                            {
                                __builder4.AddContent(50, paragraph.ContentAsMarkup);
                            }));
                            __builder3.CloseComponent();
                        }

                        // When the maintenance check returned true, a fixed notice takes the place
                        // of the ProductStart form, so no button or input is rendered.
                        if (OngoingMaintenance)
                        {
                            __builder3.AddContent(51, ErrorMessage("Just nu kan du inte räkna på våra försäkringar. Försök igen om en stund."));
                        }
                        else
                        {
                            __builder3.OpenComponent<Components.Prinoria.Component.ProductStart.ProductStart>(52);
                            __builder3.AddAttribute(53, "Saleprocess", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Saleprocess>(ChosenSaleprocess));
                            // DoModelSearch is passed as a plain delegate, so ProductStart calls
                            // it directly instead of going through an EventCallback.
                            __builder3.AddAttribute(54, "ModelSearch", new Func<string, Task<List<ObjectModel>>>(DoModelSearch));
                            __builder3.AddAttribute(55, "OnValuesChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<List<InputValue>>(this, ReceiveNewValues)));
                            // SmallStart turns on for 5 or more inputs. The same count drives the
                            // parity class and the GDPR placement.
                            __builder3.AddAttribute(56, "SmallStart", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(TotalInputFields > 4));
                            __builder3.AddAttribute(57, "CustomSortOrder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int[]>(CustomSortOrder));
                            // Server-side errors reach ProductStart through this parameter.
                            // StartProcess empties the list right after the render that delivers
                            // them.
                            __builder3.AddAttribute(58, "WinsureErrors", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<WinsureError>>(_responseError));
                            __builder3.AddAttribute(59, "InlineButton", (RenderFragment)(__builder4 =>
                            {
                                // The synchronous company path applies only when
                                // FormPostRedirectUrl is set and the lower-cased sale process name
                                // is one of the two listed names. Every other case uses
                                // CheckMandatory, which may post the inputs. Both buttons get the
                                // "processing" class while isProcessing is true.
                                if (!string.IsNullOrEmpty(FormPostRedirectUrl) && (ChosenSaleprocess.name.ToLower() == "företagsförsäkring" || ChosenSaleprocess.name.ToLower() == "akademikerförsäkring"))
                                {
                                    __builder4.OpenComponent<Button>(60);
                                    __builder4.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CheckMandatoryCompany()));
                                    __builder4.AddAttribute(62, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonType.Primary));
                                    __builder4.AddAttribute(63, "positionButton", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonPosition.center));
                                    __builder4.AddAttribute(64, "RightImage", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonRightImage.Arrow));
                                    __builder4.AddAttribute(65, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(isProcessing ? " processing " : ""));
                                    __builder4.AddAttribute(66, "ChildContent", (RenderFragment)(__builder5 =>
                                    {
                                        __builder5.AddContent(67, ButtonText);
                                    }));
                                    __builder4.CloseComponent();
                                }
                                else
                                {
                                    __builder4.OpenComponent<Button>(68);
                                    __builder4.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await CheckMandatory()));
                                    __builder4.AddAttribute(70, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonType.Primary));
                                    __builder4.AddAttribute(71, "positionButton", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonPosition.center));
                                    __builder4.AddAttribute(72, "RightImage", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Button.ButtonRightImage.Arrow));
                                    __builder4.AddAttribute(73, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(isProcessing ? " processing " : ""));
                                    __builder4.AddAttribute(74, "ChildContent", (RenderFragment)(__builder5 =>
                                    {
                                        __builder5.AddContent(75, ButtonText);
                                    }));
                                    __builder4.CloseComponent();
                                }
                                // Both button variants are followed by the GDPR links with no
                                // extra class. Inline and footer placements are added on top of
                                // this by ShowInlineGDPR and ShowFooterGDPR.
                                __builder4.AddContent(76, GDPRLinks(""));
                            }));
                            __builder3.AddAttribute(77, "InlineGdpr", (RenderFragment)(__builder4 =>
                            {
                                if (ShowInlineGDPR)
                                {
                                    __builder4.AddContent(78, GDPRLinks("inline"));
                                }
                            }));
                            // ps is assigned only after ProductStart has been rendered. The button
                            // handlers call ps.CheckForMandatoryErrors, and they can only fire
                            // once that render has happened.
                            __builder3.AddComponentReferenceCapture(79, value => ps = (Components.Prinoria.Component.ProductStart.ProductStart)value);
                            __builder3.CloseComponent();

                            // While a post is running the insurance error is hidden, so a stale
                            // message is not shown next to the processing button.
                            if (!isProcessing && !string.IsNullOrWhiteSpace(InsuranceErrorMessage) && !string.IsNullOrEmpty(InsuranceErrorMessage))
                            {
                                __builder3.AddContent(80, ErrorMessage(InsuranceErrorMessage));
                            }
                        }
                    }));
                    __builder2.AddAttribute(81, "PanelFooter", (RenderFragment)(__builder3 =>
                    {
                        // The footer links follow ShowFooterGDPR, which is true for every field
                        // count except 3.
                        if (ShowFooterGDPR)
                        {
                            __builder3.AddContent(82, GDPRLinks(""));
                        }
                        if (IsMärkesFörsäkring)
                        {
                            __builder3.AddMarkupContent(83, "<div class=\"insured-by\"><span>Försäkring via</span><img src=\"/_content/Components.Prinoria/images/prinoria_logo_blue.svg\" alt></div>");
                        }
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true when there are exactly 3 fields,
        /// or more than 3 fields with (n + 1) divisible by 3. For n = 5, 6 % 3 is 0, so it is true.
        /// For n = 4, 5 % 3 is 2, so it is false. The true counts are 3, 5, 8, 11 and so on.
        /// </summary>
        private bool ShowInlineGDPR
        {
            get
            {
                return (TotalInputFields + 1) % 3 == 0 && TotalInputFields > 3 || TotalInputFields == 3 ? true : false;
            }
        }
        /// <summary>
        /// This is true for counts 0, 1, 2 and 4 through the first clause, and for every count
        /// above 4 through the second. For n = 3 both clauses fail, so the footer links are dropped
        /// exactly where the inline ones appear.
        /// </summary>
        private bool ShowFooterGDPR
        {
            get
            {
                return TotalInputFields < 5 && TotalInputFields % 3 != 0 || TotalInputFields > 4 ? true : false;
            }
        }
        /// <summary>
        /// This is true only for 1 or 3 fields, the odd counts below 5.
        /// </summary>
        private bool ShowGDPRAfter
        {
            get
            {
                return TotalInputFields < 5 && TotalInputFields % 2 != 0 ? true : false;
            }
        }
        /// <summary>
        /// Counts the inputs of ChosenSaleprocess, so ChosenSaleprocess and its input list must be
        /// set before the first render. Render reads this count several times.
        /// </summary>
        private int TotalInputFields
        {
            get
            {
                return ChosenSaleprocess.input.Count();
            }
        }


        /// <summary>
        /// Wraps the GDPR component in a fragment. When it is inserted through AddContent it gets
        /// its own region, so the same sequence numbers 84 to 86 can be reused at every place it
        /// appears. A null classString becomes an empty class.
        /// </summary>
        private RenderFragment GDPRLinks(string classString)
        {
            return __builder2 =>
            {
                __builder2.OpenComponent<Components.Prinoria.Component.ProductStart.GDPR>(84);
                __builder2.AddAttribute(85, "GdprText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(GdprText));
                __builder2.AddAttribute(86, "UserClasses", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(classString ?? ""));
                __builder2.CloseComponent();
            };
        }

        /// <summary>
        /// Paragraphs shown under the panel heading, each rendered from its ContentAsMarkup.
        /// Whether the list has items also sets the heading's bottom margin.
        /// </summary>
        [Parameter]
        public List<Models.Blocks.RichTextItem> Ingress { get; set; }

        /// <summary>
        /// Supplies the Href used as the base URL for drone redirects. GetUrlParams also checks it
        /// to decide whether its output starts with "?" or "&amp;".
        /// </summary>
        [Parameter]
        public LinkItem ProductForm { get; set; }


        [Parameter]
        public List<Models.Blocks.RichTextItem> GdprText { get; set; }


        /// <summary>
        /// Adds a marker class on the outer container and the "insured-by" logo in the panel
        /// footer.
        /// </summary>
        [Parameter]
        public bool IsMärkesFörsäkring { get; set; } = false;

        [Parameter]
        public ImageObject BackgroundImage { get; set; } = new ImageObject();

        [Parameter]
        public ImageObject BackgroundImageMobile { get; set; } = new ImageObject();

        [Parameter]
        public string Rubrik { get; set; } = "";

        [Parameter]
        public string Title { get; set; } = "";

        [Parameter]
        public string UspPlacement { get; set; } = "";

        [Parameter]
        public List<string> UspList { get; set; } = new List<string>();

        /// <summary>
        /// Compared in lower case by IsSplash, IsMedalj and HasManus to choose which panel images
        /// OnInitialized adds.
        /// </summary>
        [Parameter]
        public string SplashOrMedalj { get; set; } = "";

        [Parameter]
        public ImageObject SplashImage { get; set; } = new ImageObject();

        [Parameter]
        public ImageObject MedaljImage { get; set; } = new ImageObject();

        [Parameter]
        public ImageObject ManusTextImage { get; set; } = new ImageObject();

        /// <summary>
        /// Passed unchanged to ProductStart. It stays null unless set.
        /// </summary>
        [Parameter]
        public int[] CustomSortOrder { get; set; } = null;

        /// <summary>
        /// When set, the company and academic sale processes redirect here with the organisation
        /// number instead of posting to the offer endpoint.
        /// </summary>
        [Parameter]
        public string FormPostRedirectUrl { get; set; } = null;

        private string errorDescription { get; set; } = "";

        /// <summary>
        /// Built once in OnInitialized and handed to the panel. It stays null when no image
        /// applies.
        /// </summary>
        private List<ImageObject> _PanelImages { get; set; } = null;

        private bool SmallStartSmall { get; set; } = true;

        /// <summary>
        /// Blazor runs OnInitialized before this method, so panel images are already chosen when
        /// the sale process is loaded here.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            // When SaleProcessString is empty, ChosenSaleprocess and ButtonText keep whatever
            // values the base already holds.
            if (!string.IsNullOrEmpty(SaleProcessString))
            {
                ChosenSaleprocess = JsonConvert.DeserializeObject<WinsureLibrary.RestModels.Models.Saleprocess>(SaleProcessString);
                ButtonText = ButtonTextDefault;
            }

      
            try
            {
                // A null ChosenSaleprocess throws here, inside the try, so it ends in the catch
                // below with maintenance treated as off.
                var response = await ProductPickerHelper.ClosedForMaintenance(WinsureMaintenanceApiUrl, ChosenSaleprocess.salesprocessno.ToString() );

                // Check if the status code is in the range 200-299 (success)
                if (response != null && response.IsSuccessStatusCode)
                {
                    // Handle successful response
                    var responsecontent = await response.Content.ReadAsStringAsync();
                    // The body has to be a JSON boolean such as true. Any other body throws and is
                    // caught, which leaves maintenance off.
                    OngoingMaintenance = System.Text.Json.JsonSerializer.Deserialize<bool>(responsecontent);
                }
                // Handle non-successful response, you can check the status code and provide appropriate handling
                else
                {
                    // A non-success status or a null response leaves the form available rather
                    // than blocking sales.
                    OngoingMaintenance = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure of the check, including network errors, also counts as "not in
                // maintenance".
                OngoingMaintenance = false;
            }


            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Returns a query string made of the current page's query merged with urlParameters,
        /// including its leading character. For example, with a page query "?a=1", urlParameters
        /// {o: 123} and a ProductForm.Href without "?", the result is "?a=1&amp;o=123". With no
        /// page query and no parameters, only the leading "?" or "&amp;" is returned.
        /// </summary>
        private string GetUrlParams(Dictionary<string, string> urlParameters)
        {

            Uri myUri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);



            var query = QueryHelpers.ParseQuery(myUri.Query);

            string url = "";
            if (ProductForm != null)
            {
                url = ProductForm.Href;
            }


            // The leading character is "&" only when ProductForm.Href already contains "?". With
            // no ProductForm, or an empty Href, it is "?".
            string startChar = url != "" ? (url.Contains("?") ? "&" : "?") : "?";


            if (urlParameters != null)
            {
                foreach (var urlParam in urlParameters)
                {
                    // A key already in the page query takes the value from urlParameters.
                    query[urlParam.Key] = new StringValues(urlParam.Value);

                }
            }

            // A key with several values in the page query produces one key=value pair per value.
            foreach (var (key, value) in query)
            {

                foreach (string s in value)
                {
                    // The first pair follows the bare leading character directly. Every later pair
                    // gets "&". Keys and values are URL-encoded again after ParseQuery decoded
                    // them.
                    if (startChar.Length > 1)
                        startChar = startChar + "&";
                    startChar = startChar + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(s);
                }

            }

            // Callers add this to a base URL as it is. StartProcess instead removes the first
            // character with Substring(1) and adds its own "?".
            return startChar;
        }
        /// <summary>
        /// new Uri accepts only an absolute URL and throws on a relative one. Keys that come back
        /// null, as for a bare value with no "=", are dropped. A repeated key gives one
        /// comma-joined value from the NameValueCollection indexer.
        /// </summary>
        private Dictionary<string, string> GetParamsFromUrlAsDictionary(string url)
        {

            var uri = new Uri(url);
            var query = HttpUtility.ParseQueryString(uri.Query);
            return query.AllKeys.Where(key => key != null).ToDictionary(key => key, key => query[key]);
        }



        /// <summary>
        /// Requires ProductForm to be set, because Href is read directly. The result is Href
        /// followed by the merged page query.
        /// </summary>
        private string GetURL(Dictionary<string, string> urlParameters)
        {

            Uri myUri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
            var query = QueryHelpers.ParseQuery(myUri.Query);
            string url = ProductForm.Href;


            return url + GetUrlParams(urlParameters);
        }
        /// <summary>
        /// Goes on only when ps.CheckForMandatoryErrors returns false. Otherwise the click does
        /// nothing here and ProductStart is left to show its own field errors.
        /// </summary>
        private async Task CheckMandatory()
        {
            try
            {
                if (!ps.CheckForMandatoryErrors())
                { 

                    // Inputs holds the last list ProductStart sent through ReceiveNewValues, so it
                    // is null until a field has changed.
                    InputValue organizationType = Inputs?.Where(c => c.InputField.fieldname == "organizationtype").FirstOrDefault();

                    // For drones with organisation type "C" and a product form, the handler does a
                    // full page load of the form URL that carries the page query. All other cases
                    // post the inputs through StartProcess.
                    if (IsDrone && ProductForm != null && IsDrone && organizationType.value == "C")
                    {
                        // forceLoad is true, so the browser reloads instead of routing inside the
                        // running app.
                        NavigationManager.NavigateTo(GetURL(null), true);
                    }
                    else
                    {
                        await StartProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting ErrorMessageString hides the form panel on the next render and shows
                // this text in the validation message at the top.
                HasErrorOccurred = true;
                ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
                Console.WriteLine(ex.Message);

            }
        }

        /// <summary>
        /// Runs synchronously and never posts to the offer endpoint. On success it navigates to
        /// FormPostRedirectUrl with the cleaned organisation number and, for the academic process,
        /// the alliance value.
        /// </summary>
        private void CheckMandatoryCompany()
        {
            try
            {
                if (!ps.CheckForMandatoryErrors())
                {
                    
                    InputValue organizationNr = Inputs?.Where(c => c.InputField.fieldname == "organizationno").FirstOrDefault();
                
                    // Only IsCompany leads to navigation. Otherwise the click ends after the
                    // mandatory check with nothing visible happening.
                    if (IsCompany)
                    {
                        // Hyphens are stripped before validation and before the number goes into
                        // the URL, so "556000-1234" becomes "5560001234".
                        var cleantOrgnr = organizationNr.value.Replace("-","");

                        // An invalid number leaves the page as it is and sets no message here.
                        if (IsValidSwedishOrgnr(cleantOrgnr))
                        {
                            try
                            {
                                Dictionary<string, string> urlParams = new Dictionary<string, string>()
                                {
                                     { "o", cleantOrgnr }

                                };

                                // The name is compared in lower case, so the stored name may use
                                // any casing.
                                if(ChosenSaleprocess.name.ToLower() == "akademikerförsäkring")
                                {
                                    InputValue AllianceValue = Inputs?.Where(c => c.InputField.fieldname == "alliance").FirstOrDefault();
                                    // The affiliateId parameter is added only when an "alliance"
                                    // input exists, and its value is taken as is.
                                    if (AllianceValue != null)
                                    {
                                        urlParams.Add("affiliateId", AllianceValue.value);
                                    }
                                }




                                // The page's current query is merged in as well, and "o" or
                                // "affiliateId" override page keys with the same name.
                                var postParams = GetUrlParams(urlParams);

                                var url = FormPostRedirectUrl + postParams;
                                // This navigation is client-side, with no forced reload and no
                                // replacement of the history entry.
                                NavigationManager.NavigateTo(url, false, false);
                            }
                            catch(Exception nex)
                            {
                                Console.WriteLine("error posting to navigating with parameters", nex.Message);
                            }
                        }
                    }
                     
                }
            }
            catch (Exception ex)
            {
                // The same failure handling as CheckMandatory, which hides the form panel through
                // ErrorMessageString.
                HasErrorOccurred = true;
                ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";

                Console.WriteLine("pagetopproduct company failed", ex.Message);

            }
        }



        /// <summary>
        /// The medal image wins whenever its ImageUrl is not null, even if it is empty. The chosen
        /// parameter object has its ImageType overwritten on each read.
        /// </summary>
        private ImageObject _SplashImage
        {
            get
            {
                if (MedaljImage.ImageUrl != null)
                {
                    MedaljImage.ImageType = ImageObjectType.medalj;
                    return MedaljImage;
                }
                else
                {
                    SplashImage.ImageType = ImageObjectType.splash;
                    return SplashImage;
                }
            }
        }
        /// <summary>
        /// This is an exact match after lower-casing, and a null SplashOrMedalj gives false.
        /// </summary>
        private bool IsSplash
        {
            get
            {
                return SplashOrMedalj?.ToLower() == "pratbubbla";
            }
        }
        /// <summary>
        /// Matches any value containing "medalj" unless it also contains "manus". "Medalj" gives
        /// true and "medalj manus" gives false.
        /// </summary>
        private bool IsMedalj
        {
            get
            {
                return SplashOrMedalj.ToLower().Contains("medalj") && !SplashOrMedalj.ToLower().Contains("manus");
            }
        }
        /// <summary>
        /// Comparing with == true turns a null SplashOrMedalj into false.
        /// </summary>
        private bool HasManus
        {
            get
            {
                return SplashOrMedalj?.ToLower().Contains("manus") == true;
            }
        }

        private Components.Prinoria.Component.ProductStart.ProductStart ps { get; set; }

        /// <summary>
        /// ProductStart's OnValuesChanged callback lands here. For drones the button text is
        /// recomputed from the new values, and StateHasChanged re-renders so the new ButtonText
        /// appears.
        /// </summary>
        private void ReceiveNewValues(List<InputValue> values)
        {
            Inputs = values;

            if(IsDrone)
            {
                CustomButtonTextForDrone();
            }

            StateHasChanged();
        }
        protected override void OnInitialized()
        {

            // Images are chosen only if none have been set yet, so a later call keeps the existing
            // list.
            if (_PanelImages == null || _PanelImages.Count() == 0)
            {
                if (MedaljImage?.ImageUrl != null || SplashImage?.ImageUrl != null)
                {
                    // length only serves as a gate. It counts the images the SplashOrMedalj mode
                    // expects, before checking that their URLs are non-empty.
                    int length = 0;
                    // A pure splash or medal mode expects one image. Any other value may expect a
                    // medal image, a script image, or both.
                    if (IsSplash || IsMedalj)
                    {
                        length++;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(MedaljImage.ImageUrl))
                        {
                            length++;
                        }

                        if (!string.IsNullOrEmpty(ManusTextImage.ImageUrl) && HasManus)
                        {
                            length++;
                        }
                    }

                    // For example, "medalj manus" with both URLs set matches neither mode, so the
                    // list becomes [medal, manustext]. "pratbubbla" with a splash URL gives
                    // [splash]. "pratbubbla" with an empty splash URL still passes the gate and
                    // gives an empty list.
                    List<ImageObject> PanelImages = new List<ImageObject>();
                    if (length > 0)
                    {

                        if (IsSplash)
                        {
                            if (!string.IsNullOrEmpty(SplashImage?.ImageUrl))
                            {
                                SplashImage.ImageType = ImageObjectType.splash;
                                PanelImages.Add(SplashImage);
                            }
                        }
                        else if (IsMedalj)
                        {
                            if (!string.IsNullOrEmpty(MedaljImage?.ImageUrl))
                            {
                                MedaljImage.ImageType = ImageObjectType.medalj;
                                PanelImages.Add(MedaljImage);
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(MedaljImage?.ImageUrl))
                            {
                                MedaljImage.ImageType = ImageObjectType.medalj;
                                PanelImages.Add(MedaljImage);
                            }

                            if (!string.IsNullOrEmpty(ManusTextImage?.ImageUrl) && HasManus)
                            {
                                ManusTextImage.ImageType = ImageObjectType.manustext;
                                PanelImages.Add(ManusTextImage);
                            }

                        }

                        // This is assigned only when length is above zero, otherwise _PanelImages
                        // stays null.
                        _PanelImages = PanelImages;
                    }
                }
            }
            base.OnInitialized();
        }


        /// <summary>
        /// Hides the base StartProcess with new, so only code that calls it through this class runs
        /// this version. It posts ps.Inputs together with the base's query parameters.
        /// </summary>
        private new async Task StartProcess()
        {
            try
            {
                // When this handler first awaits, Blazor renders, so the buttons show the
                // "processing" class while the post is running.
                isProcessing = true;
                var response = await ProductPickerHelper.PostData(WinsureOfferStartApiUrl, ps.Inputs, GetQueryParameters());

                // On success the body is a JSON-encoded string that holds the next URL. On failure
                // the body is read as a list of error objects.
                if (response.IsSuccessStatusCode)
                {
                        var responsecontent = await response.Content.ReadAsStringAsync();
                        
                        //http-response was deserialized attempts due to escaped characters (jeez..)
                        responsecontent = System.Text.Json.JsonSerializer.Deserialize<string>(responsecontent);
                        //handling edge case- if there already is a parameter in the tipsredirect-lockup

                        var extraParameters = GetUrlParams(GetParamsFromUrlAsDictionary(responsecontent));

                        if ( responsecontent.Contains("?") && extraParameters != "")   {
                            // Only the part before the first '?' is kept. The page query and the
                            // response URL's own parameters are then appended, page parameters
                            // first. For a path P with "?id=7" on a page with "?c=a", the result
                            // is P + "?c=a&id=7". A key present in both takes the response URL's
                            // value.
                            responsecontent = responsecontent.Substring(0, responsecontent.IndexOf("?")) + "?" + extraParameters.Substring(1);
                        }

                        // Client-side navigation to the returned URL. The "?? \"\"" fallback is
                        // used only when the decoded string is null.
                        NavigationManager.NavigateTo(responsecontent ?? "", false, false);

                }
                else
                {
                        // ReadAsAsync comes from the System.Net.Http formatting extensions and
                        // deserialises the error list from the response body.
                        _responseError = await response.Content.ReadAsAsync<List<WinsureError>>();

                        // A single error is also shown as the insurance message under the form.
                        // With several errors, ProductStart receives them only through the
                        // WinsureErrors parameter.
                        if ( _responseError.Count() == 1)
                        {
                            InsuranceErrorMessage = _responseError.First().MessageText;
                        }
                }

                // Resetting isProcessing before StateHasChanged lets this render show any
                // insurance error, because it is hidden while processing.
                isProcessing = false;
                StateHasChanged();
                // Cleared after the render that hands the errors to ProductStart, so later renders
                // do not lay them over newer field errors.
                _responseError = new List<WinsureError>();
            }
            catch
            {
                // A failed post sets both messages. ErrorMessageString hides the form panel, so
                // only the top validation message shows until the component state is reset.
                HasErrorOccurred = true;
                ErrorMessageString = "Ett fel uppstod vid hämtning av data. Försök igen senare eller kontakta supporten.";
                InsuranceErrorMessage = "Ett tekniskt fel har inträffat, var vänlig försök om en stund igen eller kontakta kundtjänst";
                isProcessing = false;
            }

        }

        /// <summary>
        /// Builds a red information box with an error icon. The message is cast to MarkupString, so
        /// HTML in it is rendered and not escaped.
        /// </summary>
        private RenderFragment ErrorMessage(string ErrorMessage) => __builder2 =>
        {
            __builder2.OpenComponent<Components.Prinoria.Component.Layout.Container>(87);
            __builder2.AddAttribute(88, "UserClasses", "mt-20 information-message-container message-type-error red-bg");
            __builder2.AddAttribute(89, "ChildContent",((RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<Title>(90);
                __builder3.AddAttribute(91, "MarginBottomStyle", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.TitleMarginBottomStyle.none));
                __builder3.AddAttribute(92, "IconStyle", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Models.ComponentStyles.GetIconClassName("message-type-error")));
                __builder3.AddAttribute(93, "TitleText", ((RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<Components.Prinoria.Component.Layout.FontType>(94);
                    __builder4.AddAttribute(95, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Models.FontStyle.paragraph));
                    __builder4.AddAttribute(96, "ChildContent", ((RenderFragment)(__builder5 =>
                    {
                        __builder5.AddContent(97, (MarkupString)ErrorMessage);
                    })
                    ));
                    __builder4.CloseComponent();
                })
                ));
                __builder3.CloseComponent();
            }))
            );
            __builder2.CloseComponent();
            // The trailing newline keeps spacing the same where the fragment is inserted inline.
            __builder2.AddMarkupContent(98, "\r\n");
        };
    }
}
