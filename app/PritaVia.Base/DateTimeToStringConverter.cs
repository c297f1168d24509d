using System;
using System.Globalization;

namespace PritaVia.Base {
	///<summary>A date as text in the format before '|' in the parameter; the text after '|' stands for no date.</summary>
	public class DateTimeToStringConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			string[] arrayParts=(parameter as string ?? "").Split('|');
			string textNoDate=arrayParts.Length>1 ? arrayParts[1] : "";
			if(!(value is DateTime date) || date==DateTime.MinValue) {
				return textNoDate;
			}
			return date.ToString(arrayParts[0]=="" ? "d" : arrayParts[0],culture);
		}
	}
}
