using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    public class BirthdayAgeDisplayConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(!(value is DateTime)) {
                throw new Exception("Did not pass a DateTime into BirthdayAgeDisplayConverter.");
            }
            DateTime date = (DateTime)value;
            // A default DateTime (year 0001) means no birthday, so nothing is shown instead of an
            // age.
            if(date.Year < ODBase.DATE_YEAR_1880) {
                return ""; //Return empty string when DateTime is non existent(0001). Does not show anything if no birthday.
            }
            // Example: a birthday ten years before today displays as the short date followed by
            // "(10 y)".
            return string.Format("{0} ({1} y)", date.ToShortDateString(), date.GetAge());
        }
    }
}
