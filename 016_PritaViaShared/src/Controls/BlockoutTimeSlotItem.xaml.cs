/*
 * A StackLayout control whose layout comes from compiled XAML. It exposes two bindable properties
 * that a parent view sets or binds: an async command taking AppointmentDragDropData, and an hour
 * height in layout units that defaults to 70. Both bind two-way by default.
 */
using Rg.Plugins.Popup.Events;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockoutTimeSlotItem : StackLayout
    {
        /// <summary>
        /// The default is null, so no drop command exists until one is bound or assigned.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(BlockoutTimeSlotItem),null, BindingMode.TwoWay,
            propertyChanged: null);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get
            {
                return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
            }
            set
            {
                SetValue(AppointmentDropCommandProperty, value);
            }
        }

        /// <summary>
        /// The default is cast to double because a bindable property's default must match its
        /// declared type, and a bare int 70 would be rejected.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(BlockoutTimeSlotItem), (double)70, BindingMode.TwoWay, propertyChanged: HourHeightPropertyChanged);
        public double HourHeight
        {
            get
            {
                return (double)GetValue(HourHeightProperty);
            }
            set
            {
                SetValue(HourHeightProperty, value);
            }
        }

        /// <summary>
        /// Writes the new value back through the property. Because it equals the stored value, no
        /// further change is raised, so this does not recurse.
        /// </summary>
        static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (BlockoutTimeSlotItem)bindable;
            obj.HourHeight = (double)newValue;
        }

        public BlockoutTimeSlotItem()
        {
            // Loads the compiled XAML, which must run before any element defined in it is used.
            InitializeComponent();
        }
    }
}
