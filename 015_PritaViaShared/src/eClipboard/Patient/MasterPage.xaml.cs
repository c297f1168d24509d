/*
 * Builds the patient master-detail shell: a menu whose callback closes the drawer, the view
 * model's alert and action-sheet hooks routed to this page's own dialogs, and registration with
 * NavigationManager. It then installs the home-page delegate and invokes it once so the first
 * detail page is shown.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            InitializeComponent();

            Master = new MainMenuPage(() =>
            {
                IsPresented = false;
            });

            // The dialog hooks are only attached when the XAML-assigned BindingContext derives
            // from ViewModelBase; otherwise the view model gets no way to show dialogs.
            if (BindingContext is ViewModelBase vmb)
            {
                vmb.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) =>
                {
                    return DisplayActionSheet(title, cancel, destruction, extraButtons);
                });

                vmb.SetDisplayAlertFunc((title, message, cancel) =>
                {
                    return DisplayAlert(title, message, cancel);
                });

                vmb.SetDisplayAlertAcceptFunc((title, message, accept, cancel) =>
                {
                    return DisplayAlert(title, message, accept, cancel);
                });
            }

            NavigationManager.Inst.SetMasterDetail(this);

            NavigationManager.Inst.GoToHomePage = isIdleSessionExpired =>
            {
                // In a BYOD session an idle expiry leaves the current detail page untouched, with
                // no toast; in every other case home is a fresh CheckinPage.
                if (PersistentProperties.IsByodSession && isIdleSessionExpired)
                {
                    return;
                }

                NavigationManager.Inst.SetDetailPage(new CheckinPage());
                if (isIdleSessionExpired)
                {
                    Injection.Resolve<IToast>().ShowToastWarning("Session Expired.", ToastLength.Long);
                }
            };
            // Passing false shows the check-in page at startup without the session-expired toast.
            NavigationManager.Inst.GoToHomePage(false);
        }
    }
}
