/*
 * Builds the root tabbed page of the mobile web app, with four tabs for appointments, patient
 * search, SMS conversations and the menu, each with a title and icon.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.MobileWeb
{
    public partial class MWMasterPage : TabbedPageBase<TabPageTitles>
    {
        public MWMasterPage()
        {
            // The casts to Page make every tuple the same Tuple type, since Tuple classes are not
            // covariant.
            SetTabPages(
                Tuple.Create((Page)new AppointmentsPage(), 
                    TabPageTitles.Appointments, "ic_action_appointment.png"),
                Tuple.Create(ViewManager.PatientSearchVC.GetPrimaryPage(null, false), 
                    TabPageTitles.Patients, "ic_action_patients.png"),
                Tuple.Create( SmsManager.Inst.GetConversationListPage(),
                    TabPageTitles.Messages, "ic_action_messages.png"),
                Tuple.Create((Page)new MenuPage(), 
                    TabPageTitles.Menu, "ic_action_menu.png"));
            InitializeComponent();
        }
    }
}
