/*
 * Checks that a radio group has at least one selected button.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient.SheetVM;
using System;
using System.Linq;

namespace PritaVia.Shared {
	public class RadioGroupValidator : ValidatorBase, IValidator {

		public RadioGroupValidator() : base("Please select one.") {

		}

		/// <summary>
		/// Null is invalid; a value of any other type than RadioGroupBindable throws instead of
		/// returning false.
		/// </summary>
		public bool IsValid(object value) {
			if(value==null) {
				return false;
			}
			if(value is RadioGroupBindable radioGroup) {
				return radioGroup.ListRadioButtons.Any(x => x.IsSelected);
			}
			throw new Exception($"{nameof(RadioGroupValidator)} requires a {nameof(RadioGroupBindable)}.");
		}
	}
}
