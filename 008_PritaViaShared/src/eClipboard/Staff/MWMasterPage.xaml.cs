/*
 * Builds the tabbed main screen shown after login, with appointments, patients, messages and menu
 * tabs, each paired with its TabPageTitles key and icon file.
 */
using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class MWMasterPage : TabbedPageBase<TabPageTitles>
    {
        public MWMasterPage()
        {
            // The messages tab comes from SmsManager, which SoftResetApplication has started
            // before this page is created at login or when switching clinics.
            SetTabPages(
                Tuple.Create<Page, TabPageTitles, string>(new AppointmentsPage(), TabPageTitles.Appts, "ic_action_appointment.png"),
                Tuple.Create<Page, TabPageTitles, string>(ViewManager.PatientSearchVC.GetPrimaryPage(), TabPageTitles.Patients, "ic_action_patients.png"),
                Tuple.Create<Page, TabPageTitles, string>(SmsManager.Inst.GetConversationListPage(), TabPageTitles.Messages, "ic_action_messages.png"),
                Tuple.Create<Page, TabPageTitles, string>(new MenuPage(), TabPageTitles.Menu, "ic_action_menu.png"));
            InitializeComponent();
        }
    }
}
