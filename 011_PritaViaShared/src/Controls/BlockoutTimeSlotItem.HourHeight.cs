/*
 * Gives the blockout time slot layout a bindable hour height that defaults to 70 and flows one way
 * from its binding source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout {
		/// <summary>
		/// OneWay mode means that values move from the binding source into this control, and never
		/// back.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(BlockoutTimeSlotItem), 70.0, defaultBindingMode: BindingMode.OneWay, propertyChanged: HourHeightPropertyChanged);

		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}
		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
		/// <summary>
		/// Builds the layout declared in this partial class's compiled XAML.
		/// </summary>
		public BlockoutTimeSlotItem () {
			InitializeComponent ();
		}
	}
}
