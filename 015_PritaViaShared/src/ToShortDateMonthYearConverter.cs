/*
 * Formats a DateTime as month and year using the binding's culture. Dates before 1880 show blank,
 * and a non-DateTime value throws.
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
   public class ToShortDateMonthYearConverter : ODConverterAbs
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
         // "M" gives the month without a leading zero, and "yyy" gives at least three year digits.
         // March 2024 comes out as "3/2024", with "/" replaced by the culture's date separator.
         return dateTime.ToString("M/yyy", culture);
      }
   }
}
