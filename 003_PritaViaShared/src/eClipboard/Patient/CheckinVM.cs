/*
 * Runs patient self check-in on a device: it collects first name, last name and birthdate (on one
 * screen or step by step), looks up today's appointment through ICheckinStart, asks the patient to
 * confirm it, and then marks the patient in the waiting room. Submit stores the lookup result in
 * CheckinX and Confirmed reads it, so Submit must succeed before Confirmed runs. After marking,
 * control goes either to a checklist page or to the Success status, which starts a timer that
 * resets the form through ReturnCommand. A push notification can fill the same fields and run both
 * steps at once, skipping two-factor verification. Lookup, confirmation, cancel and session start
 * each write an eService log entry.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Newtonsoft.Json;
using RenneRen;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(1, false)]
	public class CheckinVM : ViewModelBase, IPushHandler
	{
		#region Properties For XAML

		/// <summary>
		/// Cleared at the start of each Submit and then replaced by the lookup result; Confirmed,
		/// ProviderConfirmationHelper and HasCheckinChecklist dereference it, so they depend on an
		/// earlier successful Submit.
		/// </summary>
		public CheckinX CheckinX = null;
		/// <summary>
		/// Nonzero only while a push-triggered check-in runs; it is passed to the appointment
		/// lookup and reset to 0 in HandlePushNotification's finally block.
		/// </summary>
		public long PatNumFromCheckinPush { get; private set; } = 0;

		public bool IsQRAvailable {
			get {
				// QR scanning is offered only outside a BYOD session and only on an opening
				// question screen (single-page entry or the first step).
				return !PritaVia.Base.PersistentProperties.IsByodSession && CurCheckinStatus.In(new[] { CheckinStatus.QuestionInit, CheckinStatus.QuestionFirst });
			}
		}

		public string SuccessText {
			get {
				return MasterVM.ValidationResult.MessageComplete;
			}
		}

		public bool AllowSelfCheckin {
			get {
				// When device validation failed, self check-in counts as allowed whatever the
				// setting is, so the entry screen is shown instead of the waiting message.
				if (!MasterVM.ValidationResult.IsDeviceValid) {
					return true;
				}
				return MasterVM.ValidationResult.AllowSelfCheckin;
			}
		}

		public bool ShowWaitingForPatient {
			get {
				// Example: self check-in is disabled but a pushed check-in reaches Success; the
				// waiting panel hides so the success state can show.
				return !AllowSelfCheckin && CurCheckinStatus != CheckinStatus.Success;
			}
		}

		public bool HasMultiPageCheckin => MasterVM.ValidationResult.HasMultiPageCheckin;

		public string WaitingForPatientText {
			get {
				// Applies only when all three features are turned off at once.
				if (!MasterVM.ValidationResult.AllowSelfCheckin && !MasterVM.ValidationResult.AllowPatientPicture && !MasterVM.ValidationResult.DoGetFormsOnCheckin) {
					return "Currently, your preferences for eClipboard do not allow for self check-in, taking a patient photo, or filling out sheets. The app currently has no functionality. You can change this in your eClipboard settings in MeldaRel.";
				}
				return "Waiting for patient information...";
			}
		}

		#region FirstName
		/// <summary>
		/// Holds the value plus the rules added in the constructor; Validate and NextQuestion read
		/// its Errors list.
		/// </summary>
		ValidatableString _fName = new ValidatableString();
		public string FName {
			get { return _fName.Value; }
			set {
				_fName.Value = value;
				RaisePropertyChanged(() => FName);
			}
		}
		#endregion FirstName

		#region LastName
		ValidatableString _lName = new ValidatableString();
		public string LName {
			get { return _lName.Value; }
			set {
				_lName.Value = value;
				RaisePropertyChanged(() => LName);
			}
		}
		#endregion LastName

		#region Birthdate
		public DateTime Birthdate {
			get { return GetBindableProperty(() => Birthdate, DateTime.Today); }
			set { SetBindableProperty(() => Birthdate, value); }
		}
		#endregion Birthdate

		#region Status
		[ODBindableProperty(nameof(ShowWaitingForPatient), nameof(AllowSelfCheckin), nameof(IsQRAvailable))]
		public CheckinStatus CurCheckinStatus {
			// The default depends on the page layout: QuestionFirst for step-by-step entry and
			// QuestionInit for single-page entry.
			get { return GetBindableProperty(() => CurCheckinStatus, ((HasMultiPageCheckin) ? CheckinStatus.QuestionFirst : CheckinStatus.QuestionInit)); }
			set {
				// Setting the same status again returns early, so setting Success twice does not
				// restart the return timer or recompute the help text.
				if (CurCheckinStatus == value) {
					return;
				}
				SetBindableProperty(() => CurCheckinStatus, value);
				// The pending timer callback checks this flag when it fires, so leaving Success
				// within AutoReturnSeconds cancels the automatic reset; StartReturnTimer sets the
				// flag again on a new Success.
				_doRunReturnCommand = false;  //relevant if status transitions to success
				if (value == CheckinStatus.Success) {
					//Start a timer to return to the start screen.
					StartReturnTimer();
				}
				SetHelpText();  //Calls RaisePropertyChanged for the relevant help text property
				RaisePropertyChanged(() => Help);
			}
		}
		#endregion

		#region ConfirmationText
		public string ConfirmationText {
			get { return GetBindableProperty<string>(() => ConfirmationText, null); }
			set { SetBindableProperty(() => ConfirmationText, value); }
		}
		#endregion

		#endregion Properties For XAML

		#region Constructors

		public double AutoReturnSeconds = 20;
		bool _doRunReturnCommand = false;

		public CheckinVM()
		{
			_fName.Validations.Add(new IsNotNullOrEmptyRule("First name is required."));
			_lName.Validations.Add(new IsNotNullOrEmptyRule("Last name is required."));
			SetHelpText();
			// The handler is set on the shared VersionBridge instance only once, so later
			// instances of this view model keep the first delegate.
			if (VersionBridge.Inst.SetMobileAppDevicePage == null) {
				VersionBridge.Inst.SetMobileAppDevicePage = delegate (string pageIndexSerialized) {
					// The payload is a JSON-serialized integer page index.
					int pageIndex = JsonConvert.DeserializeObject<int>(pageIndexSerialized);
					return ConnectionManager.Inst.RunWebMethod(
						async () => {
							await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(pageIndex);
						},
						//Errors
						async (WebException webEx) => {
							// Failures are submitted in the background and nothing is shown to the
							// user.
							TaskEx.FireAndForget(() => new Task(() => { ODException.SubmitUnhandledException?.Invoke(webEx, false); }));
						},
						async (XamException xamEx) => {
							TaskEx.FireAndForget(() => new Task(() => { ODException.SubmitUnhandledException?.Invoke(xamEx, false); }));
						},
						async (Exception ex) => {
							TaskEx.FireAndForget(() => new Task(() => { ODException.SubmitUnhandledException?.Invoke(ex, false); }));
						},
						true);
				};
			}
		}

		/// <summary>
		/// AllowSelfCheckin is passed as showLoading, so the loading page appears only when self
		/// check-in is enabled. The patient is marked with wasPatientPushed true, and Confirmed is
		/// skipped when the lookup fails.
		/// </summary>
		private async Task SubmitAndConfirm()
		{
			if (!await Submit(AllowSelfCheckin)) {
				return;
			}
			await Confirmed(AllowSelfCheckin, true);
		}

		#endregion Constructors

		#region Commands

		public IAsyncCommand NextCommand {
			// Each command uses a reentrance block, so a second tap while the first run is still
			// awaiting does not start another run.
			get => SetCommandReentranceBlockAsync(() => NextCommand, async () => {
				await NextQuestion();
			});
		}

		public IAsyncCommand BackCommand {
			get => SetCommandReentranceBlockAsync(() => BackCommand, async () => {
				await PreviousQuestion();
			});
		}

		public IAsyncCommand SubmitCommand {
			get => SetCommandReentranceBlockAsync(() => SubmitCommand, async () => {
				await Submit();
			});
		}

		public IAsyncCommand ConfirmCommand {
			get => SetCommandReentranceBlockAsync(() => ConfirmCommand, async () => {
				await Confirmed();
			});
		}

		public IAsyncCommand ReturnCommand {
			get => SetCommandReentranceBlockAsync(() => ReturnCommand, async () => {
				// Runs on a user cancel, when the Success timer fires, and after failed two-factor
				// verification.
				FName = "";
				LName = "";
				Birthdate = DateTime.Today;
				CurCheckinStatus = HasMultiPageCheckin ? CheckinStatus.QuestionFirst : CheckinStatus.QuestionInit;
				// CheckinX is null when no lookup has happened, and then the log records patient
				// number 0.
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.ServiceMainQuestionaireCanceled, eServiceType.CheckInClinic, FKeyType.None, PersistentProperties.GetClinicNumCur(), CheckinX?.Patient.PatNum ?? 0, 0, PersistentProperties.LogSessionGuid, "");
				//Tell device to set the patient to null because the device will keep the current patient if appt not found.
				await ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice());
			});
		}

		public IAsyncCommand OpenQrScanView {
			get => SetCommandReentranceBlockAsync(() => OpenQrScanView, async () => {
				await ViewManager.TryGetScanView(RenneRen.eActionType.ReadyForCheckin);
			});
		}

		#endregion Commands

		#region Helpers

		private bool Validate()
		{
			_fName.ClearAndValidate();
			_lName.ClearAndValidate();
			// Errors from both names are combined, so a single-page form shows every missing field
			// at once.
			Errors = _fName.Errors.Concat(_lName.Errors).ToList();
			RaisePropertyChanged(() => Errors);
			return Errors.Count == 0;
		}

		public async Task<bool> NextQuestion()
		{ //returns true if should continue
			// Only the field for the current step is validated, and other statuses fall through
			// and return true unchanged. Example: at QuestionFirst with an empty first name, the
			// error is shown and the status stays put.
			if (CurCheckinStatus == CheckinStatus.QuestionFirst) {
				_fName.ClearAndValidate();
				Errors = _fName.Errors;
				if (_fName.Errors.Count > 0) {
					RaisePropertyChanged(() => Errors);
					return false;
				}
				CurCheckinStatus = CheckinStatus.QuestionLast;
			}
			else if (CurCheckinStatus == CheckinStatus.QuestionLast) {
				_lName.ClearAndValidate();
				Errors = _lName.Errors;
				if (_lName.Errors.Count > 0) {
					RaisePropertyChanged(() => Errors);
					return false;
				}
				CurCheckinStatus = CheckinStatus.QuestionBirthday;
			}
			return true;
		}

		public async Task<bool> PreviousQuestion()
		{
			//since I'm clearing the errors here, just clear and show accumulated errors when they are finally fixed
			Errors = new List<string>();
			RaisePropertyChanged(() => Errors);
			// Steps back one screen at a time; at QuestionFirst or QuestionInit nothing changes.
			if (CurCheckinStatus == CheckinStatus.QuestionLast) {
				CurCheckinStatus = CheckinStatus.QuestionFirst;
			}
			else if (CurCheckinStatus == CheckinStatus.QuestionBirthday) {
				CurCheckinStatus = CheckinStatus.QuestionLast;
			}
			return true;
		}

		public async Task<bool> Submit(bool showLoading = true)
		{
			// Both names are checked whatever the layout, and this return happens before the try,
			// so no loading page is involved.
			if (!Validate()) {
				return false;
			}
			try {
				FName = FName.Trim();
				LName = LName.Trim();
				if (showLoading) {
					await ShowLoadingPage("Loading...");
				}
				// Cleared first so a failed lookup cannot leave an earlier patient's appointment
				// ready to confirm.
				CheckinX = null;
				// A false result is treated as failure, and the matching error handler has already
				// set the message.
				if (!await ConnectionManager.Inst.RunWebMethod(
					async () => {
						CheckinX = await Injection.Resolve<ICheckinStart>().GetAppointmentsForPatient(FName, LName, Birthdate, PatNumFromCheckinPush);
						await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.ServiceMainQuestionaireCompleted, eServiceType.CheckInClinic, FKeyType.None, PersistentProperties.GetClinicNumCur(), CheckinX.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
					},
					async webEx => {
						SetError("A connection error occurred while checking for your appointment. Make sure your device is connected to the Internet.");
					},
					async xamEx => {
						SetError(xamEx.Message, xamEx);
					},
					async ex => {
						SetError("An unknown error occurred while checking for your appointment. Please try again.");
					},
					true
				)) {
					return false;
				}
				// A lookup that succeeds but finds no valid appointment for today is also
				// rejected.
				if (CheckinX == null || !CheckinX.IsValidAppointment) {
					SetError("Unable to find your appointment for today.  Please hand this device to staff so that we can assist you.");
					return false;
				}
				// A photo is requested only when the appointment asks for one and the device can
				// take it.
				CheckinX.DoTakePicture = CheckinX.DoTakePicture && MasterVM.CanTakePhoto;
				// The format "hh:mm tt" gives a 12-hour time with a leading zero, so 14:05 becomes
				// "02:05 PM"; the names come from ProviderConfirmationHelper.
				ConfirmationText = "Is your appointment at " + CheckinX.CurAppointment.AptDateTime.ToString("hh:mm tt") + " with " + ProviderConfirmationHelper() + "?";
				CurCheckinStatus = CheckinStatus.ConfirmAppointment;
				return true;
			}
			finally {
				// Hides the loading page on every path out of the try, including early returns and
				// exceptions, even when showLoading was false.
				await HideLoadingPage();
			}
		}

		string ProviderConfirmationHelper()
		{
			// Uses the preferred name when there is one, otherwise "first last".
			string proColName = CheckinX.CurAppointment.Provider.PreferredName;
			if (proColName.IsNullOrEmpty()) {
				proColName = CheckinX.CurAppointment.Provider.FName + " " + CheckinX.CurAppointment.Provider.LName;
			}
			// With no hygienist only the provider is named; otherwise the text is "hygienist and
			// provider".
			if (CheckinX.CurAppointment.Hygienist == null) {
				return proColName;
			}
			string hygName = CheckinX.CurAppointment.Hygienist.PreferredName;
			if (hygName.IsNullOrEmpty()) {
				hygName = CheckinX.CurAppointment.Hygienist.FName + " " + CheckinX.CurAppointment.Hygienist.LName;
			}
			return hygName + " and " + proColName;
		}

		//CheckinX is passed as argument to get compiler to reject passing a wrong set of objects (I.e. ExamCheckin where the CheckinX should be passed)
		bool HasCheckinChecklist(CheckinX checkinX)
		{
			if (!checkinX.IsValidAppointment) {
				return false;
			}
			// A null list counts as empty, because a null Count compared with > 0 yields false.
			return checkinX.Sheets?.Count > 0 || checkinX.ListImageCaptures?.Count > 0 || checkinX.ListTreatmentPlans?.Count > 0 || checkinX.DoTakePicture;
		}

		//Patient will be marked at this stage
		public async Task Confirmed(bool showLoading = true, bool wasPatientPushed = false)
		{
			if (showLoading) {
				await ShowLoadingPage("Loading...");
			}
			// Two-factor verification runs only outside BYOD, only when not triggered by a push,
			// and only when the appointment requires it.
			if (!PersistentProperties.IsByodSession && !_isCheckinFromPush && CheckinX.DoTwoFactorAuth) {
				await HideLoadingPage();
				TwoFactorAuthVM viewModel = new TwoFactorAuthVM(CheckinX);
				// The view model's Success is read once this call returns.
				await NavigationManager.Inst.PushModalAsync(new TwoFactorAuthPage(viewModel), true);  //Opens up modal dialog
				if (!viewModel.Success) {
					// Failed verification resets the form without marking the patient.
					ReturnCommand.Execute(null);
					return;
				}
				if (showLoading) {
					await ShowLoadingPage("Loading...");
				}
			}
			if (!await ConnectionManager.Inst.RunWebMethod(
				async () => {
					// Marking returns the sheets, which replace CheckinX.Sheets before the
					// checklist decision below.
					CheckinX.Sheets = await Injection.Resolve<ICheckinStart>().MarkPatientInWaitingRoom(CheckinX.CurAppointment.AptNum, CheckinX.Patient.PatNum, wasPatientPushed);
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.ServiceMainConfirmCheckInComplete, eServiceType.CheckInClinic, FKeyType.None, PersistentProperties.GetClinicNumCur(), CheckinX.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.ClinicHandlingAppointmentCheckin, eServiceType.CheckInClinic, FKeyType.None, PersistentProperties.GetClinicNumCur(), CheckinX.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
				},
				async webEx => {
					SetError("A connection error occurred while marking you as checked in. Make sure your device is connected to the Internet.");
				},
				async xamEx => {
					SetError(xamEx.Message, xamEx);
				},
				async ex => {
					SetError("An unknown error occurred while marking you as checked in. Please try again.");
				},
				true
			)) {
				await HideLoadingPage();
				return;
			}
			// A checklist page opens when there is anything left to do; otherwise Success starts
			// the auto-return timer.
			if (HasCheckinChecklist(CheckinX)) {
				NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(CheckinX));
			}
			else {
				CurCheckinStatus = CheckinStatus.Success;
			}
			await HideLoadingPage();
		}

		/// <summary>
		/// Reset to first screen.
		/// </summary>
		public void Reinitialize()
		{
			// Re-raises the settings-based properties so the view reads them again from
			// MasterVM.ValidationResult.
			RaisePropertyChanged(() => WaitingForPatientText);
			RaisePropertyChanged(() => ShowWaitingForPatient);
			RaisePropertyChanged(() => AllowSelfCheckin);
			RaisePropertyChanged(() => SuccessText);
			RaisePropertyChanged(() => HasMultiPageCheckin);
			SetHelpText();
			CurCheckinStatus = HasMultiPageCheckin ? CheckinStatus.QuestionFirst : CheckinStatus.QuestionInit;
			FName = "";
			LName = "";
			Birthdate = DateTime.Today;
			// Every reset starts a new logging session with its own guid.
			StartLoggingSession();
		}

		private void SetHelpText()
		{
			// Help text appears only while entering a patient with self check-in allowed;
			// otherwise it is empty.
			Help = IsEnterPatient && AllowSelfCheckin ? Injection.Resolve<ICheckinStart>().GetHelpText(CurCheckinStatus) : "";
			RaisePropertyChanged(() => Help);
		}

		async void StartLoggingSession()
		{
			// Because this method is async void, the guid is stored only when the logger call
			// completes, so entries written before then use the earlier guid.
			PersistentProperties.LogSessionGuid = await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(PersistentProperties.IsByodSession ? eServiceAction.ServiceMainQuestionaireLaunchInClinicByod : eServiceAction.ServiceMainQuestionaireLaunchInClinic, eServiceType.CheckInClinic, FKeyType.None, PersistentProperties.GetClinicNumCur(), 0, 0, "", "");
		}

		/// <summary>Runs the return command after AutoReturnSeconds unless the status has changed in the meantime.</summary>
		void StartReturnTimer()
		{
			_doRunReturnCommand = true;
			// Returning false makes the timer fire only once.
			Device.StartTimer(TimeSpan.FromSeconds(AutoReturnSeconds), () => {
				if (_doRunReturnCommand) {
					ReturnCommand.Execute(null);
				}
				return false;
			});
		}

		bool _isCheckinFromPush = false;

		public async Task HandlePushNotification(WebTypes.PushNotificationAction action, PushQueueItem item)
		{
			// Any other push type is ignored.
			if (action.TypeOfPush == WebTypes.PushType.CI_CheckinPatient) {
				// Tags are read in order: first name, last name, birthdate as DateTime ticks, then
				// patient number.
				FName = action.ListTags[0];
				LName = action.ListTags[1];
				Birthdate = new DateTime(long.Parse(action.ListTags[2]));
				PatNumFromCheckinPush = long.Parse(action.ListTags[3]);
				CurCheckinStatus = CheckinStatus.QuestionInit;
				// This flag is reset once this check-in finishes, so later self check-ins on this
				// instance still use two-factor verification.
				_isCheckinFromPush = true;
				// The finally block clears the push state even when Submit or Confirmed throws.
				try {
					await SubmitAndConfirm();
				}
				finally {
					_isCheckinFromPush = false;
					PatNumFromCheckinPush = 0;
				}
			}
		}
		#endregion Helpers

	}
}
