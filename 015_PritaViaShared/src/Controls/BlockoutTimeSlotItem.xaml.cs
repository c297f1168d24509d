/*
 * A stack-layout control, compiled from XAML, that exposes two bindable properties for a time-slot
 * row: the height of one hour, and an async command typed for appointment drag-and-drop data.
 * Hosts bind these values; the constructor only builds the XAML-defined content.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using FFImageLoading.Forms;
using PritaVia.Base.Helpers;
using PritaVia.Base;
using PritaVia.Shared.ViewModels;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockoutTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Defaults to 70.0 when nothing is bound, and accepts any double because no validation
        /// callback is set.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            nameof(HourHeight),
            typeof(double),
            typeof(BlockoutTimeSlotItem),
           defaultValue: 70.0,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: null,
           propertyChanged: HourHeightPropertyChanged);

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
        }

        /// <summary>
        /// Stays null until bound, so code that reads it must allow for a missing command.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(
            nameof(AppointmentDropCommand),
            typeof(IAsyncCommand<AppointmentDragDropData>),
            typeof(BlockoutTimeSlotItem),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: null);

        public double HourHeight
        {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get { return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); }
            set { SetValue(AppointmentDropCommandProperty, value); }
        }

        public BlockoutTimeSlotItem()
        {
            // Builds the children declared in XAML; the layout is empty until this runs.
            this.InitializeComponent();
        }
    }
}
