/*
 * Formats a date and time in long form, showing a default for dates before 1880.
 */
using System;
using System.Globalization;
using PritaVia.Base;

namespace PritaVia.Shared {
    public class ToLongDateConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture){
            // The type check comes before reading the parameter, so a null value throws rather
            // than showing the default.
            if(!(value is DateTime)){
                throw new Exception("Did not pass a DateTime into ToLongDateConverter.");
            }
            string defReturn="";
			if(parameter!=null && parameter is string param) {
				defReturn=param;
			}
            DateTime antiqueDate=(DateTime)value;
            if(antiqueDate.Year<1880){
                return defReturn;//looks better for blank dates
            }
            // Gives the full month name, a two-digit day, a four-digit year, and 12-hour time with
            // AM/PM. It uses the current culture, since none is passed.
            return antiqueDate.ToString("MMMM dd, yyyy hh:mm tt");
		}
	}
}
