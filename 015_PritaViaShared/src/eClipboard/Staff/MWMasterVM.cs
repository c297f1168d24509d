/*
 * On the first display after a user's first sign-in, offers to set up a PIN or biometric unlock
 * and, if accepted, opens settings at its security item. A persisted flag makes the offer appear
 * once.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using PritaVia.Media;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(15)]
	public class MWMasterVM : ViewModelBase {
		public override async Task OnPagePushed() {
			if(PersistentProperties.HasUserLoggedIntoODMobile) {
				return;
			}
			PersistentProperties.HasUserLoggedIntoODMobile = true;
			string message = "You will need to authenticate yourself everytime when opening this app. Would you like to set up a PIN";
			// Biometrics are named only when the device supports them, e.g. adding " or
			// fingerprint" before the question mark.
			if(await Injection.Resolve<IBioAuthentication>().IsBioAuthSupported()) {
				message += " or " + Injection.Resolve<IBioAuthentication>().GetBioAuthDescription();
			}
			message += "?";
			if (await DisplayYesNo("Authentication",message)) {
				//Switch to settings page.
				//Navigate to settings page.
				//Push security options.
				NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.MoreOptions);
				Page settingsPage = ViewManager.SettingsVC.GetPrimaryPage();
				await NavigationManager.Inst.PushAsync(settingsPage);
				SettingsVM vm;
				// An EmptyContentPage holds SettingsVM directly; otherwise it is the primary half
				// of a split-page view model. The security item is found by matching its title to
				// the menu description.
				if(settingsPage is EmptyContentPage) {
					vm = settingsPage.GetViewModel<SettingsVM>();
				}
				else {
					vm = settingsPage.GetViewModel<SplitPageVM<SettingsVM, SettingsSecondaryVM>>().ViewModelPrimary;
				}
				vm.SelectedItem = vm.ListItems.FirstOrDefault(x => x.Title == SettingsMenu.Security.GetDescription());
			}
		}
	}
}
