/*
 * Backs a page for viewing, creating and editing one appointment. It keeps the loaded
 * `Appointment` untouched and binds all edits to a deep copy, `AppointmentEditted`. Saving
 * validates the copy, re-points its procedures, and sends it to `IAppointments.SaveAppt` through
 * `ConnectionManager`. The result is copied back into `Appointment` and a fresh copy is made from
 * it. Cancelling replaces the copy with a new deep copy of the original. A null patient in the
 * constructor marks the appointment as new and starts it in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {

	[XamPage(PageTitles.Appointments)]
	public class AppointmentViewVM : ViewModelBase {

		/// <summary>
		/// Upper bound of 390 minutes, shared by the duration picker and by
		/// `TryGetMinutesToPattern` validation.
		/// </summary>
		private const int MAX_APPT_DURATION = 6 * 60 + 30; // 6.5hrs
		public List<AptStatus> ListAptStatuses { get => new List<AptStatus>() { AptStatus.Scheduled, AptStatus.Complete, AptStatus.PtNote }; }

		/// <summary>
		/// For a new appointment, "(None)" is always offered. For an existing one, it is offered
		/// only while `ProvNum` is 0. Hygienists always get "(None)".
		/// </summary>
		public List<ProviderX> ListAvailableProviders { get => GetAvailableProviders(IsNewAppointment, Appointment?.ProvNum ?? 0); }
		public List<ProviderX> ListAvailableHygienists { get => GetAvailableProviders(includeNoneProvider: true, Appointment?.HygNum ?? 0); }

		public List<AppointmentTypeX> ListAvailableAppointmentTypes {
			get {
				// Every access builds a new list sorted by `ItemOrder`, with a "(None)" entry
				// numbered 0 placed first.
				var lst = Injection.ResolveCache<AppointmentTypeCache>().GetAll();
				lst = lst.OrderBy(x => x.ItemOrder).ToList();
				lst.Insert(0, new AppointmentTypeX() { AppointmentTypeNum = 0, AppointmentTypeName = "(None)" });
				return lst;
			}
		}

		public List<DefX> ListAvailableConfirmStatuses {
			get {
				var lst = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed);
				lst = lst.OrderBy(x => x.ItemOrder).ToList();
				return lst;
			}
		}

		public DefX ApptEditedConfirmedDef {
			// Falls back to the first `ApptConfirmed` definition when there is no edited
			// appointment. The setter writes both the definition and its `DefNum`, so the two stay
			// in step.
			get => AppointmentEditted?.ConfirmedDef ?? Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault();
			set {
				AppointmentEditted.ConfirmedDef = value;
				AppointmentEditted.ConfirmedDefNum = value.DefNum;
			}
		}

		public List<string> ListApptDurations {
			get {
				List<string> listLengthValues = new List<string>();
				// Steps from one time increment up to 390 minutes. For example, an increment of 10
				// yields "10", "20", … "390".
				for (int i = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement; i <= MAX_APPT_DURATION; i += Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement) {
					listLengthValues.Add(i.ToString());
				}
				// A current duration that is off the increment grid is put first so the picker can
				// still show it. For example, "45" with 10-minute steps.
				if (!listLengthValues.Contains(NewApptDuration)) {
					listLengthValues.Insert(0, NewApptDuration.ToString());
				}
				return listLengthValues;
			}
		}

		public string NewApptDuration {
			get => GetBindableProperty(() => NewApptDuration, null);
			set => SetBindableProperty(() => NewApptDuration, value);
		}


		public AppointmentX Appointment {
			get => GetBindableProperty(() => Appointment, (AppointmentX)null);
			set => SetBindableProperty(() => Appointment, value);
		}

		[ODBindableProperty(nameof(ApptEditedConfirmedDef))]
		public AppointmentX AppointmentEditted {
			get => GetBindableProperty(() => AppointmentEditted, (AppointmentX)null);
			set {
				SetBindableProperty(() => AppointmentEditted, value);
				// The duration text is seeded from the edited appointment and becomes null when
				// the value is null.
				NewApptDuration = value?.AppointmentDuration.ToString();
				// wipe and reconstruct the list each time so that we're not dealing with adding/removing indexes,
				//  only needs to happen when making a new AppointmentEditted from Appointment, which also triggers this path
				// clear the list, then copy original list, for each, set isselected = whether or not this appointment belongs to that proc
				//  and then convert to bindable
				List<ProcedureXBindable> lstProceduresBindables = AppointmentEditted.ListProceduresOnThisAppointment.Select(x => (ProcedureXBindable)x).ToList();
				// A procedure is selected when its `AptNum` matches the original appointment. This
				// is why `Appointment` must be assigned before this setter runs.
				lstProceduresBindables.ForEach(x => x.IsSelected = x.AptNum == Appointment.AptNum);
				ListProcedures = lstProceduresBindables;
			}
		}

		[ODBindableProperty(nameof(IsPatientSelected))]
		public PatientX Patient {
			get => GetBindableProperty(() => Patient, (PatientX)null);
			set => SetBindableProperty(() => Patient, value);
		}

		/// <summary>
		/// Needs both a `Patient` object and a nonzero `PatNum` on the edited copy.
		/// </summary>
		public bool IsPatientSelected { get => Patient != null && AppointmentEditted.PatNum != 0; }


		public bool IsNewAppointment {
			get => GetBindableProperty(() => IsNewAppointment, false);
			set => SetBindableProperty(() => IsNewAppointment, value);
		}

		[ODBindableProperty(nameof(Appointment), nameof(AppointmentEditted), nameof(Title))]
		public bool IsEditing {
			get => GetBindableProperty(() => IsEditing, false);
			set => SetBindableProperty(() => IsEditing, value);
		}

		public string Title { get => IsEditing ? "Appointment Edit" : "Appointment View"; }

		public List<ProcedureXBindable> ListProcedures {
			get => GetBindableProperty(() => ListProcedures, (List<ProcedureXBindable>)null);
			set => SetBindableProperty(() => ListProcedures, value);
		}

		public AppointmentViewVM(AppointmentX appointment, PatientX patient) {

			// Order matters here: the `AppointmentEditted` setter reads `Appointment.AptNum`. A
			// null patient means a new appointment, which opens already in edit mode.
			Appointment = appointment;
			AppointmentEditted = Appointment.GetDeepCopy<AppointmentX>();
			Patient = patient;
			IsNewAppointment = Patient == null;
			IsEditing = IsNewAppointment;

		} // end constructor

		public IAsyncCommand PatientInfoCommand {
			get => SetCommandReentranceBlockAsync(() => PatientInfoCommand, async () => {
				if (!IsPatientSelected) {
					return;
				}
				if (IsEditing) {
					// Unsaved edits are thrown away through `CancelExistingCommand` only after the
					// user agrees, and before the patient page opens.
					var isEditingContinue = await DisplayContinueCancel("Editing", "You are currently editing this appointment. You will lose your changes if you navigate away. Do you want to continue?");
					if (!isEditingContinue) {
						return;
					}
					// discard changes
					await CancelExistingCommand.ExecuteAsync();
				}

				await ViewManager.PatientSearchVC.OpenSecondaryPage(Patient, showWhenNavigatingToAppointment: true);
			});
		} // end PatientInfoCommand

		public IAsyncCommand ViewApptOnCalendar {
			get => SetCommandReentranceBlockAsync(() => ViewApptOnCalendar, async () => {

				await ShowLoadingPage("Loading...");
				// This navigation is fire-and-forget, so `HideLoadingPage` below runs without
				// waiting for it to finish.
				TaskEx.FireAndForget(async () => {
					// goto this apt's date
					NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
					AppointmentsVM.Inst.DateCur = Appointment.AptDateTime.Date;
					// A default `DateTime` serves as the old date, so the change always registers
					// as a move to the appointment's date.
					DateTime dateOld = new DateTime();
					await AppointmentsVM.Inst.DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(dateOld, Appointment.AptDateTime.Date));

					// if the current view doesn't show this apt, switch the view
					if (!AppointmentsVM.Inst.AptViewHasTargetAppt(Appointment)) {
						// When the active view cannot show this appointment, it falls back to view
						// index 0.
						await AppointmentsVM.Inst.SwitchAppointmentView(0);
					}

					var popCount = 0;
					// Pops the `Appts` tab until `AppointmentsPage` is on top. The cap of 100
					// keeps the loop from running forever.
					while (popCount < 100 && !(NavigationManager.Inst.GetTopPage(TabPageTitles.Appts) is AppointmentsPage)) {
						await NavigationManager.Inst.PopAsync(TabPageTitles.Appts);
						popCount++;
					}
				});
				await HideLoadingPage();

			});
		} // end ViewApptOnCalendar

		public IAsyncCommand BeginEditingCommand {
			get => SetCommand(() => BeginEditingCommand, () => {
				// New appointments are already in edit mode, and editing needs a patient.
				if (!IsPatientSelected || IsNewAppointment) {
					return;
				}

				IsEditing = true;
			});
		} // end BeginEditing

		public IAsyncCommand SaveAppointmentCommand {

			get => SetCommandReentranceBlockAsync(() => SaveAppointmentCommand, async () => {


				// Validation also rewrites `AppointmentEditted.Pattern` from the chosen duration.
				if (!await ValidateAppointment()) {
					return;
				}



				// adjust procedures attached to this appointment on client copy

				ListProcedures.ForEach(procBindable => {
					// Each bindable entry is matched to the edited copy's procedure by `ProcNum`.
					var procAssociated = AppointmentEditted.ListProceduresOnThisAppointment.First(proc => proc.ProcNum == procBindable.ProcNum);
					// apt num update reflects "changes complete" in the new apt, old apt will automatically be handled server side
					if (procBindable.IsSelected) {
						// A selected procedure moves to this appointment.
						procAssociated.AptNum = Appointment.AptNum;
					}

					// deattached
					else if (procAssociated.AptNum == Appointment.AptNum) {
						// An unselected procedure is detached only if it was on this appointment.
						// Procedures on other appointments are left alone.
						procAssociated.AptNum = 0;
					}

				});

				// After the procedures are reconciled, an unchanged copy just leaves edit mode
				// without a server call.
				if (AppointmentEditted.IsEqual(Appointment)) {
					IsEditing = false;
					return;
				}

				await ShowLoadingPage("Saving appointment...");

				AppointmentX apptUpdated = null;
				// The save runs inside the connection wrapper. Server prompts come back as Yes/No
				// dialogs, and the answers arrive as `dictConfirmedInputs`. Connection, app and
				// unknown errors each get their own alert.
				bool saveSuccess = await ConnectionManager.Inst.RunWebMethodWithInput(
					async dictConfirmedInputs => {
						apptUpdated = await Injection.Resolve<IAppointments>().SaveAppt(AppointmentEditted, dictConfirmedInputs, IsNewAppointment);
					},
					(msg) => DisplayYesNo("Attention", msg),
					webEx => DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK"),
					xamEx => DisplayAlert("Error", ((Exception)xamEx).Message, "OK"),
					ex => DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK"),
					showLoadingPage: true,
					showDlgIfDismissed: true
				);

				if (saveSuccess) {
					// copy the saved values, including the apt num assigned from the save call, into Appointment
					apptUpdated.CopyTo(Appointment);

					// update the secondary appt
					AppointmentEditted = Appointment.GetDeepCopy<AppointmentX>();

					IsEditing = false;
					IsNewAppointment = false;
				}
				// Runs whether or not the save succeeded.
				await HideLoadingPage();
			});
		} // end save appointment async

		public IAsyncCommand SelectPatientCommand {
			get => SetCommandReentranceBlockAsync(() => SelectPatientCommand, async () => {
				// A patient can only be chosen for a new appointment.
				if (!IsNewAppointment) {
					return;
				}

				await NavigationManager.Inst.PushAsync(
					ViewManager.PatientSearchVC.GetPrimaryPage(async (pat) => {
						Patient = pat;
						// A null pick leaves `PatNum` at 0, which keeps `IsPatientSelected` false.
						AppointmentEditted.PatNum = Patient?.PatNum ?? 0;
						await NavigationManager.Inst.PopAsync();
					}, true)
				);
			});
		} // end select patient

		public IAsyncCommand CancelExistingCommand {
			get => SetCommandReentranceBlockAsync(() => CancelExistingCommand, async () => {
				// A fresh copy of the original discards the edits. Through the setter, it also
				// resets the duration and the procedure selections.
				AppointmentEditted = Appointment.GetDeepCopy<AppointmentX>();
				IsEditing = false;
			});
		}

		public IAsyncCommand CancelNewCommand {
			get => SetCommandReentranceBlockAsync(() => CancelNewCommand, async () => {
				await NavigationManager.Inst.PopAsync();
			});
		}

		public IAsyncCommand<AppointmentTypeX> AppointmentTypeChangedCommand {
			get => SetCommand<AppointmentTypeX>(() => AppointmentTypeChangedCommand, (selectedType) => {
				// Ignored outside edit mode and for types without a pattern.
				if (string.IsNullOrEmpty(selectedType?.Pattern) || !IsEditing) {
					return;
				}
				// Each pattern character stands for 5 minutes. For example, a 12-character pattern
				// gives "60".
				NewApptDuration = $"{selectedType.Pattern.Length * 5}";
			});
		}

		private async Task<bool> ValidateAppointment() {

			// The base validation runs first. Then the duration is turned into a pattern and
			// stored before the provider and patient checks.
			if (!Validate()) {
				return false;
			}

			string validPattern;
			if (!TryGetMinutesToPattern(NewApptDuration, AppointmentEditted.Pattern, out validPattern)) {
				await DisplayAlert("Appointment Duration", "Invalid appointment length.", "Ok");
				return false;
			}

			AppointmentEditted.Pattern = validPattern;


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

		public static bool TryGetMinutesToPattern(string minutesStr, string patternCur, out string result) {
			result = "";
			int minutesNew;
			// Rejects blank or non-numeric text, and anything under 5 or over 390 minutes.
			if (string.IsNullOrWhiteSpace(minutesStr) || !int.TryParse(minutesStr, out minutesNew) || minutesNew < 5 || minutesNew > MAX_APPT_DURATION) {
				return false;
			}
			// Integer division truncates, so 47 minutes gives 9 intervals, or 45 minutes.
			int numIntervals = minutesNew / 5;
			patternCur = patternCur ?? "";

			// An equal length keeps the pattern and a shorter one is padded with '/'. A longer one
			// is replaced entirely. For example, "XX//" at 30 minutes becomes "XX////", but at 10
			// minutes it becomes "//".
			if (patternCur.Length == numIntervals) {
				result = patternCur;
			} else if (patternCur.Length < numIntervals) {
				result = patternCur + new string('/', numIntervals - patternCur.Length);
			} else {
				result = new string('/', numIntervals);
			}
			return true;
		}

		private static List<ProviderX> GetAvailableProviders(bool includeNoneProvider, long provNumCur) {
			var listProvs = Injection.ResolveCache<ProviderCache>().GetAllProviders();
			// "(None)" goes first when requested or when no provider is set.
			if (includeNoneProvider || provNumCur == 0) {
				listProvs.Insert(0, new ProviderX() { ProvNum = 0, Abbreviation = "(None)" });
			}
			// the current provider may be hidden, so we'll display its abbr marked as hidden in this case
			if (!listProvs.Any(x => x.ProvNum == provNumCur)) {
				var provHidden = Injection.ResolveCache<ProviderCache>().GetOneByPK(provNumCur);
				provHidden.Abbreviation += "(Hidden)";
				listProvs.Add(provHidden);
			}
			return listProvs;
		}
	}

}
