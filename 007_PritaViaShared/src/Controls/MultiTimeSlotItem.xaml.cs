/*
 * A Xamarin.Forms StackLayout whose children come from compiled XAML and which exposes a bindable
 * HourHeight value of 70 by default, set one-way from bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
			propertyName: "HourHeight",
			returnType: typeof(double),
			declaringType: typeof(MultiTimeSlotItem),
			defaultValue: 70.0,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: HourHeightPropertyChanged
		);
		/// <summary>
		/// Runs after each change of HourHeight and writes the new value back through the property
		/// setter.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
		
		public MultiTimeSlotItem() {
			// Builds the child views declared in this class's XAML part.
			InitializeComponent();
		}
	}
}
