/*
 * Hosts the patient app shell, with the menu as the master pane and pages shown in the detail
 * pane. The constructor hands the view model the alert and action-sheet functions of this page. It
 * then registers the page and its callbacks with NavigationManager, and calls GoToHomePage(false)
 * last so the check-in page opens once everything is wired. CanNavigate lets NavigationManager
 * stop clinical pages unless clinical validation passes.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using System.Threading.Tasks;
using System.Reflection;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            InitializeComponent();

            // The callback hides the master pane once it is invoked.
            Master = new MainMenuPage(() => { IsPresented = false; });

            if (BindingContext is ViewModelBase vmb)
            {
                vmb.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => DisplayActionSheet(title, cancel, destruction, extraButtons));
                vmb.SetDisplayAlertFunc((title, message, cancel) => DisplayAlert(title, message, cancel));
                vmb.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => DisplayAlert(title, message, accept, cancel));
            }

            // Registered before GoToHomePage runs below, since that callback sets the detail page
            // through NavigationManager.
            NavigationManager.Inst.SetMasterDetail(this);

            // In a BYOD session an idle timeout does nothing. In other cases the check-in page is
            // shown, and on a timeout the sensitive preferences are refreshed and a warning
            // appears.
            NavigationManager.Inst.GoToHomePage = isIdleSessionExpired =>
            {
                if ((PersistentProperties.IsByodSession & isIdleSessionExpired)) return;

                NavigationManager.Inst.SetDetailPage(new CheckinPage());

                if (isIdleSessionExpired)
                {
                    PreferenceXamCache.Inst.RefreshAppSensitivePrefs();
                    Injection.Resolve<IToast>().ShowToastWarning("Session Expired.");
                }
            };
            NavigationManager.Inst.CanNavigate = CanNavigate;
            NavigationManager.Inst.TrySetupClinicalDisplay = Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay;
            NavigationManager.Inst.GoToHomePage(false);
        }

        /// <summary>
        /// Navigation is allowed for a page with no binding context, outside the eClipboard app,
        /// for the login popup, when IViewManager is not registered, or when the view model has no
        /// clinical XamPage attribute. For a clinical page, BYOD refuses; otherwise the result of
        /// ValidateClinical decides.
        /// </summary>
        public Task<bool> CanNavigate (Page page)
        {
            object context = page?.BindingContext;
            if (context == null) return Task.FromResult(true);

            var xamPage = (XamPageAttribute) Attribute.GetCustomAttribute(context.GetType(), typeof(XamPageAttribute));
            if (PersistentProperties.AppCur != AlvoNorTarget.eClipboard
                ||  page is PritaVia.Base.LoginPopupView
                || Injection.IsRegistered<IViewManager>() == false
                || xamPage == null
                || !xamPage.IsClinical) return Task.FromResult(true);
               
            if (PersistentProperties.IsByodSession) return Task.FromResult(false);

            return Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.LoginPatient);
        }
    }
}
