/*
 * Drives a type-ahead model search for one field. PerformLookupWithText queries
 * ProductStart.ModelSearch once the text reaches three characters, keeps the results, and may fill
 * Input.value from a preselected or sole match. The dropdown handler and UpdateValue write a
 * chosen model number back into Input.value. The validity flags read the field's error description
 * and its current value.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class LookupFunction
    {
        protected List<ObjectModel> Results { get; set; } = new List<ObjectModel>();
        /// <summary>
        /// Text of the latest search started. New text is compared against it to skip repeat
        /// searches, and it is reset to this same initial value when the box is cleared.
        /// </summary>
        private string lastQuery { get; set; } = "QWERTYU";
        protected string SelectedModelNo { get; set; }
        /// <summary>
        /// Last space-separated word of the field description, e.g. "Search car model" gives
        /// "model".
        /// </summary>
        protected string NotFoundText => input.description.Split(" ").Last();

        protected void UpdateValue(ObjectModel obj) 
        {
            Input.value = obj.modelno.ToString();
            this.ProductStart.CheckForMandatoryError(Input);
            UpdateParent();
        }

        protected async Task<string> PerformLookupWithText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                lastQuery = "QWERTYU";
                Input.value = "";
                Results = new List<ObjectModel>();
                SelectedModelNo = string.Empty; // reset selected value on blank search
            }
            else
            {
                // Text of one or two characters, or text identical to the last search, returns
                // without querying, e.g. "ab" or a repeated "abc".
                if (text.Length < 3 || text == lastQuery)
                {
                    return text;
                }

                lastQuery = text;
                var newResults = await ProductStart.ModelSearch(lastQuery);
                // Another call may have overwritten lastQuery while this search awaited. These
                // results are then stale and dropped, and the newer query text is returned.
                if (text != lastQuery)
                {
                    return lastQuery;
                }

                Results = newResults;
                if (!string.IsNullOrEmpty(SelectedModelNo) && Results.Any(r => r.modelno.ToString() == SelectedModelNo))
                {
                    // if we have a preselected value and it exists in the results, show it as the text input value.
                    Input.value = SelectedModelNo;
                }
                else if (Results.Count == 1)
                {
                    // if there is only one search result, show its model no as the search string.
                    Input.value = Results.First().modelno.ToString();
                }
                StateHasChanged();
            }
            return lastQuery;
        }

        protected void OnDropdownItemSelected(string selectedModelNo)
        {
            SelectedModelNo = selectedModelNo;
            Input.value = selectedModelNo;
            StateHasChanged();
        }

        public bool isValid => !this.hasErrorDescription;
        public bool hasErrorDescription => !string.IsNullOrEmpty(Input.InputField.errordescription);
        public bool hasValue => !string.IsNullOrEmpty(Input.value);
    }
}
