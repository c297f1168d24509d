/*
 * Formats a date as the current culture's short date. Years before 1880, such as
 * DateTime.MinValue, give "", and any non-DateTime value, including null, throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ToShortDateConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is DateTime)){
        throw new Exception("Did not pass a DateTime into ToShortDateConverter.");
      }
      DateTime parsedDt = (DateTime)value;
      if (parsedDt.Year < 1880){
        return "";
      }
      return parsedDt.ToShortDateString();
    }
  }
}
