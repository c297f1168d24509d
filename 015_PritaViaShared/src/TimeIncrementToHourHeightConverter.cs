/*
 * Maps the selected time increment to an hour height: 5 gives 140, 10 gives 70 and 15 gives 50.
 */
using PritaVia.Base;
using System;
using System.Globalization;

namespace PritaVia.Shared
{
  public class TimeIncrementToHourHeightConverter: ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if(!double.TryParse(value.ToString(), out double selectedTimeIncrement))
      {
        throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
      }
      if(selectedTimeIncrement == 5)
      {
        return 140;
      }
      if (selectedTimeIncrement == 10)
      {
        return 70;
      }
      if (selectedTimeIncrement == 15)
      {
        return 50;
      }
      // Any other number, such as 30 or 7.5, falls back to 70, returned like the others as a boxed
      // int.
      return 70;
    }
  }
}
