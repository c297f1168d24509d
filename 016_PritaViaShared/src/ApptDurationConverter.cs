/*
 * Turns an appointment into its duration in minutes for display. When there is no appointment or
 * the duration is zero, it falls back to a default string, which the binding parameter can
 * override.
 */
using CodeBase;
using PritaVia.Base;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared
{
	public class ApptDurationConverter : ODConverterAbs
	{
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string defReturn = "";
            // Any string parameter replaces the empty default, including for the null and zero
            // cases below.
            if (parameter != null && parameter is string param)
            {
                defReturn = param;
            }
			if (value == null)
            {
                return defReturn;
            }
            if (!(value is AppointmentX appt))
            {
                throw new Exception("Did not pass a AppointmentX into ApptDurationConverter.");
            }
            if (appt.AppointmentDuration == 0)
            {
                return defReturn;
            }
            // A duration of 45 gives "45min", with no space before the unit.
            return appt.AppointmentDuration.ToString() + "min";
		}
	}
}
