using System.Linq;

namespace PritaVia.Base {
	///<summary>The text must not be null or empty.</summary>
	public class IsNotNullOrEmptyRule : IValidationRule<string> {
		public string ValidationMessage { get; set; }

		public IsNotNullOrEmptyRule(string validationMessage) {
			ValidationMessage=validationMessage;
		}

		public bool IsValid(string value) {
			return !string.IsNullOrEmpty(value);
		}
	}

	///<summary>A new password must be strong: at least 8 characters, with an upper-case letter, a lower-case letter and a digit.</summary>
	public class IsStrongPasswordRule : IValidationRule<string> {
		public const int MinLength=8;

		public string ValidationMessage { get; set; }

		public IsStrongPasswordRule(string validationMessage=null) {
			ValidationMessage=validationMessage
				?? $"Password must be at least {MinLength} characters and contain an upper-case letter, a lower-case letter and a number.";
		}

		public bool IsValid(string value) {
			return value!=null
				&& value.Length>=MinLength
				&& value.Any(char.IsUpper)
				&& value.Any(char.IsLower)
				&& value.Any(char.IsDigit);
		}
	}
}
