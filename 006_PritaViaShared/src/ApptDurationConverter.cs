/*
 * Shows an appointment's length as minutes text, so 30 becomes "30min". A null value or a zero
 * duration returns the string parameter, or an empty string, and any other value type throws.
 */
using System;
using System.Globalization;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared {
    public class ApptDurationConverter : ODConverterAbs {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
            String behaviorText = "";
            // A parameter that is not a string is ignored, which keeps the empty fallback.
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            if(value == null) {
                return behaviorText;
            }

            AppointmentX apt = value as AppointmentX;
            if(apt == null) {
                throw new Exception("Did not pass a AppointmentX into ApptDurationConverter.");
            }

            if(apt.AppointmentDuration == 0) {//If there is no Length of the appointment. 
                return behaviorText;
            }
            return (apt.AppointmentDuration.ToString()) + "min";
        }
    }
}
