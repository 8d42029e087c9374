/*
 * Maps a company-ownership checkbox to the input value, "C" when checked and "P" when not. The
 * label depends on whether the product is a drone.
 */
using Microsoft.AspNetCore.Components;
using System.Text.Json;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class OrganizationType : ProductStartComponentBase
    {
        private string CheckboxLabel
            => ProductStart.IsDrone
            ? "Drönaren ägs av ett företag"
            : "Fordonet ägs av ett företag";

        private Selectable selectable { get; set; }

        protected bool IsSelected
        {
            get => Input.value == "C";
            set
            {
                var newValue = value ? "C" : "P";
                // Focus, the new value and the parent update happen only on a real change, so
                // setting the same state again does nothing.
                if (Input.value != newValue)
                {
                    HandleGotFocus(true);
                    Input.value = newValue;
                    UpdateParent();
                }
            }
        }
    }
}
