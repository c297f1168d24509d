/*
 * Shows an appointment's length as minutes, for example 30 as "30min". An optional string
 * parameter is the fallback text. The fallback is used when the value is null or the duration is
 * zero. Any value that is not an AppointmentX throws.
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
   public class ApptDurationConverter : ODConverterAbs
   {
	   public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
	   {
		   // Starts as an empty string, so without a string parameter the fallbacks show blank.
		   var paramMsgValue = "";
		   if(parameter != null)
		   {
			   var paramMsg = parameter as string;
			   if(paramMsg != null)
			   {
				   paramMsgValue = paramMsg;
			   }
		   }
		   if(value == null)
		   {
			   return paramMsgValue;
		   }
		   var appointmentX = value as AppointmentX;
		   if(appointmentX == null)
		   {
			   throw new Exception("Did not pass a AppointmentX into ApptDurationConverter.");
		   }
		   // A zero duration is treated as unknown and shows the fallback instead of "0min".
		   if(appointmentX.AppointmentDuration == 0)
		   {
			   return paramMsgValue;
		   }
		   return appointmentX.AppointmentDuration + "min";
	   }
   }
}
