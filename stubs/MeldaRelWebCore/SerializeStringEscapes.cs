// Stands in for the maker's web library MeldaRelWebCore (not available): SerializeStringEscapes, which undoes the escapes
// that the office's web service puts in the text of its replies.
using System.Text.RegularExpressions;

namespace MeldaRelWebCore {
	public static class SerializeStringEscapes {
		///<summary>The text with each XML character reference left in it (&amp;lt; &amp;gt; &amp;amp; &amp;quot; &amp;apos;,
		///&amp;#NN; and &amp;#xNN;) replaced by its character. null stays null.</summary>
		public static string ReplaceEscapes(string text) {
			if(text == null) {
				return null;
			}
			return Regex.Replace(text, "&(lt|gt|amp|quot|apos|#[0-9]+|#x[0-9a-fA-F]+);", m => {
				string name = m.Groups[1].Value;
				switch(name) {
					case "lt": return "<";
					case "gt": return ">";
					case "amp": return "&";
					case "quot": return "\"";
					case "apos": return "'";
				}
				int code = name.StartsWith("#x") ? System.Convert.ToInt32(name.Substring(2), 16) : int.Parse(name.Substring(1));
				return char.ConvertFromUtf32(code);
			});
		}
	}
}
