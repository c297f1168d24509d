/*
 * Builds the side menu with check-in, treatment plan, about and logout entries, and runs a chosen
 * entry through one shared command. That command may first require a login check, clears the
 * current patient from the device for some entries, runs the entry's own action, and then calls
 * the callback that MainMenuPage passed in.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using PritaVia.Base;
using RenneRen;
using RenneRen.Extensions;
using WeldaNex.WebTypes;
using Xamarin.Forms;

namespace PritaVia.Shared.Checkin
{
	public class MainMenuVM : ViewModelBase
	{
		public Action OnItemSelected;

		#region ViewModels Properties
			//List of Menu Items and the function to happen with each of them
			public List<MenuItem> MenuItems {
				get { return GetBindableProperty(() => MenuItems, new List<MenuItem>());}
				set {
					SetBindableProperty(() => MenuItems, value);
				}
			}
			public MenuItem SelectedItem {
				// The getter always returns null, so any bound selection reads back as null and no
				// item stays selected.
				get { return null; }
				set {
					RaisePropertyChanged(() => SelectedItem);
				}
			}
		#endregion


		//Constructors
		public MainMenuVM() {
			MenuItems = new List<MenuItem>
			{
				new MenuItem{ Title =  MenuItemTitle.CheckIn.GetDescription(), 
							  IconSource = "PritaVia.Base.Resources.ic_checkin_128pt.png", 
							  Tag = false, 
							  OnSelected = async () => {
								  // If the user cancels the warning on the top view model, nothing
								  // is cleared and the page stays as it is.
								  if(!await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel(
									  "Attention", "Any progress on the current screen will be lost.\nWould you like to continue?")) {
								  	return;
								  }
								  // The patient is cleared in the background, so the check-in page
								  // opens without waiting for it.
								  TaskEx.FireAndForget(async () => {
									  await ODException.SwallowAnyException(async () => {
										  await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
									  });
								  });
								  NavigationManager.Inst.SetDetailPage(new CheckinPage());
							  }},
				new MenuItem{ Title =  MenuItemTitle.TreatmentPlans.GetDescription(),
							  IconSource = "PritaVia.Base.Resources.ic_assignment_white_48.png", 
							  Tag = false,
							  OnSelected = async () => {
								  await ViewManager.TryGetScanView(eActionType.TreatmentPlan);
							  }},
				new MenuItem{ Title =  MenuItemTitle.About.GetDescription(), 
							  IconSource = "PritaVia.Base.Resources.ic_about_128pt.png", 
							  Tag = true,
							  OnSelected = async () => {
								  NavigationManager.Inst.SetDetailPage(new AboutPage());
							  }},
				new MenuItem{ Title =  MenuItemTitle.Logout.GetDescription(), 
							  IconSource = "PritaVia.Base.Resources.ic_logout_128pt.png",
							  Tag = true,
							  OnSelected = async () => { //No back button code
								  await LogoutEvents.Logout(this);
							  }}
			};
		}

		#region Commands
			//To handle the Click on each item.
			public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync<MenuItem>(() => ItemSelectedCommand,
				async (menuItem) => {
					if(menuItem == null){
						return;
					}
					// Entries whose Tag is not the bool false (About and Logout here) must pass
					// ValidateOdLogin; a non-bool Tag also needs it.
					if((!(menuItem.Tag is bool asBool) || asBool) && !await Injection.Resolve<IDeviceValidation>().ValidateOdLogin()) {
						return;
					}
					// Check-in clears the patient in its own action, after confirmation, and the
					// treatment plan entry does not clear it here.
					if(!menuItem.Title.In(MenuItemTitle.TreatmentPlans.GetDescription(), MenuItemTitle.CheckIn.GetDescription())) {
						await ODException.SwallowAnyException(async () => {
							await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
						});
					}
					if(menuItem.OnSelected != null) {
						await menuItem.OnSelected();
					}
					// Runs after the entry's action finishes, for example to close the menu.
					OnItemSelected?.Invoke();
				});
		#endregion
	}
}
