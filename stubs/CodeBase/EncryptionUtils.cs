// Stands in for the maker's CodeBase library (not available): EncryptionUtils, one-way hashes of secrets such as PINs.
// The callers reach it through the namespace PritaVia.Base.
using System;
using System.Security.Cryptography;
using System.Text;

namespace PritaVia.Base {
	public static class EncryptionUtils {
		///<summary>The SHA-512 hash of the text's UTF-8 bytes, as hexadecimal.</summary>
		public static string HashSHA512(string input) {
			using(SHA512 sha = SHA512.Create()) {
				return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
			}
		}

		///<summary>True when input hashes to hashed, a hash made by HashSHA512. No input matches nothing.</summary>
		public static bool IsInputMatch(this string input, string hashed) {
			if(input == null || hashed == null) {
				return false;
			}
			return string.Equals(HashSHA512(input), hashed, StringComparison.OrdinalIgnoreCase);
		}
	}
}
