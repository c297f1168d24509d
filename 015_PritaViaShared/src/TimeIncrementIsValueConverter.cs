/*
 * Returns whether the bound time increment equals the number given as the converter parameter,
 * parsing both from their string forms, so 10 and "10" both match 10.0.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared
{
  public class TimeIncrementIsValueConverter: ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!double.TryParse(value.ToString(), out double selectedTimeIncrement))
      {
        throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
      }
      // A null parameter gives a null string, which fails to parse and throws.
      if (!double.TryParse(parameter?.ToString(), out double viewTimeIncrement))
      {
        throw new ApplicationException("parameter is not double in TimeIncrementToHourHeightConverter.");
      }
      return selectedTimeIncrement == viewTimeIncrement;
    }
  }
}
