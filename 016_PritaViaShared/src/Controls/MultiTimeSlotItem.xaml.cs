/*
 * A XAML-compiled stack layout control that exposes three bindable properties: an hour height,
 * defaulting to 70, and two asynchronous commands for the start and completion of an appointment
 * drag. The constructor loads the compiled XAML, and the properties keep their values in the
 * Xamarin.Forms bindable property store.
 */
using PritaVia.Base;
using PritaVia.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiTimeSlotItem : StackLayout
    {

        /// <summary>
        /// Uses one-way binding, so values flow from the binding source into this control and
        /// changes set here are not pushed back to a bound view model.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem),
                    70d,
                    BindingMode.OneWay,
                    propertyChanged: HourHeightPropertyChanged);
        public double HourHeight
        {
            // Reads from the bindable property store rather than a backing field, so bound and
            // style-set values are both returned.
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        public static readonly BindableProperty AppointmentDragStartCommandProperty =
    BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem)
        );
        /// <summary>
        /// A bindable property, so a page can supply the drag-start command through a XAML binding.
        /// </summary>
        public IAsyncCommand AppointmentDragStartCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); }
            set { SetValue(AppointmentDragStartCommandProperty, value); }
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
    BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem)
        );
        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); }
            set { SetValue(AppointmentDragCompletedCommandProperty, value); }
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var x = (MultiTimeSlotItem)bindable;
            x.HourHeight = (double)newValue;
        }

        /// <summary>
        /// Loads the XAML compiled at build time, which must run before any named child elements
        /// from the markup exist.
        /// </summary>
        public MultiTimeSlotItem()
		{
			InitializeComponent();
		}
    }
}
