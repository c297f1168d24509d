/*
 * Formats a birth date with the age appended, and blanks dates before 1880 as unset.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
	public class BirthdayAgeDisplayConverter : ODConverterAbs {

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is DateTime)){
				throw new Exception("Did not pass a DateTime into BirthdayAgeDisplayConverter.");
			}
			DateTime patBirthday=(DateTime)value;
			if(patBirthday.Year<1880) {
				return "";
			}
			// Gives the culture's short date followed by GetAge's result and " y" in parentheses.
			return string.Format("{0} ({1} y)",patBirthday.ToShortDateString(),patBirthday.GetAge());
		}
	}
}
