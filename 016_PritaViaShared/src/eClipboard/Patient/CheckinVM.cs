using System;
using System.Collections.Generic;
using WeldaNex.WebTypes;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using System.Net;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamPage(1)]
	public class CheckinVM:ViewModelBase, IPushHandler {
		public double AutoReturnSeconds=20;
		private ValidatableString _fName=new ValidatableString();
		private ValidatableString _lName=new ValidatableString();
		public CheckinX CheckinX;
		///<summary>If the patient completes check-in in time and the screen transitions then this command is cancelled.</summary>
		private bool _doRunReturnCommand=false;
		///<summary>True if the patient being checked in is from a text message from the office. This is set in HandlePushNotification() method.</summary>
		private bool _isCheckinFromPush=false;

		///<summary>Pat num of the patient that is being checked in from the original push notification. NOTE: Currently needed for pts with multiple accounts. This can be removed when pt accounts are married/combined.</summary>
		public long PatNumFromCheckinPush { get; private set; }

		public bool IsQRAvailable => !PersistentProperties.IsByodSession 
			&& CurCheckinStatus.In(new CheckinStatus[] { CheckinStatus.Start, CheckinStatus.EnterPatient });
		public string SuccessText {
			get { return MasterVM.ValidationResult.MessageComplete; }
		}
		public bool AllowSelfCheckin {
			get {
				if(!MasterVM.ValidationResult.IsDeviceValid) {
					// An invalid device still shows the start page so the contact-the-office
					// message is visible.
					return true;//If invalid, then we need to show the start page with the message to contact the office.
				}
				return MasterVM.ValidationResult.AllowSelfCheckin;
			}
		}
		public bool ShowWaitingForPatient => !AllowSelfCheckin && CurCheckinStatus != CheckinStatus.Complete;
		public bool HasMultiPageCheckin => MasterVM.ValidationResult.HasMultiPageCheckin;
		public string WaitingForPatientText {
			get {
				if(!MasterVM.ValidationResult.AllowSelfCheckin && !MasterVM.ValidationResult.AllowPatientPicture && !MasterVM.ValidationResult.DoGetFormsOnCheckin) {
					return "Currently, your preferences for eClipboard do not allow for self check-in, taking a patient photo, or filling out sheets. The app currently has no functionality. You can change this in your eClipboard settings in MeldaRel.";
				}
				return "Waiting for patient information...";
			}
		}

		public string FName {
			get { return _fName.Value; }
			set {
				_fName.Value=value;
				RaisePropertyChanged(() => FName);
			}
		}
		public string LName {
			get { return _lName.Value; }
			set {
				_lName.Value=value;
				RaisePropertyChanged(() => LName);
			}
		}
		public DateTime Birthdate {
			get { return GetBindableProperty(() => Birthdate, DateTime.Today); }
			set { SetBindableProperty(() => Birthdate,value); }
		}

		[ODBindableProperty(nameof(ShowWaitingForPatient),nameof(AllowSelfCheckin),nameof(IsQRAvailable))]
		public CheckinStatus CurCheckinStatus {
			// The default status depends on HasMultiPageCheckin: multi-page starts at
			// EnterPatient, otherwise at Start.
			get { return GetBindableProperty(() => CurCheckinStatus,HasMultiPageCheckin ? CheckinStatus.EnterPatient : CheckinStatus.Start); }
			set { 
				if(CurCheckinStatus==value) {
					return;
				}
				// Setting the status before clearing the return flag and starting the timer
				// matters: any status change cancels a pending auto-return, and only Complete
				// starts a new one.
				SetBindableProperty(() => CurCheckinStatus,value);//Click Enter too fast and CheckAndDisable will allow another click
				// Any status change cancels a pending auto-return, so leaving Complete early keeps
				// the old timer from resetting the screen.
				_doRunReturnCommand=false;
				if(value==CheckinStatus.Complete) {
					StartReturnTimer();
				}
				SetHelpText();
				RaisePropertyChanged(() => Help);
			}
		}
		
		public string ConfirmationText {
			get { return GetBindableProperty(() => ConfirmationText); }
			set { SetBindableProperty(() => ConfirmationText,value); }
		}

		public CheckinVM() {
			_fName.Validations.Add(new IsNotNullOrEmptyRule("First name is required."));
			_lName.Validations.Add(new IsNotNullOrEmptyRule("Last name is required."));
			SetHelpText();
			// Only the first instance registers this handler; later instances leave the existing
			// delegate in place.
			if(VersionBridge.Inst.SetMobileAppDevicePage==null) {
				VersionBridge.Inst.SetMobileAppDevicePage=async (pageIndexSerialized) => {
					// The page index arrives as a JSON string and is deserialized to an int before
					// the device page is set.
					int pageIndex=JsonConvert.DeserializeObject<int>(pageIndexSerialized);
					return await ConnectionManager.Inst.RunWebMethod(
						//Left here intentionally. Do not change.
						async () => {
							await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(pageIndex);
						},
						//Left here intentionally. Do not change.
						async (WebException webEx) => {
							//this check is needed due to UI freezing when de-subscribing the SubmitUnhandledException and then re-subscribing 
							//in the InitializeComponent event of the App controller
							TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(webEx, false)));
						},
						//Left here intentionally. Do not change.
						async (XamException xamEx) => {
							//this check is needed due to UI freezing when de-subscribing the SubmitUnhandledException and then re-subscribing 
							//in the InitializeComponent event of the App controller
							TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(xamEx, false)));
						},
						//Left here intentionally. Do not change.
						async (Exception ex) => {
							//this check is needed due to UI freezing when de-subscribing the SubmitUnhandledException and then re-subscribing 
							//in the InitializeComponent event of the App controller
							TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(ex, false)));
						},true);
				};
			}
		}

		///<summary>Immediately pulls up patient in the Texts module and move them into eClipboard Welcome success page.</summary>
		private async Task SubmitAndConfirm() {
			// Both the loading page and the patient-pushed flag follow AllowSelfCheckin, so when
			// self check-in is off, no loading page shows and the check-in is not marked as
			// pushed.
			if(!await Submit(AllowSelfCheckin)) {
				return;
			}
			await Confirmed(AllowSelfCheckin,true);
		}

		public IAsyncCommand NextCommand { get => SetCommandReentranceBlockAsync(() => NextCommand, async () => { await NextQuestion(); }); }
		public IAsyncCommand BackCommand { get => SetCommandReentranceBlockAsync(() => BackCommand, async () => { await PreviousQuestion(); }); }
		public IAsyncCommand SubmitCommand { get => SetCommandReentranceBlockAsync(() => SubmitCommand, async () => { await Submit(); }); }
		public IAsyncCommand ConfirmCommand { get => SetCommandReentranceBlockAsync(() => ConfirmCommand,async () => { await Confirmed(); }); }
		///<summary>Timer when submit request is successful, without user input then this command is fired.</summary>
		public IAsyncCommand ReturnCommand { get => SetCommandReentranceBlockAsync(() => ReturnCommand,async () => {
			FName="";
			LName="";
			Birthdate=DateTime.Today;
			// Status is reset before the timeout log entry so the screen returns to the first step
			// even if logging is slow.
			CurCheckinStatus=HasMultiPageCheckin?CheckinStatus.EnterPatient:CheckinStatus.Start;//Resets the height of the buttons so the app can properly layout.
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.EClipboardTimedOut
				,EServiceLogEnumX.eServiceType.eClipboard,EServiceLogEnumX.FKeyType.ApptNum,PersistentProperties.GetClinicNumCur()
				,CheckinX?.Patient?.PatNum??0,0,PersistentProperties.LogSessionGuid);
			// Clearing the patient from the device is best effort, and a failure there must not
			// stop the reset.
			await ODException.SwallowAnyException(async () => {
				await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
			});
		}); }
		public IAsyncCommand OpenQrScanView {
			get => SetCommandReentranceBlockAsync(() => OpenQrScanView,async () => { await ViewManager.TryGetScanView();  });
		}

		private bool Validate() {
			_fName.ClearAndValidate();
			_lName.ClearAndValidate();
			Errors=_fName.Errors.Concat(_lName.Errors).ToList();
			RaisePropertyChanged(() => Errors);
			return (Errors.Count==0);
		}

		public async Task<bool> NextQuestion() {
			// Each wizard step validates only its own field; Submit later validates both names
			// together.
			if(CurCheckinStatus==CheckinStatus.EnterPatient) {
				_fName.ClearAndValidate();
				Errors=_fName.Errors;
				if(_fName.Errors.Count>0) {
					RaisePropertyChanged(() => Errors);//Show first name specific errors
					return false;
				}
				CurCheckinStatus=CheckinStatus.EnterFirstName;
			}
			else if(CurCheckinStatus==CheckinStatus.EnterFirstName) {
				_lName.ClearAndValidate();
				Errors=_lName.Errors;
				if(_lName.Errors.Count>0) {
					RaisePropertyChanged(() => Errors);//Show last name specific errors
					return false;
				}
				CurCheckinStatus=CheckinStatus.EnterLastName;
			}
			return true;
		}

		public async Task<bool> PreviousQuestion() {
			//Reset errors
			Errors=new List<string>();
			RaisePropertyChanged(() => Errors);
			if(CurCheckinStatus==CheckinStatus.EnterFirstName) {
				CurCheckinStatus=CheckinStatus.EnterPatient;
			}
			else if(CurCheckinStatus==CheckinStatus.EnterLastName) {
				CurCheckinStatus=CheckinStatus.EnterFirstName;
			}
			return true;
		}

		public async Task<bool> Submit(bool showLoading=true) {
			bool success=false;
			if(!Validate()) {
				return false;
			}
			try {
				//Remove any extra spaces that are incidentally added from mobile/tablet keyboard
				FName=FName.Trim();
				LName=LName.Trim();
				if(showLoading) {
					await ShowLoadingPage("Loading...");
				}
				// Cleared first so a failed lookup cannot leave a prior patient's appointment in
				// place for the null check below.
				CheckinX=null;
				success=await ConnectionManager.Inst.RunWebMethod(
					//Left here intentionally. Do not change.
					async () => {
						CheckinX=await Injection.Resolve<ICheckinStart>().GetAppointmentsForPatient(FName,LName,Birthdate,PatNumFromCheckinPush);
						await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.MatchedMultiplePatients,EServiceLogEnumX.eServiceType.eClipboard,
							EServiceLogEnumX.FKeyType.ApptNum,PersistentProperties.GetClinicNumCur(),CheckinX.Patient?.PatNum??0,0,PersistentProperties.LogSessionGuid);
					},
					//Left here intentionally. Do not change.
					async (WebException webEx) => {
						SetError("A connection error occurred while checking for your appointment. Make sure your device is connected to the Internet.");
					},
					//Left here intentionally. Do not change.
					async (XamException xamEx) => {
						SetError(xamEx.Message,xamEx);
					},
					//Left here intentionally. Do not change.
					async (Exception ex) => {
						SetError("An unknown error occurred while checking for your appointment. Please try again.");
					},true);
				if(!success) {
					return false;
				}
				// A successful web call can still return no match or an invalid appointment; both
				// end here with the hand-to-staff message.
				if(CheckinX==null || !CheckinX.IsValidAppointment) {
					//Patient specific error that we've seen a few times. Inform the patient to give the device back to staff.
					SetError("Unable to find your appointment for today.  Please hand this device to staff so that we can assist you.");					
					return false;
				}
				// A photo is requested only when both the server asks for one and this device can
				// take it.
				CheckinX.DoTakePicture=CheckinX.DoTakePicture && MasterVM.CanTakePhoto;
				// hh:mm tt gives a 12-hour time, e.g. 2:05 PM shows as "02:05 PM".
				ConfirmationText="Is your appointment at "+CheckinX.CurAppointment.AptDateTime.ToString("hh:mm tt")+" with "+ProviderConfirmationHelper()+"?";
				CurCheckinStatus=CheckinStatus.Confirm;
			}
			finally {
				await HideLoadingPage();
			}
			return true;
		}

		private string ProviderConfirmationHelper() {
			string providerName=CheckinX.CurAppointment.Provider.PreferredName;
			if(providerName.IsNullOrEmpty()) {
				providerName=CheckinX.CurAppointment.Provider.FName+" "+CheckinX.CurAppointment.Provider.LName;
			}
			if(CheckinX.CurAppointment.Hygienist==null) {
				return providerName;
			}
			string hygienistName=CheckinX.CurAppointment.Hygienist.PreferredName;
			if(hygienistName.IsNullOrEmpty()) {
				hygienistName=CheckinX.CurAppointment.Hygienist.FName+" "+CheckinX.CurAppointment.Hygienist.LName;
			}
			// With a hygienist the text reads "hygienist and provider"; a preferred name wins over
			// first plus last name for each.
			return hygienistName+" and "+providerName;
		}

		private bool HasCheckinChecklist(CheckinX checkinX) {
			if(!checkinX.IsValidAppointment) {
				return false;
			}
			if((checkinX.Sheets?.Count??0)>0
			|| (checkinX.ListImageCaptures?.Count??0)>0
			|| (checkinX.ListTreatmentPlans?.Count??0)>0
			|| checkinX.DoTakePicture) {
				return true;
			}
			return false;
		}

		public async Task Confirmed(bool showLoading=true,bool wasPatientPushed=false) {
			if(showLoading) {
				await ShowLoadingPage("Loading...");
			}
			// The loading page is hidden before the 2FA modal so it cannot cover the code entry
			// page, then shown again only if the caller asked for it.
			if(!PersistentProperties.IsByodSession && !_isCheckinFromPush && CheckinX.DoTwoFactorAuth) {//Byod and pushed paitns do not need this right now.
				await HideLoadingPage();
				TwoFactorAuthVM viewModel=new TwoFactorAuthVM(CheckinX);
				await NavigationManager.Inst.PushModalAsync(new TwoFactorAuthPage(viewModel), true);
				if(!viewModel.Success) {
					//We've already reached attempt max and so cancel the check in process.
					ReturnCommand.Execute(null);
					return;
				}
				else if(showLoading) {
					//Show Loading Page again after the 2FA code was confirmed.
					await ShowLoadingPage("Loading...");
				}
			}
			var success=await ConnectionManager.Inst.RunWebMethod(
				//Left here intentionally. Do not change.
				async () => {
					// The returned sheets replace CheckinX.Sheets, so HasCheckinChecklist below
					// judges by what the server returned at check-in, not by what Submit loaded.
					CheckinX.Sheets=await Injection.Resolve<ICheckinStart>().MarkPatientInWaitingRoom(CheckinX.CurAppointment.AptNum,CheckinX.Patient.PatNum,wasPatientPushed);
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinPatient,EServiceLogEnumX.eServiceType.eClipboard,
						EServiceLogEnumX.FKeyType.ApptNum,PersistentProperties.GetClinicNumCur(),CheckinX.Patient.PatNum,0,PersistentProperties.LogSessionGuid);
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinConfirmed,EServiceLogEnumX.eServiceType.eClipboard,
						EServiceLogEnumX.FKeyType.ApptNum,PersistentProperties.GetClinicNumCur(),CheckinX.Patient.PatNum,0,PersistentProperties.LogSessionGuid);
				},
				//Left here intentionally. Do not change.
				async (WebException webEx) => {
					SetError("A connection error occurred while marking you as checked in. Make sure your device is connected to the Internet.");
				},
				//Left here intentionally. Do not change.
				async (XamException xamEx) => {
					SetError(xamEx.Message,xamEx);
				},
				//Left here intentionally. Do not change.
				async (Exception ex) => {
					SetError("An unknown error occurred while marking you as checked in. Please try again.");
				},true);
			if(!success) {
				await HideLoadingPage();
				return;
			}
			// With any sheets, image captures, treatment plans or photo to take, the patient goes
			// to the checklist page instead of Complete, so the auto-return timer is not started.
			if(HasCheckinChecklist(CheckinX)) {
				NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(CheckinX));
			}
			else {
				CurCheckinStatus=CheckinStatus.Complete;
			}
			await HideLoadingPage();
		}

		public void Reinitialize() {
			RaisePropertyChanged(() => WaitingForPatientText);
			RaisePropertyChanged(() => ShowWaitingForPatient);
			RaisePropertyChanged(() => AllowSelfCheckin);
			RaisePropertyChanged(() => SuccessText);
			RaisePropertyChanged(() => HasMultiPageCheckin);
			SetHelpText();
			// Set before the loading screen shows, and before the names are cleared and a new log
			// session guid is requested.
			CurCheckinStatus=HasMultiPageCheckin?CheckinStatus.EnterPatient:CheckinStatus.Start;//Set before the loading screen shows
			FName="";
			LName="";
			Birthdate=DateTime.Today;
			StartLoggingSession();
		}

		/// <summary>
		/// async void: the guid is assigned whenever the log call finishes, so entries made before
		/// then use the previous session guid.
		/// </summary>
		private async void StartLoggingSession() {
			PersistentProperties.LogSessionGuid=await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(PersistentProperties.IsByodSession
				?EServiceLogEnumX.eServiceAction.IntentByodCheckin
				:EServiceLogEnumX.eServiceAction.IntentCheckin
				,EServiceLogEnumX.eServiceType.eClipboard,EServiceLogEnumX.FKeyType.ApptNum,PersistentProperties.GetClinicNumCur(),0,0,"");
		}

		///<summary>True while the patient enters their name and birthdate (the one-page form or one of its steps), before their appointment
		///is confirmed; only then is the check-in help text shown.</summary>
		public bool IsEnterPatient => CurCheckinStatus.In(CheckinStatus.Start,CheckinStatus.EnterPatient,CheckinStatus.EnterFirstName,CheckinStatus.EnterLastName);

		private void SetHelpText() {
			// Help text is shown only on the patient-entry screens when self check-in is allowed;
			// otherwise it is blank.
			Help=IsEnterPatient && AllowSelfCheckin
				?Injection.Resolve<ICheckinStart>().GetHelpText(CurCheckinStatus)
					:"";
			RaisePropertyChanged(() => Help);
		}

		private void StartReturnTimer() {
			_doRunReturnCommand=true;
			// The callback returns false so the timer fires once; with the default 20, the reset
			// runs 20 seconds after Complete unless the status changed meanwhile.
			Device.StartTimer(TimeSpan.FromSeconds(AutoReturnSeconds),() => {
				if(_doRunReturnCommand) {
					ReturnCommand.Execute(null);
				}
				return false;
			});
		}

		///<summary>When the client device receives a checkin patient notification from the web service.</summary>
		public async Task HandlePushNotification(PushNotificationAction action,PushQueueItem item) {
			if(action.TypeOfPush == PushType.CI_CheckinPatient) {//If checkin push, then put patient into checkin view model
				//Mimic the user pressing through each wizard like the patient did
				FName=action.ListTags[0];
				LName=action.ListTags[1];
				// ListTags carries first name, last name, birthdate as DateTime ticks, then
				// PatNum; a missing index or a non-numeric tick or PatNum value throws here before
				// any state below is changed.
				Birthdate=new DateTime(long.Parse(action.ListTags[2]));
				PatNumFromCheckinPush=long.Parse(action.ListTags[3]);
				// Forced to Start rather than the multi-page EnterPatient so the pushed check-in
				// bypasses the per-field wizard steps and goes straight to Submit.
				CurCheckinStatus=CheckinStatus.Start;
				// Set before SubmitAndConfirm so Confirmed sees it and skips the two-factor modal
				// for pushed patients.
				_isCheckinFromPush=true;
				try {
					await SubmitAndConfirm();
				}
				finally {
					_isCheckinFromPush=false;
					PatNumFromCheckinPush=0;
				}
			}
			//We do not act on the other addresses because we don't have an appointment yet.
		}

	}
}
