#region Using

using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;

#endregion

namespace PritaVia.Shared
{
   /// <summary>
   /// Formats a DateTime as a compact numeric date using the binding's culture. Dates before 1880
   /// show blank, and a non-DateTime throws.
   /// </summary>
   public class ToShorterDateConverter : ODConverterAbs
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
         // A single "y" gives the year mod 100 with no leading zero, so 5 March 2024 gives
         // "3/5/24" and 5 March 2005 gives "3/5/5".
         return dateTime.ToString("M/d/y",culture);
      }
   }
}
