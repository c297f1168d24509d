/*
 * Gives this partial StackLayout a bindable HourHeight double that defaults to 70 and builds its
 * XAML-defined content when constructed.
 */
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApptMultiTimeSlotItem : StackLayout {
		/// <summary>
		/// Registered with a default of 70.0, and every change runs HourHeightPropertyChanged.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty=BindableProperty.Create( "HourHeight", typeof( double ),typeof( ApptMultiTimeSlotItem ),70.0,propertyChanged:HourHeightPropertyChanged );

		public double HourHeight {
			get=>(double)GetValue(HourHeightProperty);
			set=>SetValue(HourHeightProperty,value);
		}

		private static void HourHeightPropertyChanged( BindableObject bindable,object oldValue,object newValue ) {
			((ApptMultiTimeSlotItem)bindable).HourHeight=(double)newValue;
		}

		/// <summary>
		/// InitializeComponent creates the children declared in XAML, which the XamlCompilation
		/// attribute has compiled at build time.
		/// </summary>
		public ApptMultiTimeSlotItem() {
			InitializeComponent();
		}
	}
}
