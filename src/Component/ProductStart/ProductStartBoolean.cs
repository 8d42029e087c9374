/*
 * A toggle input that stores "true" or "false" as text in Input.value. A click expands the form,
 * flips the value and notifies the parent; an empty value is set to "false" at initialization.
 */
using System.Threading.Tasks;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;


namespace Components.Prinoria.Component.ProductStart 
{
    public partial class ProductStartBoolean: ProductStartComponentBase
    {     
        protected MarkupString ErrorMessage { get; set; }
        
        public string SelectedValue => "true";
        public string UnselectedValue => "false";

        public bool isValid => !hasErrorDescription;
        public bool hasErrorDescription => !string.IsNullOrEmpty(Input.InputField.errordescription);

        /// <summary>
        /// The comparison ignores case, so "True" counts as selected.
        /// </summary>
        public bool IsSelected => Input.value.Equals(SelectedValue, System.StringComparison.InvariantCultureIgnoreCase);

        public bool hasValue => !string.IsNullOrEmpty(Input.value);

        protected void OnClick()
        {
            HandleGotFocus(true);
            // Any value other than "true" in any case flips to "true".
            Input.value = IsSelected ? UnselectedValue : SelectedValue;
            UpdateParent();
        }

        protected override Task OnInitializedAsync()
        {
            if (string.IsNullOrWhiteSpace(Input.value))
                Input.value = "false";

            return base.OnInitializedAsync();
        }
    }

}
