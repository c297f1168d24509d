using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    /// <summary>Does not return anything at midnight.</summary>
    public class ToShortTimeBlankMidnightConverter : ODConverterAbs {
        ///<summary>Does not return anything at midnight.</summary>
        public override object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
            String behaviorText = "";
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            if(value == null) {
                return behaviorText;
            }

            if(!(value is DateTime)) {
                throw new Exception("Did not pass a DateTime into ToShortTimeBlankMidnightConverter.");
            }

            DateTime time = (DateTime)value;
            // Years before 1880 are treated as no date and show the fallback.
            if(time.Year < ODBase.DATE_YEAR_1880) {
                return behaviorText; //Return empty string when DateTime is non existent(0001).
            }

            // An exact midnight means a date with no time set, so the fallback is shown; seconds
            // are not checked.
            if(time.Hour == 0 && time.Minute == 0) {//if time is midnight
                return behaviorText;
            }

            return time.ToShortTimeString();
        }
    }
}
