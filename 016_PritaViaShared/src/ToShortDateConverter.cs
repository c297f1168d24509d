/*
 * Holds three date formatters that differ only in output format. Each one throws for input that is
 * not a DateTime and gives blank text for years before 1880, which stand for unset dates.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
	public class ToShortDateConverter : ODConverterAbs {
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is DateTime)){
				throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
			}
			DateTime antiqueDate=(DateTime)value;
			if(antiqueDate.Year<1880){
				return "";//looks better for blank dates
			}
			// Uses the current thread culture, not the culture argument.
			return antiqueDate.ToShortDateString();
		}
	}
	/// <summary>
	/// Produces a compact date in the binding's culture.
	/// </summary>
	public class ToShorterDateConverter : ODConverterAbs {
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is DateTime)){
				throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
			}
			DateTime antiqueDate=(DateTime)value;
			if(antiqueDate.Year<1880){
				return "";//looks better for blank dates
			}
			// "y" is the year without its century and without padding, so a year ending in 05
			// shows as 5. The "/" becomes the culture's date separator.
			return antiqueDate.ToString("M/d/y",culture);
		}
	}
	/// <summary>
	/// Month and year only, with no day.
	/// </summary>
	public class ToShortDateMonthYearConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(!(value is DateTime)){
				throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
			}
			DateTime antiqueDate=(DateTime)value;
			if(antiqueDate.Year<1880){
				return "";//looks better for blank dates
			}
			// "yyy" pads the year to at least three digits, so four-digit years show in full.
			return antiqueDate.ToString("M/yyy",culture);
		}
	}
}
