/*
 * Builds the signed-in tabbed shell from four pages: appointments, patients, messages and more
 * options. Each page is paired with a title key and an icon file, and the tabs appear in argument
 * order before the page markup loads.
 */
using System;
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class MWMasterPage : TabbedPageBase<TabPageTitles> {
		public MWMasterPage() {
			//Order matters
			SetTabPages(new Tuple<Page, TabPageTitles, string>(new AppointmentsPage() , TabPageTitles.Appts, "ic_action_appointment.png"),
						new Tuple<Page, TabPageTitles, string>(ViewManager.PatientSearchVC.GetPrimaryPage() , TabPageTitles.Patients, "ic_action_patients.png"),
						new Tuple<Page, TabPageTitles, string>(ViewManager.SmsMessagesVC.GetPrimaryPage(), TabPageTitles.Messages, "ic_action_messages.png"),
						new Tuple<Page, TabPageTitles, string> (new MoreOptionsPage() , TabPageTitles.MoreOptions, "ic_action_menu.png")
						);
			InitializeComponent();
		}
	}
}
