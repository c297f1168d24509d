/*
 * A StackLayout item for a time slot holding several appointments, exposing bindable hour height
 * and drag-and-drop commands that a parent view can bind. When an appointment is dropped on it,
 * the handler pulls the dragged appointment out of the drop data and passes it to the bound drop
 * command. The drop target is this slot's earliest-starting appointment.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using System.Linq;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApptMultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Defaults to 70.0 and binds two-way, so a change made here can flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(ApptMultiTimeSlotItem),
                70.0, BindingMode.TwoWay, null, propertyChanged: HourHeightPropertyChanged);

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public static readonly BindableProperty AppointmentDragStartCommandProperty =
            BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem),
                null, BindingMode.TwoWay, null, null);

        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
            set => SetValue(AppointmentDragStartCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
            BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem),
                null, BindingMode.TwoWay, null, null);

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
            set => SetValue(AppointmentDragCompletedCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDropCommandProperty =
            BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(AppointmentTimeSlotItem),
                null, BindingMode.TwoWay, null, null);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
            set => SetValue(AppointmentDropCommandProperty, value);
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var apptItem = (ApptMultiTimeSlotItem)bindable;
            apptItem.HourHeight = (double)newValue;
        }

        public ApptMultiTimeSlotItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when a drag is dropped on this item and relies on the BindingContext being set to
        /// an ApptMultiTimeSlot.
        /// </summary>
        private void ApptMultiTimeSlotItem_OnDragDrop(object sender, DropEventArgs e)
        {
            var apptSlot = BindingContext as ApptMultiTimeSlot;
            // Does nothing unless both hold: the BindingContext is an ApptMultiTimeSlot, and the
            // drop data carries an entry under the "DragDropAppointment" key.
            if(apptSlot!=null && e.Data.Properties.TryGetValue("DragDropAppointment", out var obj))
            {
                if(obj is AppointmentTimeSlot appt)
                {
                    // The target is the appointment with the smallest StartTime; for example, of
                    // 10:00 and 09:30, 09:30 is picked. An empty ListAppts gives a null target,
                    // and a null command skips the call.
                    AppointmentDropCommand?.ExecuteAsync(new AppointmentDragDropData { Appt = appt, TargetTimeSlot = (AppointmentTimeSlot)apptSlot.ListAppts.OrderBy(x=>x.StartTime).FirstOrDefault() });
                }
            }
        }
    }
}
