/*
 * A Xamarin.Forms content view, built from compiled XAML, whose layout and appointment
 * drag-and-drop behaviour are set from outside through bindable properties. HourHeight and the
 * three command properties all bind two-way, so a bound source both supplies values and receives
 * changes made on the control. The drop command takes AppointmentDragDropData; the start and
 * completed commands take no parameter.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : ContentViewBase {
		/// <summary>
		/// Unbound or unset, the property reads the 70.0 default.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight),
						typeof(double),
						typeof(Operatory),
						defaultValue: 70.0,
						defaultBindingMode: BindingMode.TwoWay);
		public double HourHeight {
			// The unboxing cast works because the property is registered with type double, so no
			// other value type can be stored.
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}
		/// <summary>
		/// No default value is given, so the command reads null until something sets or binds it.
		/// </summary>
		public static readonly BindableProperty AppointmentDropCommandProperty =
			BindableProperty.Create(nameof(AppointmentDropCommand),
						typeof(IAsyncCommand<AppointmentDragDropData>),
						typeof(Operatory),
						defaultBindingMode: BindingMode.TwoWay);
		/// <summary>
		/// A command to run when a drage drop operation happens onto a timeslot.
		/// </summary>
		public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand {
			get { return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); }
			set { SetValue(AppointmentDropCommandProperty, value); }
		}

		/// <summary>
		/// Like the drop command, this reads null until set or bound.
		/// </summary>
		public static readonly BindableProperty AppointmentDragStartCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragStartCommand),
						typeof(IAsyncCommand),
						typeof(Operatory),
						defaultBindingMode: BindingMode.TwoWay);
		/// <summary>
		/// A command to run when a drage drop operation starts on an appointment.
		/// </summary>
		public IAsyncCommand AppointmentDragStartCommand {
			get { return (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); }
			set { SetValue(AppointmentDragStartCommandProperty, value); }
		}

		public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragCompletedCommand),
						typeof(IAsyncCommand),
						typeof(Operatory),
						defaultBindingMode: BindingMode.TwoWay);
		/// <summary>
		/// A command to run when a drage drop operation on an appointment is completed.
		/// </summary>
		public IAsyncCommand AppointmentDragCompletedCommand {
			get { return (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); }
			set { SetValue(AppointmentDragCompletedCommandProperty, value); }
		}

		/// <summary>
		/// InitializeComponent loads the compiled XAML, so elements declared there exist only after
		/// this call.
		/// </summary>
		public Operatory() {
			InitializeComponent();
		}

		void timeSlots_ChildAdded(object sender, ElementEventArgs e) {
			// The pattern match lets only AppointmentTimeSlotItem children through; any other
			// added element is ignored.
			if(e.Element is AppointmentTimeSlotItem tsLayout) {
				_ = tsLayout.BindingContext as AppointmentTimeSlot;
			}
		}

	}

}
