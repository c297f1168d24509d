using Lottie.Forms;
using Newtonsoft.Json;
using PritaVia.Base.ViewModels.Common;
using PritaVia.Shared.Api;
using PritaVia.Shared.Attributes;
using PritaVia.Shared.Base;
using PritaVia.Shared.Code.Common;
using PritaVia.Shared.Helpers;
using PritaVia.Shared.Models.Common;
using PritaVia.Shared.Services.InteractionService;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base.CustomControls;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
	/// <summary>
	/// This page is were the user can pay for their responsible party. They can either add an existing card, a new card, or charge from clinic credit.
	/// </summary>
	public partial class PatientPaymentPage : PageBase
    {
        /// <summary>
        /// Constructor for PatientPaymentPage
        /// <para>The Layout widths are calculated based on the size of the window. If the phone window is too small, some elements of the page are hidden.</para>
        /// </summary>
        public PatientPaymentPage ()
		{
			InitializeComponent ();
			// BindingContext and DataContext are set to the same PatientPaymentViewModel instance,
			// so XAML bindings and code reading DataContext share one state.
			BindingContext = DataContext = new PatientPaymentViewModel();
			// On windows that are not large, mainLayout hides its desktop elements; this check
			// runs only once, so the layout does not change if the window is later resized.
			if (!DeviceInfo.HasLargeWindow) {
				mainLayout.HideDesktopElements();
			}
		}
	}
}
