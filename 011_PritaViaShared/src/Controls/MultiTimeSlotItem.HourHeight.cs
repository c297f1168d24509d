using PritaVia.Base;
using PritaVia.Base.AppointmentModels;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		/// <summary>
		/// Default of 70 per hour. Every row template and the height converter bind to this through
		/// x:Reference this1, so changing it resizes all entries.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight),
									typeof(double),
									typeof(MultiTimeSlotItem),
									70d,
									BindingMode.OneWay,
									propertyChanged: HourHeightPropertyChanged);

		public double HourHeight {
			get {
				return (double)GetValue(HourHeightProperty);
			}
			set {
				SetValue(HourHeightProperty,value);
			}
		}

		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue) {
			//this could have been a nice converter in the absolute layout if it had been instantiated only once instead of per
			//cell. Would have been faster and less code
			MultiTimeSlotItem mtsItem=(MultiTimeSlotItem)bindable;
			mtsItem.HourHeight=(double)newValue;
		}

		/// <summary>
		/// The blockout and appointment lists fill the same AbsoluteLayout bounds. The appointment
		/// layer is input-transparent itself but passes input on to its appointment items.
		/// </summary>
		public MultiTimeSlotItem() {
			InitializeComponent();
		}

	}

}
