// Stands in for the maker's web library MeldaRelWebCore (not available): SerializeStringEscapes.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MeldaRelWebCore {
	///<summary>The web service's reply carries its serialized result as the text of an XML node. Characters that XML 1.0 cannot carry
	///(control characters other than tab, line feed and carriage return) are written there as a literal reference "&amp;#xHH;", which
	///reaches the app as the text "&#xHH;" once the XML is read. ReplaceEscapes turns those back into the characters.</summary>
	public static class SerializeStringEscapes {
		private static readonly Regex _regexEscape=new Regex("&#x([0-9A-Fa-f]{1,4});");

		///<summary>Returns the text with each escaped character put back. Null stays null.</summary>
		public static string ReplaceEscapes(string text) {
			if(text==null) {
				return null;
			}
			return _regexEscape.Replace(text,m => ((char)int.Parse(m.Groups[1].Value,NumberStyles.HexNumber)).ToString());
		}
	}
}
