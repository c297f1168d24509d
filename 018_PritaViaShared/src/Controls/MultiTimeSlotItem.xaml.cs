/*
 * A Xamarin.Forms StackLayout control, built from compiled XAML, that exposes bindable properties
 * for an hour height and for three async commands used for appointment drag start, drag completion
 * and drop. Values arrive through bindings or XAML setters and are stored by the bindable property
 * system.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MultiTimeSlotItem : StackLayout {
        /// <summary>
        /// Defaults to 70.0 when nothing sets or binds it, and every change runs
        /// HourHeightPropertyChanged.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create("HourHeight", typeof(double), typeof(MultiTimeSlotItem),
                defaultValue: 70.0,
                propertyChanged: HourHeightPropertyChanged);

        /// <summary>
        /// These commands have no default value, so they read null until bound.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty =
            BindableProperty.Create("AppointmentDragStartCommand", typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem));
        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
            BindableProperty.Create("AppointmentDragCompletedCommand", typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem));
        /// <summary>
        /// Unlike the start and completed commands, the drop command takes an
        /// AppointmentDragDropData argument.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty =
            BindableProperty.Create("AppointmentDropCommand", typeof(IAsyncCommand<AppointmentDragDropData>), typeof(AppointmentTimeSlotItem));


        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so bindings and code share one stored
        /// value.
        /// </summary>
        public double HourHeight {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }
        public IAsyncCommand AppointmentDragStartCommand {
            get { return (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); }
            set { SetValue(AppointmentDragStartCommandProperty, value); }
        }
        public IAsyncCommand AppointmentDragCompletedCommand {
            get { return (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); }
            set { SetValue(AppointmentDragCompletedCommandProperty, value); }
        }
        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand {
            get { return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); }
            set { SetValue(AppointmentDropCommandProperty, value); }
        }

        /// <summary>
        /// The callback is static, so it casts the bindable back to the control before assigning
        /// the already-stored new value to HourHeight.
        /// </summary>
        static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			var control = (MultiTimeSlotItem)bindable;
			control.HourHeight = (double)newValue;
		}

		public MultiTimeSlotItem () {
			// Builds the child views declared in the XAML markup.
			InitializeComponent();
		}
	}
}
