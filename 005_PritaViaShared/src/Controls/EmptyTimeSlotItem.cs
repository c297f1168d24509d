/*
 * Placeholder for an unbooked stretch of the timeline, with its own HourHeight (default 70) and no
 * tap handling.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class EmptyTimeSlotItem : ContentView
	{
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(
				propertyName: nameof(HourHeight),
				returnType: typeof(double),
				declaringType: typeof(EmptyTimeSlotItem),
				defaultValue: (double)70);
		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public EmptyTimeSlotItem() : base()
		{
			this.SetBinding(HourHeightProperty, new Binding(nameof(HourHeight), source: this));
			// Taps fall through to whatever lies beneath instead of being handled here.
			this.SetValue(InputTransparentProperty, true);//no tap
		}
	}
}
