/*
 * Defines a XAML-compiled mobile content view for staff appointments, exposing a bindable
 * TotalHeight value that defaults to 1680.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsMobileView : PritaVia.Base.ContentViewBase
    {
        /// <summary>
        /// OneWay is the default mode for bindings on this property, so values flow from the source
        /// into the view.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(nameof(TotalHeight), typeof(double), typeof(AppointmentsPage), 1680d, BindingMode.OneWay);

        /// <summary>
        /// Reads and writes go through the bindable store, so bound values are returned.
        /// </summary>
        public double TotalHeight
        {
            get { return (double)GetValue(TotalHeightProperty); }
            set { SetValue(TotalHeightProperty, value); }
        }

        public AppointmentsMobileView()
		{
			InitializeComponent();
		}
	}
}
