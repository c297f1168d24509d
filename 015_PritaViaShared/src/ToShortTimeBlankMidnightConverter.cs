/*
 * Shows a DateTime's short time and leaves date-only values blank. Null, years before 1880 and
 * exact midnight all show the string parameter, or blank if none is given. Any other non-DateTime
 * throws.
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
   public class ToShortTimeBlankMidnightConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         var paramMsgValue = "";
         if (parameter != null)
         {
            var paramMsg = parameter as string;
            if (paramMsg != null)
            {
               paramMsgValue = paramMsg;
            }
         }
         if (value == null)
         {
            return paramMsgValue;
         }
         if (!(value is DateTime))
         {
            throw new Exception("Did not pass a DateTime into ToShortTimeBlankMidnightConverter.");
         }
         var dateTime = (DateTime)value;
         if (dateTime.Year < 1880)
         {
            return paramMsgValue;
         }
         // Only hour and minute are checked, so 00:00:30 also counts as midnight and shows the
         // fallback.
         if (dateTime.Hour == 0 && dateTime.Minute == 0)
         {
            return paramMsgValue;
         }
         // Uses the current culture, so 14:05 gives "2:05 PM" under en-US.
         return dateTime.ToShortTimeString();
      }
   }
}
