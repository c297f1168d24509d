/*
 * Formats a date as month and year only. Years before 1880 give "", and any non-DateTime value,
 * including null, throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ToShortDateMonthYearConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (!(value is DateTime)) {
        throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
      }
      DateTime parsedDt = (DateTime)value;
      if (parsedDt.Year < 1880) {
        return "";
      }
      // With "M/yyy" the month has no leading zero, the year has at least three digits, and "/"
      // becomes the culture's date separator.
      return parsedDt.ToString("M/yyy",culture);
    }
  }
}
