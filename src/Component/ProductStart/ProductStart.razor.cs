/*
 * Code-behind for a sale-process start form: it builds the list of inputs, fills in defaults, and
 * keeps the error text shown on each field. When a Saleprocess with a new salesprocessno arrives,
 * OnParametersSetAsync rebuilds Inputs sorted by sortorder, presets values, applies URL query
 * values and reports the list through OnValuesChanged. Error text is stored on the InputField
 * objects themselves. It is written from three places: the WinsureErrors setter,
 * CheckForMandatoryErrors and CheckForMandatoryError.
 */
using System;
using System.Collections.Generic;
using Components.Prinoria.Models;
using System.Linq;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using WinsureLibrary.RestModels.Models;
using System.Linq.Expressions;
using Microsoft.AspNetCore.WebUtilities;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class ProductStart : ComponentBase
    {
        #region injection

        [Inject]
        private NavigationManager navManager { get; set; }
        #endregion

        #region parameters
        /// <summary>
        /// Holds the errors from the last failed CheckForMandatoryErrors call;
        /// CheckForMandatoryError removes entries as those fields get values.
        /// </summary>
        private List<WinsureError> MandatoryErrors { get; set; } = new List<WinsureError>();

        [Parameter]
        public EventCallback<bool> MandatoryChecks { get; set; }
        [Parameter]
        public Saleprocess Saleprocess { get; set; }

        [Parameter]
        public RenderFragment InlineButton { get; set; }

        [Parameter]
        public RenderFragment InlineGdpr { get; set; }

        [Parameter]
        public string Ingress { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = "";


        [Parameter]
        public Func<string, Task<List<ObjectModel>>> ModelSearch { get; set; }


        /// <summary>
        /// Stays null until the first Saleprocess with a new number has been processed; the
        /// WinsureErrors setter and RemoveErrors skip their work while it is null.
        /// </summary>
        public List<InputValue> Inputs { get; set; } 

        [Parameter]
        public int[] CustomSortOrder { get; set; } 

        protected bool _showFull = false;

        [Parameter]
        public bool SmallStart { get; set; } = false;

        /// <summary>
        /// Compared with each incoming salesprocessno so that Inputs is rebuilt only when the
        /// process number changes, not on every parameter set.
        /// </summary>
        private int _currentSaleProcess = 0;

        [Parameter]
        public EventCallback<List<InputValue>> OnValuesChanged { get; set; }

        private List<InputValue> reorderedList { get; set; } = new List<InputValue>();


        private List<WinsureError> _WinsureErrors { get; set; } = new List<WinsureError>();
        [Parameter]
        public List<WinsureError> WinsureErrors
        {
            get
            {
                return _WinsureErrors;
            }
            // When the list is non-empty and Inputs exists, all old descriptions are cleared and
            // each error is joined to inputs by exact fieldname. For example, an error with
            // FieldName "x" sets the MessageText on the input named "x"; errors naming no input
            // are dropped. A null or empty list leaves the current descriptions untouched.
            set
            {
                _WinsureErrors = value;
                if (Inputs != null)
                {
                    if (_WinsureErrors != null && _WinsureErrors.Count() > 0)
                    {
                        RemoveErrors();

                        Inputs.Join(
                                _WinsureErrors, 
                                i => i.InputField.fieldname,
                                e => e.FieldName,
                                (i, e) => new { i, e })
                            .ToList()
                                .ForEach(pair => pair.i.InputField.errordescription = pair.e.MessageText);
                    }
                        
                }
            }
        }

        /// <summary>
        /// Each CustomSortOrder value is joined to the inputs having that sortorder, so the result
        /// follows CustomSortOrder's sequence and omits unlisted sortorders. For example, {3, 1}
        /// yields the sortorder-3 input and then the sortorder-1 input.
        /// </summary>
        private List<InputValue> reOrderedList => CustomSortOrder
            .Join(Inputs, 
                order => order, 
                input => input.InputField.sortorder, 
                (order, input) => input)
            .ToList();
        #endregion

        #region event functions
        /// <summary>
        /// Only expands the form and never collapses it: once _showFull is true, later focus events
        /// are ignored.
        /// </summary>
        private void HandleGotFocus(bool focus)
        {

            if (!_showFull)
            {
                _showFull = focus;
                StateHasChanged();
            }
        }
        #endregion

        /// <summary>
        /// Uses Ingress when it has non-whitespace text, otherwise the sale process name.
        /// </summary>
        protected string PanelHeadingText => String.IsNullOrWhiteSpace(Ingress) ? Saleprocess.name : Ingress;

        protected override Task OnParametersSetAsync()
        {
            if (Saleprocess != null)
            {
                if (Saleprocess.salesprocessno != _currentSaleProcess)
                {
                    // With SmallStart the form starts collapsed until HandleGotFocus expands it.
                    _showFull = !SmallStart;
                    _currentSaleProcess = Saleprocess.salesprocessno;
                    // Runs before the input list is read, so any field it adds to
                    // Saleprocess.input is in place first.
                    CustomDataCheck();
                    Inputs = Saleprocess.GetInputValues
                        .OrderBy(i => i.InputField.sortorder).ToList();

                    var organizationType = Inputs
                        .FirstOrDefault(i => i.InputField.fieldname == "organizationtype" && string.IsNullOrWhiteSpace(i.value));
                    
                    // An empty organizationtype defaults to "P".
                    if (organizationType != null)
                        organizationType.value = "P";

                    // For processes whose lowercased name contains "bil" or "vagn", every empty
                    // field with exactly two lookup values gets its first lookup value
                    // preselected.
                    Inputs
                        .Where(i => i.InputField.lookupvalues.Count() == 2 && String.IsNullOrWhiteSpace(i.value) 
                                    && (Saleprocess.name.ToLower().Contains("bil") || Saleprocess.name.ToLower().Contains("vagn")))
                        .ToList()
                        .ForEach(f => f.value = f.InputField.lookupvalues.FirstOrDefault().value);

                    Inputs
                        .Where(i => i.InputField.fieldname == "salesprocessno")
                        .ToList()
                        .ForEach(f => f.value = Saleprocess.salesprocessno.ToString());

                    // Query-string values are applied last, so they override the defaults set
                    // above. Parameter names are matched to fieldname, so "?x=5" sets the input
                    // named x to "5".
                    Inputs.ForEach(i =>
                    {
                        Uri myUri = new Uri(this.navManager.Uri);
                        var query = QueryHelpers.ParseQuery(myUri.Query);

                        if (query.TryGetValue(i.InputField.fieldname, out var theValue))
                        {
                            i.value = theValue;
                        }

                    });

                    // Not awaited; the parent receives the freshly built list.
                    OnValuesChanged.InvokeAsync(Inputs);
                }
            }
            return base.OnParametersSetAsync();
        }

        private void CustomDataCheck()
        {
            // Appends a mandatory organizationtype field with sortorder 2 and lookup values "C"
            // and "P". It is called only when the process number changes.
            if (IsDrone)
            {
                List<Lookupvalue> values = new List<Lookupvalue> {
                    new Lookupvalue {   value = "C", description="Företag", contentdescription = null, errordescription = null },
                    new Lookupvalue {   value = "P", description="Privat", contentdescription = null, errordescription = null },
                };

                Input input = new Input
                {
                    fieldname = "organizationtype",
                    sortorder = 2,
                    description = "Ägs drönaren av ett företag?",
                    errordescription = "",
                    inputrule = "M",
                    minvalue = "",
                    maxvalue = "",
                    lookupfunction = "",
                    datatype = "string",
                    lookupvalues = values
                };

                Saleprocess.input.Add(input);

            }
        }


        /// <summary>
        /// Blanks every non-empty errordescription in Inputs.
        /// </summary>
        private void RemoveErrors()
        {
            if (Inputs != null)
            {
                Inputs.Where(i => !string.IsNullOrEmpty(i.InputField.errordescription))
                        .ToList()
                        .ForEach(i => i.InputField.errordescription = "");
            }
        }

        /// <summary>
        /// Lets child inputs push changed values up to the parent and then re-render.
        /// </summary>
        public void UpdateValueView()
        {
            OnValuesChanged.InvokeAsync(Inputs);
            StateHasChanged();
        }

        public bool IsDrone => Saleprocess.name.ToLower().Contains("drön");

        /// <summary>
        /// True only for a drone process whose organizationtype value is "C"; false when the field
        /// is missing or the process is not a drone.
        /// </summary>
        public bool IsCompanyDrone
        {
            get
            {
                if (IsDrone)
                {
                    var organizationType = Inputs.FirstOrDefault(i => i.InputField.fieldname == "organizationtype");
                    
                    if (organizationType != null)
                        return organizationType.value == "C";
                }
                
                return false;
            }
        }

        /// <summary>
        /// Returns true when any rule-"M" input is empty; company drone processes skip the check.
        /// On failure, every mandatory field first gets the text, and then the WinsureErrors setter
        /// clears all of them and reapplies it only to the empty ones. For example, with three
        /// mandatory fields and one empty, only the empty one keeps the text. On success, the empty
        /// list passed to the setter leaves descriptions as they were.
        /// </summary>
        public bool CheckForMandatoryErrors()
        {
            if (IsCompanyDrone)
                return false;
            
            // This query is lazy, so Count and Select each re-evaluate it against the current
            // values.
            var errors = Inputs.Where(cv => cv.InputField.inputrule == "M" && (cv.value == "" || cv.value == null));

            if (errors != null && errors.Count() > 0)
            {
                resetMandatoryFields(this.Inputs);
                updateInputs(this.Inputs, "Detta fält är obligatoriskt");
                MandatoryErrors = errors.Select(i => new WinsureError() { FieldName = i.InputField.fieldname, MessageText = i.InputField.errordescription }).ToList();
                WinsureErrors = MandatoryErrors; 
                StateHasChanged();
                return true;
            }

            WinsureErrors = new List<WinsureError>();
            StateHasChanged();
            return false;

        }

        /// <summary>
        /// Returns true whenever a failed check left entries, even if this field is not among them;
        /// in that case its description is set to "".
        /// </summary>
        public bool CheckForMandatoryError(InputValue i)
        {
            if (MandatoryErrors.Count() > 0)
            {
                var field = MandatoryErrors.Where(e => e.FieldName.ToLower() == i.InputField.fieldname.ToLower());
                var description = "";

                // Shows the mandatory text while this field is among the errors and still empty;
                // once it has a value its entry is removed and the text is cleared.
                if (field.Count() != 0 && (i.value == "" || i.value == null))
                {
                    description = "Detta fält är obligatoriskt";
                }
                else
                {
                    // When the field is not listed, FirstOrDefault gives null and Remove removes
                    // nothing.
                    this.MandatoryErrors.Remove(field.FirstOrDefault());
                }
                updateInput(i, description);
                return true;
            }
            return false;
        }

        private void resetMandatoryFields(List<InputValue> inputs)
        {
            updateInputs(inputs, "");
        }

        private void updateInputs(List<InputValue> inputs, string updatevalue)
        {
            inputs.Where(i => i.InputField.inputrule == "M").ToList().ForEach(i => i.InputField.errordescription = updatevalue);
        }

        private void updateInput(InputValue input, string updatevalue)
        {
            // Updates the entries of Inputs that Equals reports as matching the given input.
            Inputs.Where(i => i.Equals(input))
                        .ToList()
                        .ForEach(i => i.InputField.errordescription = updatevalue);
        }

        /// <summary>
        /// A company drone shows the button before the GDPR fragment; other processes show the GDPR
        /// fragment first. The GDPR fragment appears only once the form is expanded, and the
        /// counter gives each added fragment its own sequence number.
        /// </summary>
        private RenderFragment StartObjects => builder =>
        {
            int i = 0;

            if (IsCompanyDrone)
            {
                if (InlineButton != null)
                {
                    builder.AddContent(i++, InlineButton);
                }

                if (_showFull && InlineGdpr != null)
                {
                    builder.AddContent(i++, InlineGdpr);
                }
            }
            else
            {
                if (_showFull && InlineGdpr != null)
                {
                    builder.AddContent(i++, InlineGdpr);
                }

                if (InlineButton != null)
                {
                    builder.AddContent(i++, InlineButton);
                }
            }
        };
    }
}
