namespace PritaVia.Base {
	public static class LocalizeExtensions {
		///<summary>The text in the device's language. The app holds its texts in English alone, so it is the text itself, with its line breaks: a
		///"$n" in the text breaks the line there (e.g. a title of two lines).</summary>
		public static string Localize(this string text) {
			return text.Replace("$n","\n");
		}
	}
}
