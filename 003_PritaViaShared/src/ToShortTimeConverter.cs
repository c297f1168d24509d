/*
 * Shows the short time of a date-time in the current culture. A null value falls back to the
 * binding parameter string, or to "", and any other type throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
	public class ToShortTimeConverter : ODConverterAbs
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
          throw new Exception("Did not pass a DateTime into ToShortTimeConverter.");
        }

        // There is no year or midnight check here, so DateTime.MinValue shows as its midnight time
        // instead of the default.
        return ((DateTime)value).ToShortTimeString();
      }
    }
  }
}
