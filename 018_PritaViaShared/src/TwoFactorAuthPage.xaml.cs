/*
 * Shows the two-factor authentication page bound to the given view model, and logs its opening
 * with the patient number.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoFactorAuthPage : PageBase
	{
		public TwoFactorAuthPage (TwoFactorAuthVM vm)
		{
			InitializeComponent ();
			BindingContext = vm;
			
            // Reads vm.CheckinInfo.Patient.PatNum, so the view model must already carry check-in
            // and patient data.
            Injection.Resolve<IEServiceLogger>().LogPageLoading(EServiceLogEnumX.eServiceAction.TwoFactorAuthPageOpen, vm.CheckinInfo.Patient.PatNum);
		}
	}
}
