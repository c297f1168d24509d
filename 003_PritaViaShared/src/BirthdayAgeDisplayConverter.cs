/*
 * Shows a date of birth as the short date followed by the age in years, as in "<date> (34 y)" when
 * GetAge gives 34. Dates before 1880 show as "".
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class BirthdayAgeDisplayConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      // A null value also fails this check and throws, unlike the converters that return a default
      // for null.
      if (!(value is DateTime)) {
        throw new Exception("Did not pass a DateTime into BirthdayAgeDisplayConverter.");
      }
      DateTime parsedDt = (DateTime)value;
      if (parsedDt.Year < 1880){
        return "";
      }
      return string.Format("{0} ({1} y)", parsedDt.ToShortDateString(), parsedDt.GetAge());
    }
  }
}
