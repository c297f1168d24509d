/*
 * Runs the patient self check-in screen: a typed name and birthdate, or ones sent by push, are
 * checked, matched to today's appointment, confirmed, and the patient is marked as in the waiting
 * room. Submit fills CheckinX, and Confirmed depends on that result, so Submit must succeed first.
 * CurCheckinStatus drives the screen: CONFIRM after a match, and RETURN when nothing is left to
 * fill out. RETURN starts a one-shot timer that resets the form. Several properties read the
 * static MasterVM.ValidationResult, so Reinitialize must be called after it is replaced.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using WeldaNex.WebTypes;
using RenneRen;

namespace PritaVia.Shared.Checkin
{
	public class CheckinVM : ViewModelBase, IPushHandler
	{
		/// <summary>
		/// Set by Submit and read by Confirmed and ProviderConfirmationHelper; it is null after a
		/// failed lookup.
		/// </summary>
		public CheckinX CheckinX;
		//The amount of time that needs to pass if a user has not started the checkin process before returning to the start of checkin again.
		public double AutoReturnSeconds = 20.0;

		/// <summary>
		/// Arms the auto-return timer; any status change clears it, so leaving RETURN before the
		/// timer fires stops the reset.
		/// </summary>
		private bool _doRunReturnCommand = false;

		#region ViewModel Properties
			//Validation
			private ValidatableString _fName = new ValidatableString();
		
			//Validation
			private ValidatableString _lName = new ValidatableString();
		
			public String SuccessText => MasterVM.ValidationResult.MessageComplete;
		
			public Boolean AllowSelfCheckin {
				get {
					// If device validation failed, the self check-in form is still offered.
					if(!MasterVM.ValidationResult.IsDeviceValid){
						return true;
					}
					return MasterVM.ValidationResult.AllowSelfCheckin;
				}
			}
		
			/// <summary>
			/// Shows the waiting message only when self check-in is off and the screen is not
			/// already in its finished RETURN state.
			/// </summary>
			public Boolean ShowWaitingForPatient => !AllowSelfCheckin && CurCheckinStatus != CheckinStatus.RETURN;
		
			public String WaitingForPatientText {
				get {
					if(!MasterVM.ValidationResult.AllowSelfCheckin && !MasterVM.ValidationResult.AllowPatientPicture && !MasterVM.ValidationResult.DoGetFormsOnCheckin) {
						return "Currently, your preferences for eClipboard do not allow for self check-in, "
							+ "taking a patient photo, or filling out sheets. "
							+ "The app currently has no functionality. You can change this in your eClipboard "
							+ "settings in MeldaRel.";
					}
					return "Waiting for patient information...";
				}
			}
		
			public String FName {
				get { return _fName.Value; }
				set {
					_fName.Value = value;
					RaisePropertyChanged(() => FName);
				}
			}
		
			public String LName {
				get { return _lName.Value; }
				set {
					_lName.Value = value;
					RaisePropertyChanged(() => LName);
				}
			}
		
			public DateTime Birthdate {
				get { return GetBindableProperty(() => Birthdate, DateTime.Today); }
				set { SetBindableProperty(() => Birthdate, value); }
			}

			/// <summary>
			/// ShowWaitingForPatient is computed from this status, so it is listed with this
			/// property.
			/// </summary>
			[ODBindableProperty(nameof(ShowWaitingForPatient), nameof(AllowSelfCheckin))]
			public CheckinStatus CurCheckinStatus {
				get { return GetBindableProperty(() => CurCheckinStatus, CheckinStatus.NONE); }
				set {
					// Setting the same status again returns here, so it neither restarts the timer
					// nor rebuilds the help text.
					if(CurCheckinStatus == value) {
						return;
					}
					SetBindableProperty(() => CurCheckinStatus, value);
					_doRunReturnCommand = false;
					if(value == CheckinStatus.RETURN) {
						StartReturnTimer();
					}
					SetHelpText();
					RaisePropertyChanged(() => Help);
				}
			}
		
			public String ConfirmationText {
				get { return GetBindableProperty<String>(() => ConfirmationText, null); }
				set { SetBindableProperty(() => ConfirmationText, value); }
			}
		#endregion


		#region Constructors
			public CheckinVM() {
				// Hook up validations
				_fName.Validations.Add(
					new IsNotNullOrEmptyRule("First name is required.")
				);
				_lName.Validations.Add(
					new IsNotNullOrEmptyRule("Last name is required.")
				);
				SetHelpText();
			}
		#endregion


		//Separate submit and confirm into a separate method to allow confirmation to be automatic.
		async Task SubmitAndConfirm() {
			//Await our submit method.
			if(!await Submit(AllowSelfCheckin)) {
				// Submit with showLoading taken from AllowSelfCheckin shows the loading page only
				// when self check-in is allowed; Confirmed is then told the patient was pushed.
				return;
			}
			//We have successfully submitted, confirm the checkin.
			await Confirmed(AllowSelfCheckin, true);
		}


		#region Commands
			//Override ReentranceBlock to shield from the virtual keyboard autofill
			//attempting to submit the form while we're waiting.
			public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand, async () => {
				await Submit();
			});

			public IAsyncCommand ConfirmCommand => SetCommandReentranceBlockAsync(() => ConfirmCommand, async () => {
				await Confirmed();
			});

			public IAsyncCommand ReturnCommand => SetCommandReentranceBlockAsync(() => ReturnCommand, async () => {
				// Clears the form back to its start, then clears the patient from the device;
				// exceptions from that call are swallowed so the reset still finishes.
				FName = "";
				LName = "";
				Birthdate = DateTime.Today;
				CurCheckinStatus = CheckinStatus.NONE;
				await ODException.SwallowAnyException(async () => {
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				});
			});

			public IAsyncCommand OpenQrScanView => SetCommandReentranceBlockAsync(() => OpenQrScanView, async () => {
				await ViewManager.TryGetScanView(eActionType.Checkin);
			});
		#endregion

		#region Validation
			private bool Validate() {
				_fName.ClearAndValidate();
				_lName.ClearAndValidate();
				// First-name errors come before last-name errors; an empty combined list means the
				// form is valid.
				Errors = _fName.Errors.Concat(_lName.Errors).ToList();
				RaisePropertyChanged(() => Errors);
				return Errors.Count == 0;
			}
		#endregion

		public async Task<bool> Submit(bool showLoading = true) {
			// Returns before the try block, so a failed validation never calls HideLoadingPage.
			if(!Validate()) {
				return false;
			}
			try {
				//SQL in XWeb does not really do Trim, add it here for safety.
				FName = FName.Trim();
				LName = LName.Trim();
				if(showLoading) {
					await ShowLoadingPage("Loading...");
				}
				// Cleared before the call, so a failed or empty lookup leaves null and is caught
				// by the check below.
				CheckinX = null;
				if(!await ConnectionManager.Inst.RunWebMethod(
					async () => {
						CheckinX = await Injection.Resolve<ICheckinStart>().GetAppointmentsForPatient(FName, LName, Birthdate);
					}, async webEx => {
						SetError("A connection error occurred while checking for your appointment. "
							+ "Make sure your device is connected to the Internet.");
					}, async xamEx => {
						SetError(xamEx.Message);
					}, async ex => {
						SetError("An unknown error occurred while checking for your appointment. Please try again.");
					}, true)) {
					return false;
				}
				//Check to see if we got an appointment for the patient.
				if(CheckinX == null || !CheckinX.IsValidAppointment) {
					SetError("Unable to find your appointment for today.  "
						+ "Please hand this device to staff so that we can assist you.");
					return false;
				}
				//Now, show a confirmation screen.
				CheckinX.DoTakePicture &= MasterVM.CanTakePhoto;
				// With the "hh:mm tt" format, 2:05 PM appears as "02:05 PM".
				ConfirmationText = "Is your appointment at " + CheckinX.CurAppointment.AptDateTime.ToString("hh:mm tt")
					+ " with " + ProviderConfirmationHelper() + "?";
				CurCheckinStatus = CheckinStatus.CONFIRM;
				return true;
			} finally {
				await HideLoadingPage();
			}
			
		}

		private String ProviderConfirmationHelper() {
			String strProvName = CheckinX.CurAppointment.Provider.FName + " " + CheckinX.CurAppointment.Provider.LName;
			if(CheckinX.CurAppointment.Hygienist == null) {
				return strProvName;
			}
			// With a hygienist, the hygienist is named first, as "hygienist name and provider
			// name"; otherwise only the provider is named.
			return CheckinX.CurAppointment.Hygienist.FName + " " + CheckinX.CurAppointment.Hygienist.LName + " and " + strProvName;
		}

		/// <summary>
		/// Requires a prior successful Submit, because it reads CheckinX's appointment and patient
		/// numbers.
		/// </summary>
		public async Task Confirmed(bool showLoading = true, bool wasPatientPushed = false) {
			if(showLoading) {
				await ShowLoadingPage("Loading...");
			}
			if(!await ConnectionManager.Inst.RunWebMethod(
				async () => {
					//Set the sheets that the user can fill out.
					CheckinX.Sheets = await Injection.Resolve<ICheckinStart>().MarkPatientInWaitingRoom(
						CheckinX.CurAppointment.AptNum, CheckinX.Patient.PatNum, wasPatientPushed);
				}, async webEx => {
					SetError("A connection error occurred while marking you as checked in. "
						+ "Make sure your device is connected to the Internet.");
				}, async xamEx => {
					SetError(xamEx.Message);
				}, async ex => {
					SetError("An unknown error occurred while marking you as checked in. Please try again.");
				}, true)) {
				await HideLoadingPage();
				return;
			}
			//Go to next page
			if(CheckinX.IsValidSheets || CheckinX.DoTakePicture) {
				NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(CheckinX));
			} else {
				CurCheckinStatus = CheckinStatus.RETURN;
			}
			await HideLoadingPage();
		}

		public void Reinitialize() {
			// These properties read the static ValidationResult, which may have been replaced, so
			// bindings are told to read them again.
			RaisePropertyChanged(() => WaitingForPatientText);
			RaisePropertyChanged(() => ShowWaitingForPatient);
			RaisePropertyChanged(() => AllowSelfCheckin);
			RaisePropertyChanged(() => SuccessText);
			// Called directly because, if the status is already NONE, the setter below returns
			// early and would not refresh the help text.
			SetHelpText();
			CurCheckinStatus = CheckinStatus.NONE;
			FName = "";
			LName = "";
			Birthdate = DateTime.Today;
		}

		private void SetHelpText() {
			// Help text is shown only on the empty starting form while self check-in is allowed.
			if(CurCheckinStatus == CheckinStatus.NONE && AllowSelfCheckin) {
				//We are showing the property for the first time.
				Help = Injection.Resolve<ICheckinStart>().GetHelpText();
			} else {
				Help = "";
			}
			RaisePropertyChanged(() => Help);
		}

		private void StartReturnTimer() {
			_doRunReturnCommand = true;
			Device.StartTimer(TimeSpan.FromSeconds(AutoReturnSeconds), () => {
				if(_doRunReturnCommand) {
					ReturnCommand.Execute(null);
				}
				// Returning false makes the timer fire once.
				return false;
			});
		}

		#region Interface Implementations

		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item) {
			//Used to trigger sign-in from the OD workstation
			//Pull the Patient Name and Birthdate from the Tags.
			if(action.TypeOfPush == PushType.CI_CheckinPatient) {
				// Tags are expected in order: first name, last name, then the birthdate as
				// DateTime ticks in text.
				FName = action.ListTags[0];
				LName = action.ListTags[1];
				Birthdate = new DateTime(Int64.Parse(action.ListTags[2]));
				// Resets the status before running submit and confirm as if the patient had typed
				// the details.
				CurCheckinStatus = CheckinStatus.NONE;
				await SubmitAndConfirm();
			}
		}

		#endregion
	}
}
