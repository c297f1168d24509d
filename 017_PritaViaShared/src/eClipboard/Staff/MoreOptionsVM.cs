/*
 * Builds the staff "more options" menu as a list of MenuItem entries, each pairing a title and
 * embedded SVG icon resource with an async action that usually pushes a page through
 * NavigationManager. The constructor fills ListMenuItems once, adding eRx and Switch Clinic only
 * when the injected MobileCacheX allows them at that moment. ItemSelectedCommand runs the tapped
 * item's action. The user name, clinic abbreviation and eRx flag are read from the injected caches
 * on every get.
 */
using CodeBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.Pages.Common;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(ViewModelBase.XamInternalReferenceNumbers.MoreOptionsVM)]
	public class MoreOptionsVM:ViewModelBase {

		public string NameLoggedInUser {
			get { 
			  return Injection.ResolveCache<MobileCacheX>().UserCur.DisplayName;
			}
		}

		public string ClinicName {
			get {
				// The cache is read on every get, so the abbreviation follows whatever ClinicNum
				// PreferenceXamCache currently holds, for example after Switch Clinic.
				return Injection.ResolveCache<ClinicCache>().GetOneByPK(Common.PreferenceXamCache.Inst.ClinicNum, false, new ClinicX() { Abbr = "Clinic Not Found" }).Abbr;
			}
		}

		public List<MenuItem> ListMenuItems { get => GetBindableProperty(() => ListMenuItems, new List<MenuItem>()); set => SetBindableProperty(() => ListMenuItems, value); }

		/// <summary>
		/// The getter always returns null and the setter stores nothing; it only raises a change
		/// notification so that bindings read null again.
		/// </summary>
		public MenuItem SelectedMenuItem {
			get => null;
			set {
				RaisePropertyChanged(() => SelectedMenuItem);
			}
		}

		public bool IsErxEnabled {
			get {
				return Injection.ResolveCache<MobileCacheX>().IsErxEnabled;
			}
		}

		/// <summary>
		/// Pushes the patient search page with a callback. On a pick, the callback pops the search
		/// page, then either shows a toast when the patient is null or opens the file viewer for
		/// that patient.
		/// </summary>
		async Task ShowPatientSelection() {
			PatientSearchVM psvm = null;
			PatientX patient = null;

			await NavigationManager.Inst.PushAsync(ViewManager.PatientSearchVC.GetPrimaryPage(out psvm, async (pat) => {
				patient = pat;
				await NavigationManager.Inst.PopAsync();
				if (patient == null) {
					Injection.Resolve<IToast>().ShowToastMessage("Please select a patient.");
					return;
				}
				FileListVM flvm;
				var page = ViewManager.FileViewerVC.GetPrimaryPage(out flvm, (docX) => ViewManager.GetSelectedDocument(docX, this), false);
				// PatNum is set on the file list view model after the page is built but before it
				// is pushed.
				flvm.PatNum = patient.PatNum;
				await NavigationManager.Inst.PushAsync(page);
			}, true), false);
		}


		public MoreOptionsVM() {
			ListMenuItems.Add(new MenuItem {
				Title = "Reports",
				IconSource = "PritaVia.Base.Resources.chart_column_solid.svg",
				OnSelected = async () => {
					await NavigationManager.Inst.PushAsync(ViewManager.ReportsVC.GetPrimaryPage(null, false));
				}
			});

			ListMenuItems.Add(new MenuItem {
				Title = "Patient Images",
				IconSource = "PritaVia.Base.Resources.image_portrait_solid.svg",
				OnSelected = async () => {
					await ShowPatientSelection();
				}
			});

			ListMenuItems.Add(new MenuItem {
				Title = "Pharmacies",
				IconSource = "PritaVia.Base.Resources.mortar_pestle_solid.svg",
				OnSelected = async () => {
					await NavigationManager.Inst.PushAsync(ViewManager.PharmaciesVC.GetPrimaryPage(null, false));
				}
			});

			// Checked only at construction, so a later change to IsErxEnabled does not add or
			// remove this item.
			if (IsErxEnabled) {
				ListMenuItems.Add(new MenuItem {
					Title = "eRx",
					IconSource = "PritaVia.Base.Resources.prescription_bottle_medical_solid.svg",
					OnSelected = async () => {
						// Non-employee users open eRx with provNum 0. Employees must pick an eRx
						// clinician, and having none or cancelling the picker stops before
						// navigation.
						long provNum = 0;
						if (Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee) {
							var erxClinicians = Injection.ResolveCache<ProviderCache>().GetAllProviders().Where(x => x.IsErxClinician).ToList();
							if (erxClinicians.IsNullOrEmpty()) {
								Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...");
								return;
							}
							var curProvider = await ViewManager.GetProviderSelection(erxClinicians);
							if (curProvider == null) {
								return;
							}
							provNum = curProvider.ProvNum;
						}
						await NavigationManager.Inst.PushAsync(new ErxViewPage(null, provNum));
					}
				});
			}

			ListMenuItems.Add(new MenuItem {
				Title = "Settings",
				IconSource = "PritaVia.Base.Resources.gear_solid.svg",
				OnSelected = async () => {
					await NavigationManager.Inst.PushAsync(ViewManager.SettingsVC.GetPrimaryPage());
				}
			});

			// Needs clinics enabled and at least two available clinic numbers; with one clinic
			// there is nothing to switch to.
			if (Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled && Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Count > 1) {
				ListMenuItems.Add(new MenuItem {
					Title = "Switch Clinic",
					IconSource = "PritaVia.Base.Resources.building_circle_arrow_right_solid.svg",
					OnSelected = async () => {
						// ClinicNum 0 is excluded even when it appears in ListAvailableClinicNums.
						var listClinics = Injection.ResolveCache<ClinicCache>().GetWhere(x => Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(x.ClinicNum) && x.ClinicNum != 0);
						var result = await DisplayActionSheet("Select Clinic", listClinics, (clinic) => { return clinic.Desc; }, null);
						// Picking the clinic that is already current is treated like a cancel, so
						// SwitchClinics runs only for a real change.
						if (result.IsCancelled || result.IsDeleted || result.Tag.ClinicNum == Common.PreferenceXamCache.Inst.ClinicNum) {
							return;
						}
						await MWLoginVM.SwitchClinics(result.Tag.ClinicNum, this);
					}
				});
			}

			ListMenuItems.Add(new MenuItem {
				Title = "Switch User",
				IconSource = "PritaVia.Base.Resources.user_group_solid.svg",
				OnSelected = async () => {
					// Differs from the Logout item only by passing true to LogoutEvents.Logout.
					await LogoutEvents.Logout(this, true);
				}
			});

			ListMenuItems.Add(new MenuItem {
				Title = "About",
				IconSource = "PritaVia.Base.Resources.circle_info_solid.svg",
				OnSelected = async () => {
					await NavigationManager.Inst.PushAsync(new Common.AboutPage());
				}
			});

			ListMenuItems.Add(new MenuItem {
				Title = "Troubleshoot",
				IconSource = "PritaVia.Base.Resources.screwdriver_wrench_solid.svg",
				OnSelected = async () => {
					await NavigationManager.Inst.PushAsync(new Common.TroubleshootPage());
				}
			});

			ListMenuItems.Add(new MenuItem {
				Title = "Logout",
				IconSource = "PritaVia.Base.Resources.right_from_bracket_solid.svg",
				OnSelected = async () => {
					await LogoutEvents.Logout(this);
				}
			});
		}

		/// <summary>
		/// The reentrance block keeps a second tap from starting another action while one is still
		/// awaited. A null item or an item without OnSelected is ignored.
		/// </summary>
		public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (menuItem) => {
			if (menuItem?.OnSelected == null) {
				return;
			}
			await menuItem.OnSelected.Invoke();
		});
	}
}
