/*
 * A StackLayout control built from compiled XAML that exposes a bindable HourHeight, defaulting to
 * 70, which its markup or a parent can bind to.
 */
using PritaVia.Base.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		/// <summary>
		/// The default is cast to double because the bindable default must match the declared
		/// double type; a bare int 70 would be rejected.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), (double)70, propertyChanged: HourHeightPropertyChanged);
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
		public MultiTimeSlotItem() {
			// Builds the children declared in the XAML.
			InitializeComponent();
		}
	}

}
