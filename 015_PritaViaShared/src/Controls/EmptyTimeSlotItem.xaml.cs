/*
 * A stack layout for one empty time slot that accepts dropped appointments. A drop is acted on
 * only when the layout's binding context is an EmptyTimeSlot and the drag data holds an
 * AppointmentTimeSlot under the "DragDropAppointment" key. Both are then wrapped in
 * AppointmentDragDropData and passed to the bound AppointmentDropCommand.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyTimeSlotItem : StackLayout
    {
        #region Bindables
        /// <summary>
        /// Defaults to 70 and binds two-way.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(EmptyTimeSlotItem), 70.0, BindingMode.TwoWay, propertyChanged: HourHeightPropertyChanged);
        public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }
        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EmptyTimeSlotItem)bindable).HourHeight = (double)newValue;
        }
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(EmptyTimeSlotItem), null, BindingMode.TwoWay);
        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand { get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); set => SetValue(AppointmentDropCommandProperty, value); }
        #endregion
        public EmptyTimeSlotItem()
        {
            InitializeComponent();
        }

        void EmptyTimeSlotItem_OnDragDrop(object sender, DropEventArgs e)
        {
            EmptyTimeSlot timeSlot = BindingContext as EmptyTimeSlot;

            // Drops that lack the expected key, or that land on a layout bound to something other
            // than an EmptyTimeSlot, are ignored without any notice.
            if (timeSlot != null &&
                e.Data.Properties.TryGetValue("DragDropAppointment", out object droppedValue))
            {
                AppointmentTimeSlot apptTape = droppedValue as AppointmentTimeSlot;

                if (apptTape != null)
                {
                    // Nothing runs when no command is bound, and the returned task is not awaited,
                    // so the drop handler returns before the command finishes.
                    AppointmentDropCommand?.ExecuteAsync(new AppointmentDragDropData { Appt = apptTape, EmptyTimeSlotTarget = timeSlot });
                }
            }
        }
    }
}
