using System;

namespace PritaVia.Base {
	///<summary>The value must be given: not null, and for text not empty or only spaces.</summary>
	public class RequiredValidator : ValidatorBase, IValidator {
		public RequiredValidator() : base("This field is required.") {
		}

		public bool IsValid(object value) {
			if(value is string str) {
				return !string.IsNullOrWhiteSpace(str);
			}
			return value!=null;
		}
	}

	///<summary>Text, when given, must be a whole number. Empty text passes (RequiredValidator checks for that).</summary>
	public class StringIsIntValidator : ValidatorBase, IValidator {
		public StringIsIntValidator() : base("Must be a whole number.") {
		}

		public bool IsValid(object value) {
			string str=value?.ToString();
			return string.IsNullOrWhiteSpace(str) || int.TryParse(str.Trim(),out _);
		}
	}

	///<summary>The value must be true (a switch that must be turned on).</summary>
	public class IsTrueValidator : ValidatorBase, IValidator {
		public bool IsValid(object value) {
			return value is bool isTrue && isTrue;
		}
	}

	///<summary>The value must be false (a signature pad's IsBlank: the pad must be signed).</summary>
	public class IsFalseValidator : ValidatorBase, IValidator {
		public bool IsValid(object value) {
			return value is bool isTrue && !isTrue;
		}
	}
}
