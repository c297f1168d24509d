/*
 * Formats a DateTime as the current culture's short date, and blank for years before 1880. Any
 * non-DateTime throws, null included. Other converters, such as the appointment one, reuse it.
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
   public class ToShortDateConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (!(value is DateTime))
         {
            throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
         }
         var dateTime = (DateTime)value;
         if (dateTime.Year < 1880)
         {
            return "";
         }
         // Uses the current culture, not the culture argument, for example "3/5/2024" under en-US.
         return dateTime.ToShortDateString();
      }
   }
}
