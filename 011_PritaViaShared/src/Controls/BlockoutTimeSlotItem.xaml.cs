/*
 * Code-behind for a XAML-defined stack layout that exposes a bindable HourHeight value a parent or
 * a binding can set; the children come from the XAML.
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
    public partial class BlockoutTimeSlotItem : StackLayout
    {
        /// <summary>
        /// Bindable so a binding in XAML can supply it; if none does, the getter yields the default
        /// of 70.0.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                nameof(HourHeight),
                typeof(double),
                typeof(BlockoutTimeSlotItem),
                70.0);
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public BlockoutTimeSlotItem ()
        {
            // Builds the layout's XAML-declared children; it must run before they are used.
            InitializeComponent();
        }
    }
}
