/*
 * Holds two converters for a time-increment value. One reports whether the value equals the
 * binding parameter, and the other picks the height of one hour for increments of 5, 10 or 15.
 */
using PritaVia.Base;
using System;

namespace PritaVia.Shared
{
	public class TimeIncrementIsValueConverter : ODConverterAbs
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!double.TryParse(value.ToString(), out double doubleValue))
			{
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}

			// A null parameter becomes null text here, so TryParse fails and the converter throws.
			if (!double.TryParse(parameter?.ToString(), out double doubleParameter))
			{
				throw new ApplicationException("parameter is not double in TimeIncrementToHourHeightConverter.");
			}

			// The check is exact double equality, so "15" and "15.0" match but 15.5 does not.
			return doubleValue == doubleParameter;
		}
	}

	public class TimeIncrementToHourHeightConverter : ODConverterAbs
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!double.TryParse(value.ToString(), out double doubleValue))
			{
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}

			// Smaller increments get taller hours: 5 gives 140 and 15 gives 50. Any other number,
			// such as 30, falls back to 70. The result is a boxed int, not a double.
			if (doubleValue == 5)
				return 140;
			if (doubleValue == 10) //default
				return 70;
			if (doubleValue == 15)
				return 50;

			return 70; //default
		}
	}
}
