/*
 * Appointment block for a day timeline. Its background comes from the bound item's
 * ApptColorWithSelection, and its height comes from TimeSlotLengthHours passed through the shared
 * AppointmentHeightConverter.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class AppointmentTimeSlotItem : ContentView
	{
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(
				propertyName: nameof(HourHeight),
				returnType: typeof(double),
				declaringType: typeof(AppointmentTimeSlotItem),
				defaultValue: (double)70);
		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public AppointmentTimeSlotItem() : base()
		{
			this.SetBinding(HourHeightProperty, new Binding(nameof(HourHeight), source: this));
			this.SetBinding(BackgroundColorProperty, new Binding("ApptColorWithSelection"));
			// The converter is read from Application.Current.Resources under its type name, so it
			// must be registered there before any instance is constructed.
			this.SetBinding(HeightRequestProperty, new Binding("TimeSlotLengthHours",
			    converter: (AppointmentHeightConverter)Application.Current.Resources[nameof(AppointmentHeightConverter)],
			    converterParameter: new Binding(nameof(HourHeight), source: this)));
			// Unlike the empty and multi-appointment items, this block keeps taps for itself.
			this.SetValue(InputTransparentProperty, false);
		}
	}
}
