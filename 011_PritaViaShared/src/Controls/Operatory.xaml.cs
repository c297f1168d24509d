/*
 * Code-behind for a XAML-defined content view that exposes a bindable HourHeight value for a
 * parent or a binding to set; its content is declared in the XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PritaVia.Base.ODEnum;

/// <summary>
/// Xamarin Operatory view.
/// </summary>

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Operatory : PritaVia.Base.ContentViewBase
    {
        /// <summary>
        /// Registered as bindable so XAML bindings can supply it; until set, reads return 70.0.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                nameof(HourHeight),
                typeof(double),
                typeof(Operatory),
                70.0);
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public Operatory ()
        {
            // Loads the XAML-declared content; it must run before the children are used.
            InitializeComponent();
        }
    }
}
