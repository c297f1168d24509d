/*
 * Builds the staff options menu as a list of titled, icon-bearing items, each holding an async
 * action that opens a page, asks for a patient, provider or clinic, or logs out. The constructor
 * fills ListMenuItems once. It adds eRx only when the cached eRx flag is set, and Switch Clinic
 * only when clinics are enabled and more than one clinic number is available. ItemSelectedCommand
 * runs the tapped item's action. The header properties read the current user and clinic from the
 * injected caches on every access.
 */
#region using

using CodeBase;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using Xamarin.Forms;
using PritaVia.Shared.Pages.Common;
#endregion

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(11)]
	public class MoreOptionsVM : ViewModelBase
	{
		#region Properties
		public string NameLoggedInUser
		{
			get { return Injection.ResolveCache<MobileCacheX>().UserCur.DisplayName; }
		}
		public string ClinicName
		{
			// When the current clinic number has no cached clinic, the fallback object supplies
			// the abbreviation shown, "Clinic Not Found".
			get { return Injection.ResolveCache<ClinicCache>().GetOneByPK(PreferenceXamCache.Inst.ClinicNum, false, new ClinicX() { Abbr = "Clinic Not Found" }).Abbr; }
		}
		public List<MenuItem> ListMenuItems
		{
			get { return GetBindableProperty<List<MenuItem>>(() => ListMenuItems, new List<MenuItem>()); }
			set { SetBindableProperty<List<MenuItem>>(() => ListMenuItems, value); }
		}
		public MenuItem SelectedMenuItem
		{
			// Always reads back as null, and the setter ignores the value and only raises a change
			// notice, so a bound list never holds a selection.
			get { return null; }
			set { RaisePropertyChanged<MenuItem>(() => SelectedMenuItem); }
		}
		public bool IsErxEnabled						
		{
			get { return Injection.ResolveCache<MobileCacheX>().IsErxEnabled; }
		} 
		#endregion

		#region Constructors
		public MoreOptionsVM() :
			base()
		{
			ListMenuItems.Add(new MenuItem()
			{
				Title = "Reports",
				IconSource = "PritaVia.Base.Resources.chart_column_solid.svg",
				OnSelected = async () =>
				{
					await NavigationManager.Inst.PushAsync(ViewManager.ReportsVC.GetPrimaryPage(null));
				}
			});

			ListMenuItems.Add(new MenuItem()
			{
				Title = "Patient Images",
				IconSource = "PritaVia.Base.Resources.image_portrait_solid.svg",
				OnSelected = async () =>
				{
					PatientX patient = null;
					// The callback gets the chosen patient. It first pops the search page, then
					// either shows a toast when the patient is null or opens that patient's file
					// list.
					await NavigationManager.Inst.PushAsync(ViewManager.PatientSearchVC.GetPrimaryPage(out PatientSearchVM _, async (pat) =>
					{
						patient = pat;
						await NavigationManager.Inst.PopAsync();
						if (patient == null)
						{
							Injection.Resolve<IToast>().ShowToastMessage("Please select a patient.");
						}
						else
						{
							// Each document picked in the file list is passed to
							// GetSelectedDocument together with this view model.
							var listPagePatFiles = ViewManager.FileViewerVC.GetPrimaryPage(out FileListVM fileListVM, async (docX) => { await ViewManager.GetSelectedDocument(docX, this); }, false);
							// The patient number is set on the list's view model after the page is
							// built and before it is pushed.
							fileListVM.PatNum = patient.PatNum;
							await NavigationManager.Inst.PushAsync(listPagePatFiles, false);
						}
					}, true));
				}
			});

			ListMenuItems.Add(new MenuItem()
			{
				Title = "Pharmacies",
				IconSource = "PritaVia.Base.Resources.mortar_pestle_solid.svg",
				OnSelected = async () =>
				{
					await NavigationManager.Inst.PushAsync(ViewManager.PharmaciesVC.GetPrimaryPage(null));
				}
			});

			if(IsErxEnabled)
			{
				ListMenuItems.Add(new MenuItem()
				{
					Title = "eRx",
					IconSource = "PritaVia.Base.Resources.prescription_bottle_medical_solid.svg",
					OnSelected = async () =>
					{
						// Non-employee users keep 0 and open eRx directly. Employees must pick an
						// eRx clinician. An empty clinician list, or a cancelled pick that returns
						// null, ends the action without navigating.
						long provNum = 0;
						if(Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee)
						{
							List<ProviderX> listProviders = Injection.ResolveCache<ProviderCache>().GetAllProviders().Where(x => x.IsErxClinician).ToList();
							if(listProviders.IsNullOrEmpty())
							{
								Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...");
								return;
							}
							ProviderX provider = await ViewManager.GetProviderSelection(listProviders);
							if(provider == null)
							{
								return;
							}
							provNum = provider.ProvNum;
						}
						await NavigationManager.Inst.PushAsync(new ErxViewPage(null, provNum, null));
					}
				});
			}

			ListMenuItems.Add(new MenuItem()
			{
				Title = "Settings",
				IconSource = "PritaVia.Base.Resources.gear_solid.svg",
				OnSelected = async () =>
				{
					await NavigationManager.Inst.PushAsync(ViewManager.SettingsVC.GetPrimaryPage(null));
				}
			});

			// For example, clinics enabled with available numbers {3} gives a count of 1 and no
			// item, while {3, 5} adds Switch Clinic.
			if(Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled && Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Count > 1)
			{
				ListMenuItems.Add(new MenuItem()
				{
					Title = "Switch Clinic",
					IconSource = "PritaVia.Base.Resources.building_circle_arrow_right_solid.svg",
					OnSelected = async () =>
					{
						// The choices are re-read from the caches on each tap. They keep only
						// available clinic numbers and drop clinic number 0.
						List<ClinicX> listClinicsToSelect = Injection.ResolveCache<ClinicCache>().GetWhere(x => Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(x.ClinicNum) && x.ClinicNum != 0);
						ActionSheetResult<ClinicX> result = await DisplayActionSheet("Select Clinic", listClinicsToSelect, (clinic) => clinic.Desc, null, "Cancel");
						// A cancelled or deleted result does nothing. Picking the clinic already
						// current also does nothing, e.g. current 5 and pick 5.
						if(result.IsCancelled || result.IsDeleted || result.Tag.ClinicNum == PreferenceXamCache.Inst.ClinicNum)
							return;
						await MWLoginVM.SwitchClinics(result.Tag.ClinicNum, this);
					}
				});
			}

			// Switch User and Logout both go through Logout; Switch User's true keeps the version
			// signed in, back at its staff sign-in page.
			ListMenuItems.Add(new MenuItem()
			{
				Title = "Switch User",
				IconSource = "PritaVia.Base.Resources.user_group_solid.svg",
				OnSelected = async () =>
				{
					await LogoutEvents.Logout(this, true);
				}
			});

			ListMenuItems.Add(new MenuItem()
			{
				Title = "About",
				IconSource = "PritaVia.Base.Resources.circle_info_solid.svg",
				OnSelected = async () =>
				{
					await NavigationManager.Inst.PushAsync(new Common.AboutPage());
				}
			});

			ListMenuItems.Add(new MenuItem()
			{
				Title = "Troubleshoot",
				IconSource = "PritaVia.Base.Resources.screwdriver_wrench_solid.svg",
				OnSelected = async () =>
				{
					await NavigationManager.Inst.PushAsync(new Common.TroubleshootPage());
				}
			});

			ListMenuItems.Add(new MenuItem()
			{
				Title = "Logout",
				IconSource = "PritaVia.Base.Resources.right_from_bracket_solid.svg",
				OnSelected = async () =>
				{
					await LogoutEvents.Logout(this, false);
				}
			});
		} 
		#endregion

		#region Commands
		public IAsyncCommand<MenuItem> ItemSelectedCommand
		{
			get => SetCommandReentranceBlockAsync<MenuItem>(() => ItemSelectedCommand, 
					async (menuItem) =>
					{
						// A null item, or an item with no action, is ignored instead of throwing.
						if(menuItem?.OnSelected == null)
						{
							return;
						}
						await menuItem.OnSelected();
					});
		} 
		#endregion

	}

}
