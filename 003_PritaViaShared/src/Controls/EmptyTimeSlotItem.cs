/*
 * A Xamarin.Forms layout stands for an empty calendar time slot that accepts dropped appointments.
 * When an appointment is dropped on it, the layout pairs that appointment with the slot it is
 * bound to and passes both to a bindable command.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyTimeSlotItem : StackLayout
    {
        /// <summary>
        /// The height defaults to 70 and binds two-way.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(EmptyTimeSlotItem), 70d, BindingMode.TwoWay, null, HourHeightPropertyChanged);

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EmptyTimeSlotItem)bindable;
            control.HourHeight = (double)newValue;
        }

        /// <summary>
        /// The command defaults to null, so drops do nothing until a command is bound.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create("AppointmentDropCommand", typeof(IAsyncCommand<AppointmentDragDropData>), typeof(EmptyTimeSlotItem), null, BindingMode.TwoWay);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
            set => SetValue(AppointmentDropCommandProperty, value);
        }

        public EmptyTimeSlotItem()
        {
            InitializeComponent();
        }

        private void EmptyTimeSlotItem_OnDragDrop(object sender, DropEventArgs e)
        {
            var timeSlot = BindingContext as EmptyTimeSlot;
            // The drop is ignored unless the binding context is an EmptyTimeSlot and the drag data
            // holds an AppointmentTimeSlot under the "DragDropAppointment" key.
            if (timeSlot != null && e.Data.Properties.TryGetValue("DragDropAppointment", out var dragDropObject) && dragDropObject is AppointmentTimeSlot dragDropAppt)
            {
                // The task is not awaited, so the handler returns before the command finishes.
                AppointmentDropCommand?.ExecuteAsync(new AppointmentDragDropData
                {
                    Appt              = dragDropAppt,
                    TargetTimeSlot = timeSlot
                });
            }
        }
    }
}
