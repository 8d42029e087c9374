/*
 * Lets the user choose one lookup value for a product-start input. The selection is stored in
 * Input.value and passed to ProductStart.CheckForMandatoryError before the parent is updated.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Text.Json;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class LookupValues : ProductStartComponentBase
    {
        /// <summary>
        /// The input counts as valid exactly when its field has no error description.
        /// </summary>
        public bool isValid => !hasErrorDescription;
        public bool hasErrorDescription => !string.IsNullOrEmpty(Input.InputField.errordescription);

        protected MarkupString ErrorMessage { get; set; }

        private bool hasFocus { get; set; } = false;


        protected void OnValueSelected(Lookupvalue sel)
        {
            Input.value = sel.value;
            ProductStart.CheckForMandatoryError(Input);
            UpdateParent();
        }
    }
}
