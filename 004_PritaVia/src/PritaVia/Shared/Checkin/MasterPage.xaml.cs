/*
 * Sets up the master-detail shell: the menu hides the drawer after a pick, and the check-in page
 * is the first detail.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	public partial class MasterPage : MasterDetailPage {
		public MasterPage() {
			InitializeComponent();
            Master=new MainMenuPage(onItemSelected:() => {
                IsPresented=false;
            });
            // Registers this page with NavigationManager before the first detail page is set
            // through it.
            NavigationManager.Inst.SetMasterDetail(this);
            NavigationManager.Inst.SetDetailPage(new CheckinPage());
        }
	}
}
