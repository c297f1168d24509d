/*
 * Shows the short time of a date-time. Null, years before 1880 and times at midnight to the minute
 * fall back to the binding parameter string, or to ""; non-DateTime values throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
	public class ToShortTimeBlankMidnightConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      string valDefault = "";
      string paramString;
      if (parameter != null && (paramString = parameter as string) != null) {
        valDefault = paramString;
      }


      if (value == null) {
        return valDefault;
      }
      else {
        if (!(value is DateTime)) {
          throw new Exception("Did not pass a DateTime into ToShortTimeBlankMidnightConverter.");
        }
        DateTime dateTime = (DateTime)value;
        if (dateTime.Year < 1880) {
          return valDefault;
        }
        // Seconds are ignored, so a time of 00:00:45 also counts as midnight and is blanked.
        if (dateTime.Hour == 0 && dateTime.Minute == 0) {
          return valDefault;
        }
        // Uses the current culture's short time pattern; the culture argument is not applied.
        return dateTime.ToShortTimeString();
      }
    }
  }
}
