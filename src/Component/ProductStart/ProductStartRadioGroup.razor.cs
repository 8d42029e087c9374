/*
 * Shows a lookup value list as radio options; each selection stores the chosen value on Input,
 * asks ProductStart to recheck the mandatory rule, then calls UpdateParent.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart
{
	public partial class ProductStartRadioGroup : ProductStartComponentBase
	{
		protected MarkupString ErrorMessage { get; set; }

		private Lookupvalue _selectedValue;


		private bool hasErrorDescription => !string.IsNullOrEmpty(this.Input.InputField.errordescription);

		private bool hasValue =>
			!string.IsNullOrEmpty(Input.value) && !string.IsNullOrEmpty(_selectedValue?.value);

		private bool PassedMandatoryCheck =>
			!string.IsNullOrEmpty(_selectedValue?.value) && hasValue;

		private bool isValid => !hasErrorDescription;


		public Lookupvalue SelectedValue
		{
			get
			{
				if (!IsMandatory)
				{
					// An optional field with nothing chosen falls back to the first entry of
					// input.lookupvalues, or null if that list is empty; a mandatory one stays
					// null until picked.
					return _selectedValue ?? input.lookupvalues.FirstOrDefault();
				}

				return _selectedValue;   
			}
			set
            {
				_selectedValue = value;
            }
		}



		/// <summary>
		/// Rebuilt from input.lookupvalues on every read, with each entry's description as its
		/// text.
		/// </summary>
		private List<Option<Lookupvalue>> Options => input.lookupvalues.Select(l => new Option<Lookupvalue>()
		{
			Text = l.description,
			Label = null,
			Value = l
		}).ToList();


		protected void Changed(Lookupvalue selected)
		{
			Console.WriteLine("changed");
			HandleGotFocus(true);

			SelectedValue = selected;
			// Set before CheckForMandatoryError so the check sees the new choice.
			Input.value = selected.value;

			this.ProductStart.CheckForMandatoryError(Input);
			UpdateParent();


		}
	}
}
