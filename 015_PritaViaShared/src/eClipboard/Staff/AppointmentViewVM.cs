using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(6)]
	public class AppointmentViewVM : ViewModelBase {

		/// <summary>
		/// Only these three statuses can be picked on this screen; a new list is built on every
		/// read.
		/// </summary>
		public List<AptStatus> ListAptStatuses {
			get => new List<AptStatus>() {
					AptStatus.Scheduled,
					AptStatus.UnschedList,
					AptStatus.Planned
				};
		}

		/// <summary>
		/// A new appointment always gets a "(None)" entry; an existing one gets it only when it has
		/// no provider yet.
		/// </summary>
		public List<ProviderX> ListAvailableProviders {
			get => GetAvailableProviders(IsNewAppointment, Appointment?.ProvNum ?? 0);
		}

		/// <summary>
		/// Hygienist is optional, so "(None)" is always offered.
		/// </summary>
		public List<ProviderX> ListAvailableHygienists {
			get => GetAvailableProviders(true, Appointment?.HygNum ?? 0);
		}

		public List<AppointmentTypeX> ListAvailableAppointmentTypes {
			get {
				List<AppointmentTypeX> appointmentTypeXList = Injection
					.ResolveCache<AppointmentTypeCache>()
					.GetAll();

				appointmentTypeXList = appointmentTypeXList
					.OrderBy(x => x.ItemOrder)
					.ToList();

				// "(None)" goes first with AppointmentTypeNum 0, ahead of the types sorted by
				// ItemOrder.
				appointmentTypeXList.Insert(0, new AppointmentTypeX() {
					AppointmentTypeNum = 0,
					AppointmentTypeName = "(None)"
				});

				return appointmentTypeXList;
			}
		}

		public List<DefX> ListAvailableConfirmStatuses {
			get {
				List<DefX> confirmStatuses = Injection
					.ResolveCache<DefCache>()
					.GetAllForCategory(DefCat.ApptConfirmed);

				confirmStatuses = confirmStatuses
					.OrderBy(x => x.ItemOrder)
					.ToList();

				return confirmStatuses;
			}
		}

		/// <summary>
		/// Falls back to the first ApptConfirmed def when the edited copy has none. The setter
		/// keeps ConfirmedDef and ConfirmedDefNum in step and needs a non-null value.
		/// </summary>
		public DefX ApptEditedConfirmedDef {
			get {
				return AppointmentEditted?.ConfirmedDef
					?? Injection
					.ResolveCache<DefCache>()
					.GetAllForCategory(DefCat.ApptConfirmed)
					.FirstOrDefault();
			}
			set {
				AppointmentEditted.ConfirmedDef = value;
				AppointmentEditted.ConfirmedDefNum = value.DefNum;
			}
		}

		private const int MAX_APPT_DURATION = 390;

		public List<string> ListApptDurations {
			get {
				int minTimeIncrement = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement;
				List<string> apptDurations = new List<string>();
				// Steps from the clinic time increment up to 390. With an increment of 10 this
				// gives "10", "20", ... "390".
				for (int i = minTimeIncrement; i <= MAX_APPT_DURATION; i += minTimeIncrement) {
					apptDurations.Add(i.ToString());
				}
				// Puts the current duration at the top when it isn't a step, for example 45 with a
				// 10-minute increment, so the picker can still show it.
				if (!apptDurations.Contains(NewApptDuration)) {
					apptDurations.Insert(0, NewApptDuration.ToString());
				}
				return apptDurations;
			}
		}

		//Keeps track of what duration the user has selected so that it can be saved to AppointmentEditted when "Save" is clicked.
		public string NewApptDuration {
			get => GetBindableProperty(() => NewApptDuration, null);
			set => SetBindableProperty(() => NewApptDuration, value);
		}

		///<summary>
		///The appointment which is currently selected.
		///</summary>
		public AppointmentX Appointment {
			get => GetBindableProperty(() => this.Appointment, null);
			set => SetBindableProperty(() => this.Appointment, value);
		}

		///<summary>
		///A temporary copy of the current AppointmentX. Used to track changes to the appointment when editing it.
		///</summary>
		[ODBindableProperty("ApptEditedConfirmedDef")]
		public AppointmentX AppointmentEditted {
			get => GetBindableProperty(() => this.AppointmentEditted, null);
			set {
				SetBindableProperty(() => this.AppointmentEditted, value);
				// Each time the edited copy is replaced, the duration picker resets to that copy's
				// length.
				NewApptDuration = value?.AppointmentDuration.ToString();
			}
		}

		///<summary>
		///The patient which is currently selected. If this is modified, update AppointmentEditted.PatNum as well.
		///</summary>
		[ODBindableProperty("IsPatientSelected")]
		public PatientX Patient {
			get => GetBindableProperty(() => this.Patient, null);
			set => SetBindableProperty(() => this.Patient, value);
		}

		///<summary>
		///Determines whether or not a patient is selected for this appointment.
		///</summary>
		public bool IsPatientSelected {
			// Needs both a Patient object and a PatNum on the edited copy. AppointmentEditted must
			// be set first, which the constructor does.
			get => this.Patient != null
				&& AppointmentEditted.PatNum != 0;
		}

		///<summary>
		///Determines whether or not this is a newly created appointment.
		///</summary>
		public bool IsNewAppointment {
			get => GetBindableProperty(() => this.IsNewAppointment, false);
			set => SetBindableProperty(() => this.IsNewAppointment, value);
		}

		///<summary>
		///Determines whether or not the appointment is in "edit mode."  When in "edit mode," the appointment fields are editable,
		///and the page will display the "save" and "cancel" buttons instead of the edit button.
		///</summary>
		[ODBindableProperty("Appointment", "AppointmentEditted", "Title")]
		public bool IsEditing {
			get => GetBindableProperty(() => this.IsEditing, false);
			set => SetBindableProperty(() => this.IsEditing, value);
		}

		public string Title {
			get => IsEditing ? "Appointment Edit" : "Appointment View";
		}

		public AppointmentViewVM(AppointmentX appointment, PatientX patient) {
			// Marks the procedures as belonging to this appointment before it is stored and
			// copied.
			appointment.ListProceduresOnThisAppointment?.ForEach(x => x.SetIsOnGivenApt(appointment.AptNum));
			Appointment = appointment;
			// Edits go to a deep copy, so Cancel can restore the original by copying again.
			AppointmentEditted = Appointment.GetDeepCopy();
			Patient = patient;
			// A null patient is what marks the appointment as new, and new appointments open in
			// edit mode.
			IsNewAppointment = (Patient == null);
			IsEditing = IsNewAppointment;//If this is a new appointment, start editing right away.
		}

		///<summary>
		///If the appointment is not new, open up the patient information page for the patient on this appointment.
		///Will prompt the user if they are currently editing this appointment to confirm their intent.
		///</summary>
		public IAsyncCommand PatientInfoCommand {
			get => SetCommandReentranceBlockAsync(() => PatientInfoCommand, async () => {
				if (IsPatientSelected == false) {
					return;
				}
				if (IsEditing) {
					bool shouldContinueLosingChanges = await DisplayContinueCancel("Editing", "You are currently editing this appointment. You will lose your changes if you navigate away. Do you want to continue?");
					if (!shouldContinueLosingChanges) {
						return;
					}
					// Throws away the edits before leaving, so coming back shows the saved
					// appointment.
					await CancelExistingCommand.ExecuteAsync();
				}
				await ViewManager.PatientSearchVC.OpenSecondaryPage(Patient, openBack: true);
			});
		}

		///<summary>
		///Switches the application to the appointments page with this appointment in view.
		///</summary>
		public IAsyncCommand ViewApptOnCalendar {
			get => SetCommandReentranceBlockAsync(() => ViewApptOnCalendar, async () => {
				await ShowLoadingPage("Loading...");
				// The tab switch and calendar load run in the background, so the loading page is
				// hidden without waiting for them.
				TaskEx.FireAndForget(async () => {
					NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
					AppointmentsVM.Inst.DateCur = Appointment.AptDateTime.Date;
					await AppointmentsVM.Inst.DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(default, Appointment.AptDateTime.Date));
					if (!AppointmentsVM.Inst.AptViewHasTargetAppt(Appointment)) {
						// If the current appointment view doesn't contain this appointment, it
						// switches to view 0.
						await AppointmentsVM.Inst.SwitchAppointmentView(0);
					}
					// Pops pages until the appointments page is on top, stopping after 100 pops so
					// the loop cannot run forever.
					for (int popCount = 0; popCount < 100 && !(NavigationManager.Inst.GetTopPage(TabPageTitles.Appts) is AppointmentsPage); popCount++) {
						await NavigationManager.Inst.PopAsync(TabPageTitles.Appts);
					}
				});
				await HideLoadingPage();
			});
		}

		///<summary>
		///Switches the app into edit mode, where the text entry fields and confirmation buttons appear,
		///and the user can now edit the appointment information
		///</summary>
		public IAsyncCommand BeginEditingCommand {
			get => SetCommand(() => BeginEditingCommand, () => {
				// New appointments are already in edit mode, and without a patient there is
				// nothing to edit.
				if (!IsPatientSelected || IsNewAppointment) {
					return;
				}
				IsEditing = true;
			});
		}

		///<summary>
		///Performs validation, then sends AppointmentEditted to the server to be saved.
		///</summary>
		public IAsyncCommand SaveAppointmentCommand {
			get => SetCommandReentranceBlockAsync(() => SaveAppointmentCommand, async () => {
				bool isValid = await ValidateAppointment();
				if (!isValid) {
					return;
				}
				// The copy is compared only after validation, because ValidateAppointment may have
				// rewritten Pattern.
				if (AppointmentEditted.IsEqual(Appointment)) {//If no changes have been made, just exit editing mode without making a web call or refreshing the page.
					IsEditing = false;
					return;
				}
				await ShowLoadingPage("Saving appointment...");
				AppointmentX apptUpdated = null;
				bool doSaveUIOnSuccess = await ConnectionManager.Inst.RunWebMethod(
					async () => {
						apptUpdated = await Injection.Resolve<IAppointments>().SaveAppt(AppointmentEditted, IsNewAppointment);
					},
					async (WebException webEx) => {
						await DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK");
					},
					async (XamException xamEx) => {
						await DisplayAlert("Error", xamEx.Message, "OK");
					},
					async (System.Exception ex) => {
						await DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK");
					},
					true
				);
				if (doSaveUIOnSuccess) {
					// The server's result is copied into the existing Appointment object, and a
					// fresh edit copy is taken from it.
					apptUpdated.CopyTo(Appointment);
					AppointmentEditted = Appointment.GetDeepCopy();
					IsEditing = false;
					IsNewAppointment = false;
				}
				await HideLoadingPage();
			});
		}

		///<summary>
		///Allows the user to select which patient this new appointment will belong to.
		///</summary>
		public IAsyncCommand SelectPatientCommand {
			get => SetCommandReentranceBlockAsync(() => SelectPatientCommand, async () => {
				if (!IsNewAppointment) {
					return;
				}
				await NavigationManager.Inst.PushAsync(
					ViewManager.PatientSearchVC.GetPrimaryPage(
						async (pat) => {
							Patient = pat;
							// PatNum on the edited copy has to match Patient, or IsPatientSelected
							// stays false.
							AppointmentEditted.PatNum = Patient?.PatNum ?? 0;
							await NavigationManager.Inst.PopAsync();
						},
						openBack: true
					)
				);
			});
		}

		///<summary>
		///Cancels any edits that the user made to AppointmentEditted, and leaves edit mode.
		///</summary>
		public IAsyncCommand CancelExistingCommand {
			get => SetCommandReentranceBlockAsync(() => CancelExistingCommand, async () => {
				AppointmentEditted = Appointment.GetDeepCopy();
				IsEditing = false;
			});
		}

		///<summary>
		///Cancels and returns back the previous page.
		///</summary>
		public IAsyncCommand CancelNewCommand {
			get => SetCommandReentranceBlockAsync(() => CancelNewCommand, async () => {
				await NavigationManager.Inst.PopAsync();
			});
		}

		public IAsyncCommand<AppointmentTypeX> AppointmentTypeChangedCommand {
			get => SetCommand<AppointmentTypeX>(() => AppointmentTypeChangedCommand, (selectedType) => {
				if (string.IsNullOrEmpty(selectedType?.Pattern) || !IsEditing) {
					return;
				}
				// Each pattern character stands for 5 minutes, so a 12-character pattern gives
				// "60".
				NewApptDuration = (selectedType.Pattern.Length * 5).ToString();
			});
		}

		private async Task<bool> ValidateAppointment() {
			if (!Validate()) {
				return false;
			}
			// Converts the chosen duration into a pattern and stores it before the provider and
			// patient checks run.
			if (!TryGetMinutesToPattern(NewApptDuration, AppointmentEditted.Pattern, out string pattern)) {
				await DisplayAlert("Appointment Duration", "Invalid appointment length.", "Ok");
				return false;
			}
			AppointmentEditted.Pattern = pattern;
			if (AppointmentEditted.ProvNum == 0) {
				await DisplayAlert("Missing Provider", "Please select a provider.", "Ok");
				return false;
			}
			if (!IsPatientSelected) {
				await DisplayAlert("Missing Patient", "Please select a patient.", "Ok");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts 5 to 390 minutes. A pattern that is too short is padded with '/' and existing
		/// characters are kept. A pattern that is too long is rebuilt entirely from '/'. Example:
		/// 30 minutes with "XX" gives "XX////".
		/// </summary>
		public static bool TryGetMinutesToPattern(string minutesStr, string patternCur, out string result) {
			result = "";
			if (string.IsNullOrWhiteSpace(minutesStr)
					|| !int.TryParse(minutesStr, out int minutesInt)
					|| minutesInt < 5
					|| minutesInt > MAX_APPT_DURATION) {
				return false;
			}
			// Remainders are dropped, so 47 minutes becomes 9 characters, which is 45 minutes.
			int patternNewChars = minutesInt / 5;
			patternCur = patternCur ?? "";
			if (patternCur.Length == patternNewChars) {
				result = patternCur;
			}
			else if (patternCur.Length < patternNewChars) {
				result = patternCur + new string('/', patternNewChars - patternCur.Length);
			}
			else {
				result = new string('/', patternNewChars);
			}
			return true;
		}

		private static List<ProviderX> GetAvailableProviders(bool includeNoneProvider, long provNumCur) {
			List<ProviderX> providers = Injection.ResolveCache<ProviderCache>().GetAllProviders(false);
			if (includeNoneProvider || provNumCur == 0) {
				providers.Insert(0, new ProviderX() {
					ProvNum = 0,
					Abbreviation = "(None)",
				});
			}
			// If the current provider is not in the list, it is looked up by key and added with
			// "(Hidden)" on its name, so the existing choice can still be shown.
			bool isProviderCurPresent = providers.Any(x => x.ProvNum == provNumCur);
			if (!isProviderCurPresent) {
				ProviderX providerCur = Injection.ResolveCache<ProviderCache>().GetOneByPK(provNumCur, true, null);
				providerCur.Abbreviation = $"{providerCur.Abbreviation}(Hidden)";
				providers.Add(providerCur);
			}
			return providers;
		}

	}
}
