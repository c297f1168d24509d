/*
 * Sets up a master-detail shell with a menu as master, registers it with the navigation manager,
 * and opens the check-in page.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
	public partial class MasterPage : MasterDetailPage
	{
		public MasterPage()
		{
			InitializeComponent();
			// The menu gets a callback that hides the master pane by clearing IsPresented.
			Master = new MainMenuPage(() => { IsPresented = false; });
			NavigationManager.Inst.SetMasterDetail(this);
			NavigationManager.Inst.SetDetailPage(new CheckinPage());
		}
	}
}
