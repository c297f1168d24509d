using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    public class ToLongDateConverter : ODConverterAbs {
        //Converts dateTime to a long format.
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            // The type check comes before the fallback is read, so null throws here instead of
            // returning the fallback.
            if(!(value is DateTime)) {
                throw new Exception("Did not pass a DateTime into ToLongDateConverter.");
            }

            String behaviorText = "";
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            DateTime date = (DateTime)value;
            if(date.Year < ODBase.DATE_YEAR_1880) {
                return behaviorText; //Return empty string when DateTime is non existent(0001).
            }
            // The format string is fixed and does not follow the culture argument.
            return date.ToString("MMMM dd, yyyy hh:mm tt");//Example: February 10, 2015 12:00 PM
        }
    }
}
