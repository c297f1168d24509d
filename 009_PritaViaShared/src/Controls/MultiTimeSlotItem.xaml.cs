/*
 * A stack layout control with a bindable HourHeight, 70 by default, whose content comes from its
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		/// <summary>
		/// The 70.0 default applies until a binding or setter supplies another value.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), 70.0, propertyChanged: HourHeightPropertyChanged);
		public double HourHeight{
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}
		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue){
			((MultiTimeSlotItem)bindable).HourHeight=(double)newValue;
		}
		public MultiTimeSlotItem() {
			// Builds the children declared in the paired XAML.
			InitializeComponent();
		}
	}
}
