/*
 * Formats an appointment as the short date of its AptDateTime by passing it to
 * ToShortDateConverter, so years below ODBase.DATE_YEAR_1880 come back blank; a null value gives
 * null and a non-AppointmentX throws.
 */
using System;
using System.Globalization;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared {
    public class ApptDateTimeConverter : ODConverterAbs {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
            if(value == null) {
                return null;
            }

            AppointmentX apt = value as AppointmentX;
            if(apt == null) {
                throw new Exception("Did not pass a AppointmentX into ApptDateTimeConverter.");
            }

            // Completed appointments and patient notes show an empty string instead of a date.
            if(apt.Status == AptStatus.Complete || apt.Status == AptStatus.PtNote) {
                return "";
            }

            return new ToShortDateConverter().Convert(apt.AptDateTime, typeof(string), null, culture);
        }
    }
}
