/*
 * Turns a duration in hours into a height by multiplying it by HourHeight, a bindable property
 * that defaults to 70.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class AppointmentHeightConverter : ODConverterAbs
	{
		public static readonly BindableProperty HourHeightProperty =
				BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(AppointmentHeightConverter), 70.0);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value whose text parses as a double is accepted, so "1.5" gives 1.5 * 70 = 105
			// by default; a null value fails at ToString before parsing.
			if (!double.TryParse(value.ToString(), out double dhours))
			{
				throw new Exception("Value is not double in AppointmentHeightConverter.");
			}

			return dhours * HourHeight;
		}
	}
}
