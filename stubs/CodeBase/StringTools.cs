// Stands in for the maker's CodeBase library (not available): StringTools, text helpers for showing contact details in
// part and for phone numbers.
using System.Linq;

namespace CodeBase {
	public static class StringTools {
		///<summary>The email with its name hidden but the first letter, e.g. "j***@example.com"; "" when there is none.</summary>
		public static string MaskEmail(string email) {
			if(string.IsNullOrWhiteSpace(email)) {
				return "";
			}
			int indexAt = email.IndexOf('@');
			if(indexAt <= 0) {
				return new string('*', email.Length);
			}
			return email.Substring(0, 1) + new string('*', indexAt - 1) + email.Substring(indexAt);
		}

		///<summary>The phone number with all digits hidden but the last four, e.g. "(***) ***-1234"; "" when there is none.</summary>
		public static string MaskPhoneNumber(string phone) {
			if(string.IsNullOrWhiteSpace(phone)) {
				return "";
			}
			int countDigits = phone.Count(char.IsDigit);
			int indexDigit = 0;
			return new string(phone.Select(x => char.IsDigit(x) && indexDigit++ < countDigits - 4 ? '*' : x).ToArray());
		}

		///<summary>True when the text is null or "".</summary>
		public static bool IsNullOrEmpty(this string text) {
			return string.IsNullOrEmpty(text);
		}

		///<summary>The digits of the text only, e.g. "5035551234" for "(503) 555-1234"; "" for null.</summary>
		public static string StripNonDigits(this string text) {
			return new string((text ?? "").Where(char.IsDigit).ToArray());
		}
	}
}
