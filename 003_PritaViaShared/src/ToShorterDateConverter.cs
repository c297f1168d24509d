/*
 * Formats a date as month, day and a year without the century. Years before 1880 give "", and any
 * non-DateTime value, including null, throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ToShorterDateConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (!(value is DateTime)) {
        throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
      }
      DateTime parsedDt = (DateTime)value;
      if (parsedDt.Year < 1880) {
        return "";
      }
      // A single "y" gives the year modulo 100 without padding, so a year ending in 05 shows as 5.
      // "/" becomes the culture's date separator.
      return parsedDt.ToString("M/d/y",culture);
    }
  }
}
