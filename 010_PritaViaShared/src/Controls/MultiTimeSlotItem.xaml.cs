/*
 * A compiled-XAML stack layout control that exposes a bindable hour height, defaulting to 70 until
 * a binding or setter supplies another value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout
	{
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), 70.0,propertyChanged: HourHeightPropertyChanged);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public MultiTimeSlotItem()
		{
			// Builds the child elements declared in the paired XAML file, so any code using those
			// elements must run after this call.
			InitializeComponent();
		}
	}
}
