/*
 * A StackLayout in the appointment layout that exposes a bindable hour height and three async
 * commands for appointment drag and drop. When something is dropped on it, the drop handler reads
 * the dragged appointment from the drop data. It then runs the drop command, passing that
 * appointment and the earliest-starting appointment of its bound ApptMultiTimeSlot as the target.
 * The drop handler uses only the drop command.
 */
using System.Linq;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApptMultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Defaults to 70.0, binds two-way, and calls HourHeightPropertyChanged on every change.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(ApptMultiTimeSlotItem), 70.0, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(ApptMultiTimeSlotItem.HourHeightPropertyChanged), null, null, null);

        public double HourHeight
        {
            get
            {
                return (double)this.GetValue(ApptMultiTimeSlotItem.HourHeightProperty);
            }
            set
            {
                base.SetValue(ApptMultiTimeSlotItem.HourHeightProperty, value);
            }
        }

        /// <summary>
        /// Writes the incoming value back through the HourHeight setter.
        /// </summary>
        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ApptMultiTimeSlotItem)bindable).HourHeight = (double)newValue;
        }

        public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create("AppointmentDragStartCommand", typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay, null, null, null, null, null);

        public IAsyncCommand AppointmentDragStartCommand
        {
            get
            {
                return (IAsyncCommand)this.GetValue(ApptMultiTimeSlotItem.AppointmentDragStartCommandProperty);
            }
            set
            {
                base.SetValue(ApptMultiTimeSlotItem.AppointmentDragStartCommandProperty, value);
            }
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create("AppointmentDragCompletedCommand", typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay, null, null, null, null, null);

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get
            {
                return (IAsyncCommand)this.GetValue(ApptMultiTimeSlotItem.AppointmentDragCompletedCommandProperty);
            }
            set
            {
                base.SetValue(ApptMultiTimeSlotItem.AppointmentDragCompletedCommandProperty, value);
            }
        }

        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create("AppointmentDropCommand", typeof(IAsyncCommand<AppointmentDragDropData>), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay, null, null, null, null, null);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get
            {
                return (IAsyncCommand<AppointmentDragDropData>)this.GetValue(ApptMultiTimeSlotItem.AppointmentDropCommandProperty);
            }
            set
            {
                base.SetValue(ApptMultiTimeSlotItem.AppointmentDropCommandProperty, value);
            }
        }

        /// <summary>
        /// Loads the compiled XAML content for this item.
        /// </summary>
        public ApptMultiTimeSlotItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the binding context is an ApptMultiTimeSlot and the drop data holds
        /// a "DragDropAppointment" entry.
        /// </summary>
        private void ApptMultiTimeSlotItem_OnDragDrop(object sender, DropEventArgs e)
        {
            ApptMultiTimeSlot apptMulti = this.BindingContext as ApptMultiTimeSlot;

            if (apptMulti != null && e.Data.Properties.TryGetValue("DragDropAppointment", out object data))
            {
                AppointmentTimeSlot apptTimeSlot = data as AppointmentTimeSlot;
                // Dropped objects that are not AppointmentTimeSlot instances are ignored.
                if (apptTimeSlot != null)
                {
                    // Not awaited, so the handler returns before the command finishes, and a null
                    // command is skipped. The target is the slot with the smallest StartTime: with
                    // appointments starting at 10:30 and 9:00, the 9:00 one is sent. If ListAppts
                    // is empty, FirstOrDefault yields null and TargetTimeSlot is null.
                    this.AppointmentDropCommand?.ExecuteAsync(new AppointmentDragDropData
                    {
                        Appt = apptTimeSlot,
                        TargetTimeSlot = (AppointmentTimeSlot)apptMulti.ListAppts.OrderBy(x => x.StartTime).FirstOrDefault()
                    });
                }
            }
        }
    }
}
