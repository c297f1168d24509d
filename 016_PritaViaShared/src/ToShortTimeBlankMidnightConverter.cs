/*
 * Formats a time of day, showing a default instead for null, for dates before 1880 and for
 * midnight.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class ToShortTimeBlankMidnightConverter : ODConverterAbs
	{
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string defReturn="";
            // A string parameter replaces the empty default in all three fallback cases.
            if (parameter != null && parameter is string param) {
                defReturn = param;
			}
			if (value==null) {
				return defReturn;
			}
			if(!(value is DateTime)) {
				throw new Exception("Did not pass a DateTime into ToShortTimeBlankMidnightConverter.");
			}
			DateTime oldTime=(DateTime)value;
			if(oldTime.Year<1880) {
				return defReturn;//looks better for blank dates
			}
			// Only the hour and minute are checked, so 00:00:30 also counts as midnight. A time
			// stored as midnight is treated as having no time.
			if(oldTime.Hour==0 && oldTime.Minute==0){
				return defReturn;
			}
			return oldTime.ToShortTimeString();
		}
	}
}
