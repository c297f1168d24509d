// Stands in for the maker's CodeBase library (not available): PhoneNumberUtils, phone numbers as text messages need them.
// A number with its country code is the North American one: 1 and ten digits. The callers reach it through the
// namespace PritaVia.Base.
using CodeBase;
using System.Linq;

namespace PritaVia.Base {
	public static class PhoneNumberUtils {
		private const string PHONE_CHARS = "0123456789+-(). ";

		///<summary>With enforceCountryCode, true when the number is ten digits, or 1 and ten digits. Otherwise true when the
		///text could be (part of) a phone number: it has a digit and nothing but digits, spaces and + - ( ) .</summary>
		public static bool IsValidPhoneNumber(string phoneNumber, bool enforceCountryCode = false) {
			if(string.IsNullOrWhiteSpace(phoneNumber) || phoneNumber.Any(x => !PHONE_CHARS.Contains(x))) {
				return false;
			}
			string digits = phoneNumber.StripNonDigits();
			if(!enforceCountryCode) {
				return digits.Length > 0;
			}
			return digits.Length == 10 || (digits.Length == 11 && digits[0] == '1');
		}

		///<summary>The digits of the number, e.g. "5035551234". With enforceCountryCode a ten-digit number gets the country
		///code in front: "15035551234". "" for null.</summary>
		public static string FormatPhoneNumber(string phoneNumber, bool enforceCountryCode = false) {
			string digits = phoneNumber.StripNonDigits();
			if(enforceCountryCode && digits.Length == 10) {
				return "1" + digits;
			}
			return digits;
		}

		///<summary>True when the digits typed in searchText stand somewhere in phoneNumber's digits.</summary>
		public static bool IsPhoneNumberMatch(string searchText, string phoneNumber) {
			string digitsSearch = searchText.StripNonDigits();
			return digitsSearch.Length > 0 && phoneNumber.StripNonDigits().Contains(digitsSearch);
		}
	}
}
