/*
 * A stack layout built from compiled XAML that exposes an hour height and two drag commands as
 * bindable properties, so a parent view can bind values and handlers into it. It only holds these
 * values; nothing in this class reads or runs them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiTimeSlotItem : StackLayout
    {
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        /// <summary>
        /// Defaults to 70 when nothing is bound, and two-way mode lets a value set on the control
        /// flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(MultiTimeSlotItem), 70d, BindingMode.TwoWay,
                propertyChanged: HourHeightPropertyChanged);

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
             ((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
        }

        /// <summary>
        /// Set through binding; it is null until bound, because the default of an interface type is
        /// null.
        /// </summary>
        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand)this.GetValue(AppointmentDragStartCommandProperty);
            set => this.SetValue(AppointmentDragStartCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragStartCommandProperty =
            BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), default(IAsyncCommand), BindingMode.TwoWay);

        /// <summary>
        /// Like the start command, it starts as null and binds two-way.
        /// </summary>
        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand)this.GetValue(AppointmentDragCompletedCommandProperty);
            set => this.SetValue(AppointmentDragCompletedCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
            BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), default(IAsyncCommand), BindingMode.TwoWay);

        /// <summary>
        /// InitializeComponent builds the children declared in the XAML, so those children exist
        /// only after this call.
        /// </summary>
        public MultiTimeSlotItem()
        {
            InitializeComponent();
        }
    }
}
