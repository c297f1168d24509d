/*
 * Shows a DateTime as the current culture's short time. A null value shows the string parameter,
 * or blank if none is given, and a non-DateTime throws.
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
   public class ToShortTimeConverter : ODConverterAbs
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
            throw new Exception("Did not pass a DateTime into ToShortTimeConverter.");
         }
         // There is no 1880 cutoff here, so DateTime.MinValue shows midnight, for example "12:00
         // AM" under en-US.
         var dateTime = (DateTime)value;
         return dateTime.ToShortTimeString();
      }
   }
}
