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
   /// <summary>
   /// Formats a DateTime as a long date with a 12-hour time. A value that is not a DateTime throws,
   /// and that includes null. Dates before 1880 show the string parameter, or blank if none is
   /// given.
   /// </summary>
   public class ToLongDateConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (!(value is DateTime))
         {
            throw new Exception("Did not pass a DateTime into ToLongDateConverter.");
         }
         var paramMsgValue = "";
         if (parameter != null)
         {
            var paramMsg = parameter as string;
            if (paramMsg != null)
            {
               paramMsgValue = paramMsg;
            }
         }
         var dateTime = (DateTime)value;
         // Years before 1880, such as DateTime.MinValue, are treated as unset and get the fallback
         // text.
         if (dateTime.Year < 1880)
         {
            return paramMsgValue;
         }
         // Uses the current culture, not the culture argument. Under en-US, 5 March 2024 14:07
         // gives "March 05, 2024 02:07 PM".
         return dateTime.ToString("MMMM dd, yyyy hh:mm tt");
      }
   }
}
