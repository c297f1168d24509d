using System;
using System.Globalization;
using PritaVia.Base;

namespace PritaVia.Shared {
	///<summary>True when the text is neither null nor empty (shows a view only when it has text).</summary>
	public class StringIsNotNullOrEmptyConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return !string.IsNullOrEmpty(value as string);
		}
	}
}
