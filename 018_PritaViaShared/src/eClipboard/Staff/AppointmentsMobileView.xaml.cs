/*
 * A Xamarin.Forms content view for staff appointments on mobile, whose layout comes from compiled
 * XAML and which exposes one bindable height value.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Pages;
using PritaVia.Shared.Pages.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Validation;
using PritaVia.Base.ViewModels;
using DataConnectionBase;
using PritaVia.CloudCore;
using PritaVia.CloudCore.BaseData;
using xCodeBaseStandard;
using PritaVia.Shared.Infrastructure.Devices;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsMobileView : ContentViewBase {
		/// <summary>
		/// Defaults to 1680 until a binding, style or setter supplies another value.
		/// </summary>
		public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(nameof(TotalHeight),
typeof(double), typeof(AppointmentsPage), (double) 1680);
		/// <summary>
		/// Reads and writes go through the bindable property, so XAML bindings see each change.
		/// </summary>
		public double TotalHeight {
			get { return(double) GetValue(TotalHeightProperty); }
			set { SetValue(TotalHeightProperty, value); }
		}
        #region Constructor
		public AppointmentsMobileView() {
			// Builds the XAML-declared children.
			InitializeComponent();
		}
		#endregion
	}
}
