using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Base {
	///<summary>A text field of a view model (user name, password, PIN ...) with the rules that it must meet. Validate fills Errors with the
	///message of each rule that the value breaks.</summary>
	public class ValidatableString : IValidity {
		public string Value { get; set; }

		public List<IValidationRule<string>> Validations { get; }=new List<IValidationRule<string>>();

		public List<string> Errors { get; }=new List<string>();

		public bool IsValid { get; set; }=true;

		///<summary>Checks the value against every rule; Errors then holds the messages of the rules broken, in the order the rules were added.</summary>
		public bool Validate() {
			Errors.Clear();
			Errors.AddRange(Validations.Where(x => !x.IsValid(Value)).Select(x => x.ValidationMessage));
			IsValid=(Errors.Count==0);
			return IsValid;
		}

		///<summary>Validate under the name that the check-in pages call: the errors of the last check are cleared, then the value is checked again.</summary>
		public bool ClearAndValidate() {
			return Validate();
		}
	}
}
