/*
 * A Xamarin.Forms view, built from compiled XAML, that exposes one bindable double, TotalHeight,
 * which reads 1680 until set.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsMobileView : ContentViewBase
    {
        public AppointmentsMobileView()
        {
            // Builds the children declared in the XAML markup, so named elements exist only after
            // this call.
            InitializeComponent();
        }

        /// <summary>
        /// Two-way mode lets a value set on this view flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(nameof(TotalHeight), typeof(double), typeof(AppointmentsPage), 1680D, BindingMode.TwoWay);

        public double TotalHeight
        {
            get { return (double)GetValue(TotalHeightProperty); }
            set { SetValue(TotalHeightProperty, value); }
        }
    }
}
