/*
 * A StackLayout whose layout comes from compiled XAML, with one bindable HourHeight value that
 * defaults to 70 and flows one-way from a binding source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApptMultiTimeSlotItem : StackLayout {
		/// <summary>
		/// The value must be a double, because the getter casts it straight to double.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty=BindableProperty.Create(
			"HourHeight",
			typeof(double),
			typeof(ApptMultiTimeSlotItem),
			70.0,
			defaultBindingMode:BindingMode.OneWay,
			propertyChanged:HourHeightPropertyChanged);
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty,value); }
		}
		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue) {
			 ((ApptMultiTimeSlotItem)bindable).HourHeight=(double)newValue;
		}

		public ApptMultiTimeSlotItem ()
		{
			// Builds the child views declared in the XAML, so they exist only after this call.
			InitializeComponent ();
		}
	}
}
