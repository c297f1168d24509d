/*
 * Returns true when the numeric binding value equals the number given as the converter parameter,
 * letting a control mark the matching time increment.
 */
using System;
using System.Globalization;
using PritaVia.Base;

namespace PritaVia.Shared {
	public class TimeIncrementIsValueConverter:ODConverterAbs {
		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
			double incrementValue;
			if(!double.TryParse(value.ToString(),out incrementValue)) {
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}
			double useThisValue;
			// A null parameter makes TryParse fail and throws, so a parameter is always required;
			// value 15 with parameter "15" gives true.
			if(!double.TryParse(parameter?.ToString(),out useThisValue)) {
				throw new ApplicationException("parameter is not double in TimeIncrementToHourHeightConverter.");
			}
			return incrementValue==useThisValue;
		}
	}
}
