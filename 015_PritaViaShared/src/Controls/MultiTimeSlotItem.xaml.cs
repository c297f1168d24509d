/*
 * Defines a StackLayout-based control whose children come from its compiled XAML, and exposes an
 * hour height and two asynchronous drag commands as bindable properties so a parent view can bind
 * them. All three default to one-way binding, from the source into the control.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class MultiTimeSlotItem : StackLayout {

		/// <summary>
		/// Defaults to 70.0 when nothing is bound.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
    BindableProperty.Create(nameof(HourHeight),
        typeof(double), typeof(MultiTimeSlotItem), 70.0,
        propertyChanged: HourHeightPropertyChanged, defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Stays null unless a binding or caller sets it, so code reading it must allow for null.
		/// </summary>
		public static readonly BindableProperty AppointmentDragStartCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragStartCommand),
				typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragCompletedCommand),
				typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, defaultBindingMode: BindingMode.OneWay);


		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}

		public IAsyncCommand AppointmentDragStartCommand {
			get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
			set => SetValue(AppointmentDragStartCommandProperty, value);
		}

		public IAsyncCommand AppointmentDragCompletedCommand {
			get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
			set => SetValue(AppointmentDragCompletedCommandProperty, value);
		}

		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public MultiTimeSlotItem() {
			// Builds the children declared in the XAML; elements named there exist only after this
			// call.
			InitializeComponent();
		}
	}
}
