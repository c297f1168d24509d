/*
 * Scales a numeric binding value by HourHeight less half a unit, giving a pixel height for an
 * appointment from a length measured in hours.
 */
using System;
using System.Globalization;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class AppointmentHeightConverter : ODConverterAbs {
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
			 propertyName: nameof(HourHeight), returnType: typeof(double),
			 declaringType: typeof(AppointmentHeightConverter), defaultValue: 70.0);
		public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }

		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
			double valueDouble;
			// The value is parsed from its string form, so both a double and a numeric string are
			// accepted.
			if(!double.TryParse(value.ToString(), out valueDouble)) {
				throw new Exception("Value is not double in AppointmentHeightConverter.");
			}
			// For example, a value of 1.5 with the default HourHeight of 70 gives 1.5 * 69.5 =
			// 104.25.
			return valueDouble*(HourHeight-.5);
		}
	}
}
