/*
 * Code-behind for a compiled XAML StackLayout that shows an empty slot and exposes a one-way
 * bindable HourHeight, defaulting to 70.
 */
using PritaVia.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmptyTimeSlotItem : StackLayout
	{
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(EmptyTimeSlotItem), 70.0, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(HourHeightPropertyChanged), null, null, null);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		/// <summary>
		/// Runs after HourHeight changes and writes the new value back through the same property,
		/// so a binding update ends with that value stored.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((EmptyTimeSlotItem)bindable).HourHeight = (double)newValue;
		}


		public EmptyTimeSlotItem()
		{
			InitializeComponent();
		}


	}
}
