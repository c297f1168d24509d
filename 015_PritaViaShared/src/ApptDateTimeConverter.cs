/*
 * Turns an appointment into its display date for bindings. A null value gives null, and anything
 * that is not an AppointmentX throws. Broken and unscheduled-list appointments show blank. Every
 * other appointment's date is formatted by ToShortDateConverter, so dates before 1880 also come
 * out blank.
 */
#region Using

using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Shared;
using System.Net.Mail;
using PritaVia.Base;
using RenneRen;

#endregion

namespace PritaVia.Shared
{
   public class ApptDateTimeConverter : ODConverterAbs
   {
      public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
      {
         if(value == null)
         {
            return null;
         }
         var appointmentX = value as AppointmentX;
         if(appointmentX == null)
         {
            throw new Exception("Did not pass a AppointmentX into ApptDateTimeConverter.");
         }
         if (appointmentX.Status == AptStatus.Broken || appointmentX.Status == AptStatus.UnschedList)
         {
            // Broken or unscheduled-list appointments get an empty string, not a date.
            return "";
         }
         // Reuses the short-date formatting with the caller's culture, so appointments keep one
         // date format.
         return new ToShortDateConverter().Convert(appointmentX.AptDateTime, typeof(string), null, culture);
      }
   }
}
