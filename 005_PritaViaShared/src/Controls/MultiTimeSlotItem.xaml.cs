/*
 * StackLayout whose children come from the paired XAML, used as the base for multi-appointment
 * rows. It exposes HourHeight (default 70) as a one-way bindable property with a change callback,
 * so subclasses and the XAML can read the pixel height of one hour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout
	{
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(
				propertyName: nameof(HourHeight),
				returnType: typeof(double),
				declaringType: typeof(MultiTimeSlotItem),
				defaultValue: (double)70,
				defaultBindingMode: BindingMode.OneWay,
				propertyChanged: HourHeightPropertyChanged);
		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}
		/// <summary>
		/// Runs after every HourHeight change and writes the new value back to the same property.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			MultiTimeSlotItem control = (MultiTimeSlotItem)bindable;
			control.HourHeight = (double)newValue;
		}
		public MultiTimeSlotItem()
		{
			// Builds the children from the XAML, so anything that uses them must run after this
			// call.
			InitializeComponent();
		}
	}
}
