/*
 * Code-behind for a XAML-defined stack layout whose single added member, the bindable HourHeight,
 * can be set by a parent or supplied through a binding.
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
    public partial class MultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Bindings and styles can set this property; before any set, the getter returns 70.0.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                nameof(HourHeight),
                typeof(double),
                typeof(MultiTimeSlotItem),
                70.0);
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public MultiTimeSlotItem ()
        {
            // Builds the stack's children from its XAML; the constructor does nothing else.
            InitializeComponent();
        }
    }
}
