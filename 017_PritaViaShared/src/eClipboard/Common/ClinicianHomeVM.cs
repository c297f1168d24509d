/*
 * Drives the clinician home screen. On appearing it loads the signed-in user, but only when no
 * user or a different user is loaded. If that load fails, it logs out and returns home. For users
 * with a provider number it fills today's appointment list. Commands refresh the list, pick a
 * patient from an appointment or from a search, open security settings after clinical validation,
 * or log out. Both ways of picking a patient follow the same order: tell the server which patient
 * the device is on, then mark that patient as selected on the page on top. Web calls go through
 * the connection manager with separate handlers for web, Xamarin and other exceptions.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using eClipboard;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.eClipboard.Patient.PageControl;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamPage(XamPageTypes.ClinicianHome, false, IsClinical = true)]
	public class ClinicianHomeVM : ViewModelBase
	{
		public UserOdX UserOdCur
		{
			get => GetBindableProperty<UserOdX>(() => UserOdCur, null);
			set => SetBindableProperty<UserOdX>(() => UserOdCur, value);
		}
		public List<TimeSlotBindable> ListProviderAppts
		{
			get => GetBindableProperty<List<TimeSlotBindable>>(() => ListProviderAppts, null);
			set => SetBindableProperty<List<TimeSlotBindable>>(() => ListProviderAppts, value);
		}
		public bool ShowAppointments
		{
			get => GetBindableProperty(() => ShowAppointments, false);
			set => SetBindableProperty<bool>(() => ShowAppointments, value);
		}
		public bool ShowEmptyApptsMessage
		{
			get
			{
				// Returns true for a null list as well as an empty one, so before the first fill
				// it reports empty.
				if (ListProviderAppts.IsNullOrEmpty())
					return true;
				else
					return false;
			}
		}
		public bool IsListRefreshing
		{
			get => GetBindableProperty(() => IsListRefreshing, false);
			set => SetBindableProperty<bool>(() => IsListRefreshing, value);
		}

		public ClinicianHomeVM()
		{
		}

		public async override Task OnAppearingExt()
		{
			// Compares against the cached current user number, so a user change makes the page
			// load again.
			if (UserOdCur != null && UserOdCur.UserNum == PreferenceXamCache.Inst.CurUserNum)
				return;

			await ShowLoadingPage("Loading...");

			try 
			{
				// Any exception counts as failed validation. The loading page is hidden, the user
				// is logged out, clinic-sensitive preferences are refreshed and the app goes home
				// before returning.
				UserOdCur = await Injection.Resolve<IUserOD>().GetUserSecure();
			}
			catch (Exception ex)
			{
				await HideLoadingPage();
				await Injection.Resolve<IUserOD>().Logout();
				PreferenceXamCache.Inst.RefreshAppSensitivePrefs(PreferenceXamCache.Inst.ClinicNum);
				Injection.Resolve<IToast>().ShowToastError("Validation failed.", ToastLength.Short);
				NavigationManager.Inst.GoToHomePage(false);
				return;
			}

			// Only a positive provider number loads appointments, and ShowAppointments is turned
			// on only when that list has items.
			if (UserOdCur.ProvNum > 0)
			{
				await FillAppointmentList();
				if(!ShowEmptyApptsMessage)
					ShowAppointments = true;
			}
			else
				ShowAppointments = false;

			await HideLoadingPage();
		}

		public IAsyncCommand RefreshApptListCommand => SetCommandReentranceBlockAsync(() => RefreshApptListCommand, async () =>
		{
			await FillAppointmentList();
		});
		public IAsyncCommand<TimeSlotBindable> ItemSelectedCommand => SetCommandReentranceBlockAsync<TimeSlotBindable>(() => ItemSelectedCommand, async (item) =>
		{
			// The sheet maps true and false to Yes and No; choosing No or cancelling returns
			// before any loading page is shown.
			var patSelected = await DisplayActionSheet<bool>("Do you want to select this patient?", new List<bool>{ true, false }, 
					(val) => { return (val == true ? "Yes" : "No"); });
		
			if (patSelected.Tag == false || patSelected.IsCancelled)
				return;
			await ShowLoadingPage("Loading...");
			await ConnectionManager.Inst.RunWebMethod(
				async () =>
				{
					await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(item.ApptCur.PatNum);
				},
				async (webEx) =>
				{
					await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
				},
				async (xamEx) =>
				{
					await DisplayAlert("Error", xamEx.Message, "OK");
				},
				async (ex) =>
				{
					await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
				}, showError: true);

			//Set patient
			var topPage = NavigationManager.Inst.GetTopPage();
			// The patient is fetched by the appointment's patient number and then set as selected
			// on the current top page.
			var pat = await Injection.Resolve<IPatientInfo>().GetPatient(item.ApptCur.PatNum);
			await Injection.Resolve<IPatientInfo>().SetSelectedPatient(pat, topPage);

			await HideLoadingPage();
		});
		public IAsyncCommand OpenPatientSelectCommand => SetCommandReentranceBlockAsync(() => OpenPatientSelectCommand, async () =>
		{
			// The search page gets a callback for the chosen patient: set the device's patient,
			// pop the search page, then select the patient.
			await NavigationManager.Inst.PushAsync(ViewManager.PatientSearchVC.GetPrimaryPage(async (pat) => {
				await ConnectionManager.Inst.RunWebMethod(
					async () =>
					{
						await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(pat.PatNum);
					},
					async (webEx) =>
					{
						await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
					},
					async (xamEx) =>
					{
						await DisplayAlert("Error", xamEx.Message, "OK");
					},
					async (ex) =>
					{
						await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
					}, showError: true);
				// Popping first makes GetTopPage below return the page beneath the search page
				// rather than the search page itself.
				await NavigationManager.Inst.PopAsync();

				//Set patient
				var topPage = NavigationManager.Inst.GetTopPage();
				await Injection.Resolve<IPatientInfo>().SetSelectedPatient(pat, topPage);
			}, true), true);
		});
		public IAsyncCommand OpenSettingsCommand => SetCommandReentranceBlockAsync(() => OpenSettingsCommand, async () =>
		{
			
			// Settings open only after clinical validation passes; the page is built by binding a
			// new SecuritySettingsVM to its view inside a PageBase.
			if (!await Injection.Resolve<IViewManager>().ValidateClinical())
			{
				Injection.Resolve<IToast>().ShowToastError("Validation failed.", ToastLength.Short);
				return;
			}

			var newVM = new SecuritySettingsVM();
			var newV = new SecuritySettings() { BindingContext = newVM };
			var newPage = new PageBase() { Content = newV, Title = "Security Settings" };

			await NavigationManager.Inst.PushAsync(newPage, false);
		});
		public IAsyncCommand LogoutClinicalCommand => SetCommandReentranceBlockAsync(() => LogoutClinicalCommand, async () =>
		{
      // The confirmation is shown through the topmost view model rather than this one.
      var vm = NavigationManager.Inst.GetTopViewModel();
			var result = await vm.DisplayOkCancel("Attention", "Any progress on the current screen will be lost and you will be returned to the Checkin screen.\nWould you like to continue?");

			if (!result)
				return;

			// The patient is deselected before the logout, and then the app returns to the home
			// page.
			await Injection.Resolve<IPatientInfo>().DeselectPatient();
			await Injection.Resolve<IUserOD>().Logout();
			NavigationManager.Inst.GoToHomePage(false);
		});

		async Task FillAppointmentList()
		{
			IsListRefreshing = true;

			// Starts empty, so when the call throws the list below is cleared rather than left
			// stale.
			List<AppointmentX> appointmentXes = new List<AppointmentX>();
			await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				appointmentXes = await Injection.Resolve<IAppointments>().GetTodaysApptsForProvider(UserOdCur.ProvNum);
			},
			async (webEx) =>
			{
				// Load errors are not shown here; they are passed in the background to
				// SubmitUnhandledException when one is set.
				TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(webEx, false)));
			},
			async (xamEx) =>
			{
				TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(xamEx, false)));
			},
			async (ex) =>
			{
				TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(ex, false)));
			},
			showError: true);

			// Each appointment becomes an AppointmentTimeSlot whose colors come from the
			// provider's and confirmation definition's ARGB values, typed as TimeSlotBindable for
			// the list.
			ListProviderAppts = (from x in appointmentXes select new AppointmentTimeSlot() 
			{
				ApptCur = x, 
				ApptColor = System.Drawing.Color.FromArgb(x.Provider.ProvColor),
				ConfirmedColor = System.Drawing.Color.FromArgb(x.ConfirmedDef.ItemColor),
				ListDisplayItems = x.ListApptViewDisplayItems
			}).ToList<TimeSlotBindable>();

			IsListRefreshing = false;
		}

		/// <summary>
		/// Returns false when no patient is found for the number or the selection is refused;
		/// returns true only when both steps succeed.
		/// </summary>
		public async Task<bool> AutoSelectPatient(long patNum)
		{
			var selectedPat = await Injection.Resolve<IPatientInfo>().GetPatient(patNum);
			if (selectedPat is null)
				return false;

			//Set patient
			var topPage = NavigationManager.Inst.GetTopPage();
			if (!await Injection.Resolve<IPatientInfo>().SetSelectedPatient(selectedPat, topPage))
				return false;

			return true;
		}
	}
}
