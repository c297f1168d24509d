/*
 * Formats a DateTime as short time text using the current culture, not the culture argument. Null
 * returns the string parameter or an empty string, and any other non-DateTime throws. There is no
 * minimum-year check here.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    public class ToShortTimeConverter : ODConverterAbs {
        public override object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
            String behaviorText = "";
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            if(value == null) {
                return behaviorText;
            }

            if(!(value is DateTime)) {
                throw new Exception("Did not pass a DateTime into ToShortTimeConverter.");
            }

            return ((DateTime)value).ToShortTimeString();
        }
    }
}
