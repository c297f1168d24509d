using PritaVia.Base;
using System;
using System.Linq;
using RenneRen.Extensions;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(15)]
	public class MWMasterVM : ViewModelBase
	{
		public override async System.Threading.Tasks.Task OnPagePushed()
		{
			// The prompt is shown at most once until the flag is cleared;
			// PersistentProperties.ClearAll runs on a full logout.
			if (PersistentProperties.HasUserLoggedIntoODMobile)
			{
				return;
			}
			PersistentProperties.HasUserLoggedIntoODMobile = true; //For this session only, if they say "yes", remember and only show this once. If they say "no" or "not now", show this dialog again after they log out and log back in.
			string message = "You will need to authenticate yourself everytime when opening this app. Would you like to set up a PIN";
			if (await Injection.Resolve<IBioAuthentication>().IsBioAuthSupported())
			{
				message += $" or {Injection.Resolve<IBioAuthentication>().GetBioAuthDescription()}";
			}
			message += "?";
			if (await DisplayYesNo("Authentication", message))
			{
				NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.MoreOptions);
				var settingsPage = ViewManager.SettingsVC.GetPrimaryPage();
				await NavigationManager.Inst.PushAsync(settingsPage, false);
				// The settings view model is found in different places depending on whether the
				// settings page uses a single layout or a split layout.
				var vm = settingsPage is EmptyContentPage
					? settingsPage.GetViewModel<SettingsVM>()
					: settingsPage.GetViewModel<SplitPageVM<SettingsVM, SettingsSecondaryVM>>().ViewModelPrimary;

				// Preselects the Security entry. If no title matches, SelectedItem becomes null.
				vm.SelectedItem = vm.ListItems.FirstOrDefault( x => x.Title == SettingsMenu.Security.GetDescription());
			}
		}

		public MWMasterVM()
		{
		}
	}
}
