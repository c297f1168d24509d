/*
 * Formats a DateTime as a short time, or shows a default for null.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class ToShortTimeConverter : ODConverterAbs
	{
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string defReturn="";
            // A string parameter replaces the empty default that is shown for null.
            if (parameter != null && parameter is string param) {
                defReturn = param;
			}
			if (value==null) {
				return defReturn;
			}
			if(!(value is DateTime)) {
				throw new Exception("Did not pass a DateTime into ToShortTimeConverter.");
			}
            // Unlike the date converters, there is no check for years before 1880. It uses the
            // current culture rather than the culture argument.
            return ((DateTime)value).ToShortTimeString();
		}
	}
}
