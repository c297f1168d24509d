/*
 * A StackLayout control whose children come from its compiled XAML, exposing a bindable HourHeight
 * value that defaults to 70.
 */
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApptMultiTimeSlotItem : StackLayout {
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight),typeof(double),typeof(ApptMultiTimeSlotItem),70.0,propertyChanged: HourHeightPropertyChanged);

		public double HourHeight {
			get {
				return (double)GetValue(HourHeightProperty);
			}
			set {
				SetValue(HourHeightProperty,value);
			}
		}

		/// <summary>
		/// Writes the new value back through the property, and because it equals the stored value,
		/// Xamarin.Forms raises no further change.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue) {
			((ApptMultiTimeSlotItem)bindable).HourHeight=(double)newValue;
		}

		public ApptMultiTimeSlotItem() {
			// Builds the XAML-declared children, which exist only after this call.
			InitializeComponent();
		}
	}
}
