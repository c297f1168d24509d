/*
 * A StackLayout control whose children come from compiled XAML, adding a bindable HourHeight
 * number that defaults to 70 and can be set from either end of a binding.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		#region Fields
		/// <summary>
		/// Two-way mode lets changes made inside the control flow back to the bound source, and the
		/// callback runs when the stored value changes.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), 70d,
			BindingMode.TwoWay, null, HourHeightPropertyChanged);
		#endregion Fields

		#region Properties
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}
		#endregion Properties
		#region Constructors
		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
		/// <summary>
		/// InitializeComponent builds the child views declared in the matching XAML, so it must run
		/// before they are used.
		/// </summary>
		public MultiTimeSlotItem() {
			InitializeComponent();
		}
		#endregion Constructors
	}
}
