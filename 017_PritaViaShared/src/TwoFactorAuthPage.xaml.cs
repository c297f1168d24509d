/*
 * Builds the page's XAML layout, binds it to the supplied view model, then logs the page load
 * against the patient's number.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoFactorAuthPage : PageBase
    {
        public TwoFactorAuthPage(TwoFactorAuthVM vm)
        {
            InitializeComponent();

            BindingContext = vm;
            // vm.CheckinInfo and its Patient must already be set when the page is constructed,
            // because they are read here.
            Injection.Resolve<IEServiceLogger>().LogPageLoading(EServiceLogEnumX.eServiceAction.PatientPortalMFALogin, vm.CheckinInfo.Patient.PatNum);
        }
    }
}
