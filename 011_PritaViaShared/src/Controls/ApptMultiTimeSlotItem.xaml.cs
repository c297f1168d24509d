/*
 * Code-behind for a XAML-defined stack layout that adds one bindable double, HourHeight, so a
 * parent or a binding can pass a height value into it.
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
    public partial class ApptMultiTimeSlotItem : StackLayout
    {
        /// <summary>
        /// The value is stored by the bindable-property system, so bindings and change
        /// notifications work; the default is 70.0.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                nameof(HourHeight),
                typeof(double),
                typeof(ApptMultiTimeSlotItem),
                70.0);
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public ApptMultiTimeSlotItem ()
        {
            // Creates the stack's XAML-declared children; the constructor does nothing else.
            InitializeComponent();
        }
    }
}
