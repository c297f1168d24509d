/*
 * A StackLayout control whose layout comes from compiled XAML, with three two-way bindable
 * properties: an hour height that defaults to 70 and two async commands for the start and end of
 * an appointment drag. Each CLR property only wraps GetValue or SetValue on its static
 * BindableProperty.
 */
namespace PritaVia.Shared.Controls
{
    using PritaVia.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApptMultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// The default of 70.0 must stay a double literal, since the property type is double.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(nameof(HourHeight),
                typeof(double),
                typeof(ApptMultiTimeSlotItem),
                70.0,
                BindingMode.TwoWay,
                propertyChanged: HourHeightPropertyChanged);

        /// <summary>
        /// Both drag commands default to null until a binding supplies them.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty =
          BindableProperty.Create(nameof(AppointmentDragStartCommand),
              typeof(IAsyncCommand),
              typeof(AppointmentTimeSlotItem),
              defaultValue: default(IAsyncCommand),
              defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
          BindableProperty.Create(nameof(AppointmentDragCompletedCommand),
              typeof(IAsyncCommand),
              typeof(AppointmentTimeSlotItem),
              defaultValue: default(IAsyncCommand),
              defaultBindingMode: BindingMode.TwoWay);

        public ApptMultiTimeSlotItem()
        {
            // Builds the child views from the XAML compiled at build time, so it must run before
            // any named child is used.
            InitializeComponent();
        }

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
            set => SetValue(AppointmentDragStartCommandProperty, value);
        }

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
            set => SetValue(AppointmentDragCompletedCommandProperty, value);
        }

        /// <summary>
        /// The new value arrives as object and is unboxed to double.
        /// </summary>
        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ApptMultiTimeSlotItem)bindable;
            control.HourHeight = (double)newValue;
        }
    }
}
