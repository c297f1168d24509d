/*
 * A StackLayout time-slot control whose layout comes from compiled XAML and which exposes two
 * one-way bindable properties: a height per hour, defaulting to 70, and an async command that
 * takes appointment drag-drop data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockoutTimeSlotItem : StackLayout
    {
        /// <summary>
        /// The name is a string literal that must match the AppointmentDropCommand wrapper for XAML
        /// bindings to resolve; with no default given, the command stays null until bound.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty =
            BindableProperty.Create(
                propertyName: "AppointmentDropCommand",
                returnType: typeof(IAsyncCommand<AppointmentDragDropData>),
                declaringType: typeof(BlockoutTimeSlotItem),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HourHeightProperty =
           BindableProperty.Create(
               propertyName: nameof(HourHeight),
               returnType: typeof(double),
               declaringType: typeof(BlockoutTimeSlotItem),
               defaultValue: 70.0,
               defaultBindingMode: BindingMode.OneWay,
               propertyChanged: HourHeightPropertyChanged
               );

        public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand { get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); set => SetValue(AppointmentDropCommandProperty, value); }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (BlockoutTimeSlotItem)bindable;
            control.HourHeight = (double)newValue;
        }

        public BlockoutTimeSlotItem()
        {
            // Builds the children declared in the XAML; elements named there are null before this
            // call.
            InitializeComponent();
        }
    }
}
