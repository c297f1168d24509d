/*
 * Maps the schedule's time increment in minutes to an hour height, so finer increments get taller
 * hours.
 */
using System;
using System.Globalization;
using PritaVia.Base;

namespace PritaVia.Shared {
	public class TimeIncrementToHourHeightConverter : ODConverterAbs {
		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
			double incrementValue;
			if(!double.TryParse(value.ToString(),out incrementValue)) {
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}
			// The mapping is 5 to 140, 10 to 70 and 15 to 50; every other number falls through to
			// 70.
			if(incrementValue==5) {
				return 140;
			}
			if(incrementValue==10) {
				return 70;
			}
			if(incrementValue==15) {
				return 50;
			}
			return 70;
		}
	}
}
