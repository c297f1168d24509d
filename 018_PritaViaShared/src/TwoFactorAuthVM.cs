/*
 * Drives a modal two-step verification page for a kiosk check-in patient. On screen one the
 * patient picks SMS or email. A service sends a code and returns it, and the code is kept in the
 * view model. On screen two, the submitted recovery code is compared with that stored code. A
 * match sets Success and closes the modal. Each step writes an eService log entry keyed to the
 * appointment's clinic and the patient.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using RenneRen.EServiceLogEnumX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using xCodeBaseStandard;

namespace PritaVia.Shared {
	[XamPage(PageSetting= XamPageAttribute.EHQPageSetting.Modal)]
	public class TwoFactorAuthVM : ViewModelBase
	{
		/// <summary>
		/// Becomes true only in Next, after the entered code equals the sent code and just before
		/// the modal is popped.
		/// </summary>
		public bool Success { get; private set; } = false;

		ValidatableString _recoveryCode = new ValidatableString();
    	public string RecoveryCode { 
			get => _recoveryCode.Value;
			set { _recoveryCode.Value = value; RaisePropertyChanged(() => RecoveryCode); }
		}

		private string _emailMasked;
		public string EmailMasked {
			get => _emailMasked;
			set { 
				// Null or empty values are ignored, so the previous masked text stays.
				if(string.IsNullOrEmpty(value)) {
					return;
				}
				_emailMasked = value; RaisePropertyChanged(() => EmailMasked); 
			} 
		}

		private string _textMasked;
		public string TextMasked { 
			get => _textMasked;
			set { 
				if(string.IsNullOrEmpty(value)) {
					return;
				}
				_textMasked = value; RaisePropertyChanged(() => TextMasked); 
			} 
		}

		public CheckinX CheckinInfo = new CheckinX();
		/// <summary>
		/// Filled from the verification service's return value on each send. Screen two compares
		/// RecoveryCode against it.
		/// </summary>
		private string _twoFactorAuthCode = "";
		bool _showSelectComm = true;
		/// <summary>
		/// The setter also rewrites Help for the current screen, appending two newlines. Setting it
		/// to false is what moves the page to screen two.
		/// </summary>
		public bool IsScreen1Showing {
			get => _showSelectComm;
			set {
				_showSelectComm = value;
				string showAbove;
				if(_showSelectComm) {
					showAbove = "Select a delivery method for your recovery code.";
				}
				else {
					showAbove = "You should now receive a recovery code. Enter that code here.";
				}
				if(!string.IsNullOrEmpty(showAbove)) {
					showAbove += Environment.NewLine + Environment.NewLine;
				}
				Help = showAbove;
				RaisePropertyChanged(() => IsScreen1Showing); 
			} 
		}

		/// <summary>
		/// The two availability flags below are derived from this value and are listed so that they
		/// follow its changes.
		/// </summary>
		[ODBindableProperty(AffectsProperties=new string[] { nameof(IsSmsAvailabe), nameof(IsEmailAvailable) })]
		public AvailableTwoFactorMethods Available2FAMethods {
			get => GetBindableProperty<AvailableTwoFactorMethods>(()=>Available2FAMethods,AvailableTwoFactorMethods.None);
			set => SetBindableProperty(()=>Available2FAMethods, value); 
		}
		/// <summary>
		/// Read from the flags enum. For example, Sms|Email makes both properties true, while None
		/// makes both false.
		/// </summary>
		public bool IsSmsAvailabe { get => Available2FAMethods.HasFlag(AvailableTwoFactorMethods.Sms); }
		public bool IsEmailAvailable { get => Available2FAMethods.HasFlag(AvailableTwoFactorMethods.Email); }


		/// <summary>
		/// Submit passes None. On screen one Validate rejects it; on screen two no send happens and
		/// Next goes straight to the code check.
		/// </summary>
		public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand,() => Next(TwoFactorMethod.None));
		public IAsyncCommand SmsCommand => SetCommandReentranceBlockAsync(() => SmsCommand,() => Next(TwoFactorMethod.Sms));
		public IAsyncCommand EmailCommand => SetCommandReentranceBlockAsync(() => EmailCommand,() => Next(TwoFactorMethod.Email));
		/// <summary>
		/// Closes the modal first, then logs the close against the appointment's clinic.
		/// </summary>
		public IAsyncCommand CloseCommand => SetCommandReentranceBlockAsync(() => CloseCommand,async () => {
			await NavigationManager.Inst.PopModalAsync();
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthCloseButton, eServiceType.AdultPreScreening
				,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
		});

		/// <summary>
		/// The required-code rule is added before anything validates. Masked contact text comes
		/// from the patient's email and wireless phone.
		/// </summary>
		public TwoFactorAuthVM(CheckinX checkin) {
			_recoveryCode.Validations.Add(new IsNotNullOrEmptyRule("Recovery Code is required"));
			IsScreen1Showing = true;
			CheckinInfo = checkin;
			Available2FAMethods = checkin.TwoFactorAuthOptions;
			EmailMasked = CodeBase.StringTools.MaskEmail(CheckinInfo.Patient.Email);
			TextMasked = CodeBase.StringTools.MaskPhoneNumber(CheckinInfo.Patient.WirelessPhone);
		}

		/// <summary>
		/// With no method available the page cannot proceed, so the patient is told and the modal
		/// closes.
		/// </summary>
		public override async Task OnAppearingExt() {
			if(Available2FAMethods == AvailableTwoFactorMethods.None) {
				await DisplayAlert("Attention","Authentication failed: information required to authenticate does not exist.\r\nPlease contact front desk for assistance.","OK");
				await NavigationManager.Inst.PopModalAsync();
			}
		}

		/// <summary>
		/// Clears earlier recovery-code errors, then checks the rule for the current screen.
		/// </summary>
		bool Validate(TwoFactorMethod twoFactorMethod) {
			_recoveryCode.Errors.Clear();
			var customErrors = new List<string>();
			try {
				// On screen two only the recovery-code rule applies. The chosen method is not
				// checked.
				if(!IsScreen1Showing) {
					return _recoveryCode.Validate();
					}
				if(twoFactorMethod == TwoFactorMethod.None) {
					customErrors.Add("Please select one of the methods.");
					return false;
				}
				return true;//Succeed validation.
			}
			finally {
				//This must be set so that any modifications to the customErrors list will immediately apply to the GUI.
				Errors = _recoveryCode.Errors.Concat(customErrors).ToList();
				RaisePropertyChanged(() => Errors);
			}
		}
		
		/// <summary>
		/// Validates first. For Email or Sms, it sends a code inside RunWebMethod, with the loading
		/// page shown during the call. Then it either advances to screen two or checks the entered
		/// code.
		/// </summary>
		async Task Next(TwoFactorMethod twoFactorMethod) {
			if(!Validate(twoFactorMethod)) {
				return;
			}
			await ShowLoadingPage("Loading...");

			if(twoFactorMethod == TwoFactorMethod.Email) { //Create the 2fa entry and send it to email.
				// A false result means one of the handlers has set an error. The loading page is
				// hidden and the user stays on screen one.
				if(!await ConnectionManager.Inst.RunWebMethod(async () => {
					_twoFactorAuthCode = await Injection.Resolve<ITwoFactorAuth>()
						.TwoFactorAuthentication(CheckinInfo.Clinics.FirstOrDefault().ClinicNum, CheckinInfo.Patient.Email, "");
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthSendEmail, eServiceType.AdultPreScreening
						,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
				}, async (webEx) => { // Catch WebException occurence
					SetError("A connection error occurred while sending a recovery code email. Make sure your device is connected to the Internet.");
				}, async (xamEx) => { // Catch XamException occurence
					SetError(xamEx.Message);
				}, async (ex) => { // Catch any other exception
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				})) {
					await HideLoadingPage();
					return;
				}
			}
			else if(twoFactorMethod == TwoFactorMethod.Sms) { //Send text message
				if(!await ConnectionManager.Inst.RunWebMethod(async () => {
					_twoFactorAuthCode = await Injection.Resolve<ITwoFactorAuth>()
						.TwoFactorAuthentication(CheckinInfo.Clinics.FirstOrDefault().ClinicNum, "", CheckinInfo.Patient.WirelessPhone);
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthSendSms, eServiceType.AdultPreScreening
						,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
				}, async (webEx) => { // Catch WebException occurence
					SetError("A connection error occurred while sending a recovery code text message. Make sure your device is connected to the Internet.");
				}, async (xamEx) => { // Catch XamException occurence
					SetError(xamEx.Message);
				}, async (ex) => { // Catch any other exception
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				})) {
					await HideLoadingPage();
					return;
				}
			}
			// Reached after a successful send, and also on a screen-two submit, since None skips
			// both branches.
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthCodeSent, eServiceType.AdultPreScreening
				,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
			await HideLoadingPage();

			// The first pass that gets here only switches to screen two. No code is compared yet.
			if(IsScreen1Showing) {
				IsScreen1Showing = false;
				return;
			}
			//Screen 2 is below here.
			if(RecoveryCode != _twoFactorAuthCode) {
				// Appends to the list Validate just built, then raises the change so the view
				// shows the added error.
				Errors.Add("Invalid Recovery Code.");
				RaisePropertyChanged(()=>Errors);
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthFailure, eServiceType.AdultPreScreening
					,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
				return;
			}
			//Successfully authenticated
			Success = true;
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(eServiceAction.KioskTwoFactorAuthSuccess, eServiceType.AdultPreScreening
				,FKeyType.ClinicNum, CheckinInfo.CurAppointment.Clinic.ClinicNum, CheckinInfo.Patient.PatNum, logSessionGuid: PersistentProperties.LogSessionGuid);
			// Success is already true when the modal closes.
			await NavigationManager.Inst.PopModalAsync();
		}
	}
}
