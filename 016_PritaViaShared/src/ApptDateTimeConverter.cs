/*
 * Turns an appointment into short-date text. Null input gives null, broken or unscheduled-list
 * appointments give blank text, and anything other than an AppointmentX throws.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using Xamarin.Forms;
using RenneRen;

namespace PritaVia.Shared
{
	public class ApptDateTimeConverter : ODConverterAbs
	{
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}
            if (!(value is AppointmentX appt))
            {
                throw new Exception("Did not pass a AppointmentX into ApptDateTimeConverter.");
            }
            if (appt.Status == AptStatus.Broken || appt.Status == AptStatus.UnschedList)
            {
                return "";
            }
            // Delegates to ToShortDateConverter, so an appointment dated before 1880 also comes
            // back blank.
            return new ToShortDateConverter().Convert(appt.AptDateTime, typeof(string), null, culture);
		}
	}
}
