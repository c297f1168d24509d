/*
 * Builds the staff options menu as a list of rows, each pairing a title and embedded icon with an
 * async action that opens a page, switches clinic or user, or logs out. The constructor fills
 * ListMenuItems once, adding the eRx and Switch Clinic rows only if the cache allows them at that
 * moment. The view sends the tapped row to ItemSelectedCommand, which runs that row's action.
 * SelectedMenuItem always reads null so the same row can fire again.
 */
using CodeBase;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Chart2;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using WeldaNex;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(MENU_TAB.STAFF, hasNavBar: false)]
	public class MoreOptionsVM : ViewModelBase {
		#region Business Logic

		public String NameLoggedInUser => Injection.ResolveCache<MobileCacheX>().UserCur.DisplayName;

		/// <summary>
		/// If ClinicNum from preferences matches no cached clinic, the fallback ClinicX passed here
		/// supplies the text "Clinic Not Found".
		/// </summary>
		public String ClinicName => Injection.ResolveCache<ClinicCache>().GetOneByPK(PreferenceXamCache.Inst.ClinicNum, false, new ClinicX() { Abbr = "Clinic Not Found" }).Abbr;

		public List<MenuItem> ListMenuItems {
			// Starts as an empty list that the constructor appends to, so row order is the order
			// of the Add calls below.
			get => GetBindableProperty(() => ListMenuItems, new List<MenuItem>());
			set => SetBindableProperty(() => ListMenuItems, value);
		}

		public MenuItem SelectedMenuItem {
			get {
				return null;//never return anything so that each menu item can be selected repeatedly.
			}
			set => RaisePropertyChanged(() => SelectedMenuItem);//this causes the selected item to create the illusion of never actually selecting.
		}

		public Boolean IsErxEnabled => Injection.ResolveCache<MobileCacheX>().IsErxEnabled;

		#endregion Business Logic

		#region Navigation

		/// <summary>Declare each menu item here. The order they are added in is the ListMenuItems index and the order of the visible rows. IconSource names the embedded image resource used for the row.</summary>
		public MoreOptionsVM() {
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Reports",
					IconSource = "PritaVia.Base.Resources.ic_fact_check_black.png",
					OnSelected = async () => {
						await NavigationManager.Inst.PushAsync(ViewManager.ReportsVC.GetPrimaryPage(), false);
					}
				});
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Pharmacies",
					IconSource = "PritaVia.Base.Resources.pharmacy_96pt.png",
					OnSelected = async () => {
						await NavigationManager.Inst.PushAsync(ViewManager.PharmaciesVC.GetPrimaryPage(), false);
					}
				});
			// IsErxEnabled is read only here, at construction, so a later change in the cache does
			// not add or remove this row until a new view model is built.
			if(IsErxEnabled) {
				ListMenuItems.Add(
					new MenuItem() {
						Title = "eRx",
						IconSource = "PritaVia.Base.Resources.eRx_100pt.png",
						OnSelected = async () => {
							// Non-employees skip the picker and open eRx with provNum 0. Employees
							// must choose one of the eRx clinicians first.
							Int64 provNum = 0;
							if(Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee) {
								List<ProviderX> listEligiblePrescribers = Injection.ResolveCache<ProviderCache>().GetAllProviders().Where(x => x.IsErxClinician).ToList();
								// With no eRx clinicians the user gets a warning and no page
								// opens.
								if(listEligiblePrescribers.IsNullOrEmpty()) {
									Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...");
									return;
								}
								ProviderX selectedProv = await ViewManager.GetProviderSelection(listEligiblePrescribers);
								// A null result means no provider was chosen, so navigation stops.
								if(selectedProv == null) {
									return;
								}
								provNum = selectedProv.ProvNum;
							}
							await NavigationManager.Inst.PushAsync(new ErxViewPage(provNum: provNum));
						}
					});
			}
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Settings",
					IconSource = "PritaVia.Base.Resources.settings_96pt.png",
					OnSelected = async () => {
						await NavigationManager.Inst.PushAsync(ViewManager.SettingsVC.GetPrimaryPage(), false);
					}
				});
			// Shown only with clinics enabled and more than one available clinic, e.g. available
			// clinics {3, 7} show the row, while {3} hides it.
			if(Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled && Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Count > 1) {
				ListMenuItems.Add(
				new MenuItem() {
					Title = "Switch Clinic",
					IconSource = "PritaVia.Base.Resources.clinic_96pt.png",
					OnSelected = async () => {
						// Offers only the user's available clinics and drops ClinicNum 0 from the
						// choices.
						List<ClinicX> listClinicNums = Injection.ResolveCache<ClinicCache>().GetWhere(x => Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(x.ClinicNum) && x.ClinicNum != 0);
						ActionSheetResult<ClinicX> clinicResult = await DisplayActionSheet("Select Clinic", listClinicNums, (clinic) => clinic.Desc);
						// Cancelling, deleting, or picking the clinic already in use leaves
						// everything as it is.
						if(clinicResult.IsCancelled || clinicResult.IsDeleted || clinicResult.Tag.ClinicNum == PreferenceXamCache.Inst.ClinicNum) {
							return;
						}
						await MWLoginVM.SwitchClinics(clinicResult.Tag.ClinicNum, this);
					}
				});
			}
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Switch User",
					IconSource = "PritaVia.Base.Resources.switch_user_96pt.png",
					OnSelected = async () => {
						// Differs from the Logout row only in the extra arguments it passes to
						// LogoutEvents.Logout.
						await LogoutEvents.Logout(this, true, "");
					}
				});
			ListMenuItems.Add(
				new MenuItem() {
					Title = "About",
					IconSource = "PritaVia.Base.Resources.about_96pt.png",
					OnSelected = async () => {
						await NavigationManager.Inst.PushAsync(new AboutPage());
					}
				});			
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Troubleshoot",
					IconSource = "PritaVia.Base.Resources.ic_troubleshoot_black.png",
					OnSelected = async () => {
						await NavigationManager.Inst.PushAsync(new TroubleshootPage());
					}
				});
			ListMenuItems.Add(
				new MenuItem() {
					Title = "Logout",
					IconSource = "PritaVia.Base.Resources.ic_logout_black_128pt.png",
					OnSelected = async () => {
						await LogoutEvents.Logout(this);
					}
				});
		}

		#endregion Navigation

		#region Command

		public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync<MenuItem>(() => ItemSelectedCommand, async (menuItem) => {
			// A null item or a row with no action is ignored instead of throwing.
			if(menuItem?.OnSelected == null) {
				return;
			}
			await menuItem.OnSelected();
		});

		#endregion Command
	}
}
