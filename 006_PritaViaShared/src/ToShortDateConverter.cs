/*
 * Formats a DateTime with the current culture's short date pattern and ignores the culture
 * argument. Years below ODBase.DATE_YEAR_1880 give an empty string, and non-DateTime values,
 * including null, throw.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    public class ToShortDateConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(!(value is DateTime)) {
                throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
            }

            DateTime date = (DateTime)value;
            if(date.Year < ODBase.DATE_YEAR_1880) {
                return ""; //Return empty string when DateTime is non existent(0001).
            }
            return date.ToShortDateString();
        }
    }
}
