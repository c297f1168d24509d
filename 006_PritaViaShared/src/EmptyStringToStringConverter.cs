using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    /// <summary>Returns the parameter text, or a blank, if value is null or empty.</summary>
    public class EmptyStringToStringConverter : ODConverterAbs {
        /// <summary>Returns the parameter text, or a blank, if value is null or empty.</summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The default fallback is a single space rather than an empty string.
            String behaviorText = " ";
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            if(value == null) {
                return behaviorText;
            }
            string strVal = value as string;
            // A non-null value that is not a string throws rather than being displayed.
            if(strVal == null) {
                throw new Exception("Did not pass a String into EmptyStringToStringConverter.");
            }
            if(strVal == "") {
                return behaviorText;
            }
            return strVal;
        }
    }
}
