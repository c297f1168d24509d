/*
 * A StackLayout whose child views come from XAML compiled at build time. It exposes a bindable
 * hour height and two bindable async commands for when a drag starts and when it completes, so a
 * parent page or template can set them through bindings.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Holds a double that defaults to 70.0 when nothing sets or binds it; each change invokes
        /// HourHeightPropertyChanged.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create("HourHeight", typeof(double), typeof(MultiTimeSlotItem)
                ,70.0,propertyChanged:HourHeightPropertyChanged);

        /// <summary>
        /// Reads and writes go through the bindable property store, so bindings and styles see the
        /// same value.
        /// </summary>
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public static readonly BindableProperty AppointmentDragStartCommandProperty =
            BindableProperty.Create("AppointmentDragStartCommand", typeof(IAsyncCommand),
                typeof(AppointmentTimeSlotItem));

        /// <summary>
        /// No default is given, so this reads as null until a binding or caller sets it.
        /// </summary>
        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand) GetValue(AppointmentDragStartCommandProperty);
            set => SetValue(AppointmentDragStartCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
            BindableProperty.Create("AppointmentDragCompletedCommand", typeof(IAsyncCommand),
                typeof(AppointmentTimeSlotItem));

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
            set => SetValue(AppointmentDragCompletedCommandProperty, value);
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MultiTimeSlotItem) bindable).HourHeight = (double) newValue;
        }

        public MultiTimeSlotItem()
        {
            // Builds the child views from the compiled XAML; none of them exist before this call.
            InitializeComponent();
        }
    }
}
