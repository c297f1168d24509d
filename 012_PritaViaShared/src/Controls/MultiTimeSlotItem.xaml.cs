/*
 * A StackLayout whose children come from compiled XAML, exposing a bindable HourHeight value
 * (default 70.0) that a parent can set or bind one-way.
 */
using System.Linq;
using Xamarin.Forms;
using System.Linq.Expressions;
using WeldaNex;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout {
		//Kind of a workaround from the fact that I can't figure out a way to bind the variable for heightRequest
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
			propertyName: "HourHeight",
			returnType: typeof(double),
			declaringType: typeof(MultiTimeSlotItem),
			defaultValue: 70.0d,
			defaultBindingMode: BindingMode.OneWay,
			validateValue: null,
			propertyChanged: HourHeightPropertyChanged);

		/// <summary>
		/// The value is stored in HourHeightProperty rather than a field, so bound values and the
		/// 70.0 default both come back through GetValue.
		/// </summary>
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((MultiTimeSlotItem)bindable).HourHeight= (double)newValue;
		}

		/// <summary>
		/// InitializeComponent builds the child views declared in the compiled XAML, so it runs
		/// before anything touches them.
		/// </summary>
		public MultiTimeSlotItem() {
			InitializeComponent();
		}
	}
}
