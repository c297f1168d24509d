/*
 * Formats a date-time as full month name, two-digit day, four-digit year and 12-hour time with an
 * AM/PM marker. Years before 1880 fall back to the binding parameter string, or to "".
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ToLongDateConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      // A null value fails this check and throws before the default is even read.
      if (!(value is DateTime)) {
        throw new Exception("Did not pass a DateTime into ToLongDateConverter.");
      }
      string valDefault = "";
      string paramString;
      if (parameter != null && (paramString = parameter as string) != null) {
        valDefault = paramString;
      }
      DateTime parsedDt = (DateTime)value;
      if (parsedDt.Year < 1880){
        return valDefault;
      }
      // No culture is passed, so the month name and AM/PM text come from the current thread
      // culture, not from the converter's culture argument.
      return parsedDt.ToString("MMMM dd, yyyy hh:mm tt");
    }
  }
}
