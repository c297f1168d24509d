/*
 * Passes a radio group only when at least one button is selected. Null fails, an empty button list
 * fails, and a value of any other type throws.
 */
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Checkin;

namespace PritaVia.Shared {
	public class RadioGroupValidator:ValidatorBase, IValidator {
		public RadioGroupValidator() : base("Please select one.") { }

		public bool IsValid(object value) {
			if(value is null) {
				return false;
			}
			if(value is SheetVM.RadioGroupBindable radioGroup) {
				return radioGroup.ListRadioButtons.Any(x => x.IsSelected);
			}
			else {
				throw new System.Exception("RadioGroupValidator requires a RadioGroupBindable.");
			}
		}
	}
}
