/*
 * A StackLayout control, whose children come from compiled XAML, that holds a per-hour height and
 * three async commands for appointment drag and drop as bindable properties, so a parent view or
 * view model can bind to them. This class stores these values but runs none of the commands
 * itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Defaults to 70.0 when nothing is set or bound. The default mode is two-way, so a value
        /// set on the control also goes back to its binding source.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), 70.0, defaultBindingMode: BindingMode.TwoWay, propertyChanged: HourHeightPropertyChanged);
        public double HourHeight
        {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (MultiTimeSlotItem)bindable;
            view.HourHeight = (double)newValue;
        }

        /// <summary>
        /// Null until bound or set. Code here never checks or runs it, so any caller must handle
        /// null.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty =
           BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay);
        public IAsyncCommand AppointmentDragStartCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); }
            set { SetValue(AppointmentDragStartCommandProperty, value); }
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
           BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay);
        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); }
            set { SetValue(AppointmentDragCompletedCommandProperty, value); }
        }

        /// <summary>
        /// The generic form takes an AppointmentDragDropData argument when run. It is also null
        /// until bound.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty =
           BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(AppointmentTimeSlotItem), null, BindingMode.TwoWay);
        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get { return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); }
            set { SetValue(AppointmentDropCommandProperty, value); }
        }

        public MultiTimeSlotItem()
        {
            // Builds the children declared in XAML. Code that uses them must come after this call.
            InitializeComponent();
        }
    }
}
