using PritaVia.Base;
using static PritaVia.Shared.Controls.RadioGroupSheet;
using static PritaVia.Shared.eClipboard.Patient.SheetVM;
using RenneRen;
using System;
using System.Linq;

namespace PritaVia.Shared
{
	/// <summary>
	/// Checks that a choice question on a patient form has an answer, showing "Please select one."
	/// when it does not.
	/// </summary>
	public class RadioGroupValidator : ValidatorBase, IValidator
	{
		/// <summary>
		/// At least one radio button must be selected for this validator to return true
		/// </summary>
		public RadioGroupValidator() : base("Please select one.") { }

		public bool IsValid(object value)
		{
			// Null counts as unanswered rather than as an error.
			if (value == null)
			{
				return false;
			}
			if (value is RadioGroupBindable radioGroupBindable)
			{
				// An empty button list gives false.
				return radioGroupBindable.ListRadioButtons.Any(x => x.IsSelected);
			}
			//The older check-in's sheets (part 004's copy of this validator).
			if(value is Checkin.SheetVM.RadioGroupBindable radioGroup) {
				// One selected button is enough to pass; an empty list fails.
				return radioGroup.ListRadioButtons.Any(x => x.IsSelected);
			}
			// Any value other than null or a RadioGroupBindable throws, so a wrong binding fails
			// loudly instead of passing validation.
			throw new Exception("RadioGroupValidator requires a RadioGroupBindable.");
		}
	}
}
