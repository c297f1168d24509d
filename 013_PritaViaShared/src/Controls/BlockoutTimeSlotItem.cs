/*
 * StackLayout time-slot control whose children come from compiled XAML and which exposes a
 * bindable hour height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout {
		/// <summary>
		/// Defaults to 70 and flows one way, from the binding source into the control.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			 BindableProperty.Create("HourHeight",
				typeof(double),
				typeof(BlockoutTimeSlotItem),
				70d,
				BindingMode.OneWay,
				propertyChanged: HourHeightPropertyChanged);

		public double HourHeight { get { return (double)GetValue(HourHeightProperty); } set { SetValue(HourHeightProperty, value); } }
		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public BlockoutTimeSlotItem() {
			// Builds the child views declared in the paired XAML, which the class attribute
			// compiles ahead of time.
			InitializeComponent();
		}
	}
}
