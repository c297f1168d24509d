/*
 * Code-behind for a XAML-defined content view whose only added state is one bindable value,
 * HourHeight, which a parent or a binding can set.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PritaVia.Base.ODEnum;

/// <summary>
/// Xamarin Operatory Content Grid.
/// </summary>

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentTimeSlotItem : PritaVia.Base.ContentViewBase
    {
        /// <summary>
        /// Registered as a bindable property so XAML bindings and styles can drive it; until one
        /// sets it, reads return 70.0.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                nameof(HourHeight),
                typeof(double),
                typeof(AppointmentTimeSlotItem),
                70.0);
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public AppointmentTimeSlotItem()
        {
            // Creates the children declared in the XAML; without this call the view has no
            // content.
            InitializeComponent();
        }
    }
}
