/*
 * A compiled-XAML content view with a bindable HourHeight value that defaults to 70 and binds
 * two-way.
 */
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : ContentViewBase {
		/// <summary>
		/// Two-way mode pushes values set on the view back to a bound source.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(Operatory), 70.0, mode: BindingMode.TwoWay);
		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}
		public Operatory() {
			// Builds the compiled XAML layout, which must happen before its named elements are
			// used.
			InitializeComponent();
		}
	}
}
