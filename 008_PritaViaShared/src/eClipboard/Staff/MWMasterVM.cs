/*
 * When the master page first appears for a user who has never logged in on this device, offers
 * once to set up a pin, or biometric unlock if the device supports it. If the user accepts, it
 * opens Settings under the Menu tab with the Security item selected.
 */
using System.Linq;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class MWMasterVM : ViewModelBase
    {
        public override async System.Threading.Tasks.Task OnPagePushed()
        {
            if (PersistentProperties.HasUserLoggedIntoODMobile)
            {
                return;
            }
            // The flag is set before the prompt, so declining also stops the offer from appearing
            // again.
            PersistentProperties.HasUserLoggedIntoODMobile = true;
            var message = "You will need to authenticate yourself everytime when opening this app. Would you like to set up a PIN";
            if (await PritaVia.Base.Injection.Resolve<IBioAuthentication>().IsBioAuthSupported())
            {
                message += " or " + PritaVia.Base.Injection.Resolve<IBioAuthentication>().GetBioAuthDescription();
            }
            message += "?";
            if (await DisplayYesNo("Authentication", message))
            {
                NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Menu);
                var settingsPage = Staff.ViewManager.SettingsVC.GetPrimaryPage();
                await NavigationManager.Inst.PushAsync(settingsPage, false);
                SettingsVM settingsVM;
                // The settings page is either a single page or a split page. In the split case,
                // the settings view model is the primary half.
                if (settingsPage is EmptyContentPage)
                {
                    settingsVM = settingsPage.GetViewModel<SettingsVM>();
                }
                else
                {
                    settingsVM = settingsPage.GetViewModel<SplitPageVM<SettingsVM, SettingsSecondaryVM>>().ViewModelPrimary;
                }
                // The item is found by matching its title to the description of
                // SettingsMenu.Security; if no title matches, FirstOrDefault gives null.
                settingsVM.SelectedItem = settingsVM.ListItems.FirstOrDefault(x => x.Title == (SettingsMenu.Security).GetDescription());
            }
        }
    }
}
