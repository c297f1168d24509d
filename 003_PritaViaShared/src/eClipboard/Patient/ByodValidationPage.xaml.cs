/*
 * Shows a XAML page bound to a view model built from the patient number, auth code and device
 * number, then logs the page load against that patient.
 */
using PritaVia.Base;
using RenneRen;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ByodValidationPage : PageBase
	{
		public ByodValidationPage(long patNum, string authCode, long mobileAppDeviceNum)
		{
			InitializeComponent();
			BindingContext = new ByodValidationVM(patNum,authCode, mobileAppDeviceNum);
			Injection.Resolve<IEServiceLogger>().LogPageLoading(EServiceLogEnumX.eServiceAction.ClockInHome, patNum);
		}
	}
}
