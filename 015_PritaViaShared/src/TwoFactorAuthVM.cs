/*
 * A two-screen view model that sends a recovery code and then checks the code the user types in.
 * On the first screen the Email or Sms command validates, asks ITwoFactorAuth to send a code, and
 * keeps the returned code in _twoFactorAuthCode. It then switches IsScreen1Showing to false. On
 * the second screen, Submit compares RecoveryCode with that stored code. A match sets Success and
 * closes the modal. IsScreen1Showing decides both which validation runs and what Help text is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CodeBase;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared
{
	[XamPage(XamPage.TwoFactorAuth)]
	public class TwoFactorAuthVM:ViewModelBase
	{
		private string _emailMasked="";
		public bool Success { get; private set; }
		private ValidatableString _recoveryCode=new ValidatableString();
		public string RecoveryCode {
			get { return _recoveryCode.Value; }
			set { 
				_recoveryCode.Value=value;
				RaisePropertyChanged(()=>RecoveryCode);
			}
		}
		public string EmailMasked{
			get{ return _emailMasked; }
			set{ 
				// Null or empty values are ignored, so the previous masked text stays in place.
				if(String.IsNullOrEmpty(value)) {
					return;
				}
				_emailMasked=value;
				RaisePropertyChanged(()=>EmailMasked);
			}
		}
		private string _textMasked="";
		public string TextMasked{
			get{ return _textMasked; }
			set{
				if(String.IsNullOrEmpty(value)) {
					return;
				}
				_textMasked=value;
				RaisePropertyChanged(()=>TextMasked);
			}
		}

		public CheckinX CheckinInfo=new CheckinX();
		private string _twoFactorAuthCode="";
		/// <summary>
		/// True means the delivery-method screen is showing; false means the code-entry screen.
		/// </summary>
		private bool _showSelectComm=true;
		public bool IsScreen1Showing {
			get{ return _showSelectComm; }
			set{ 
				_showSelectComm=value;
				string guideText="";
				if(_showSelectComm) {
					guideText="Select a delivery method for your recovery code.";
				}
				else {
					guideText="You should now receive a recovery code. Enter that code here.";
				}
				if(!String.IsNullOrEmpty(guideText)) {
					// Help gets the guide text followed by two line breaks.
					guideText+=(Environment.NewLine+Environment.NewLine);
				}
				Help=guideText;
				RaisePropertyChanged(()=>IsScreen1Showing);
			}
		}

		/// <summary>
		/// Submit passes None. On screen one this fails validation; on screen two no code is sent
		/// and it goes straight to comparing the code.
		/// </summary>
		public IAsyncCommand SubmitCommand=>SetCommandReentranceBlockAsync(()=>SubmitCommand,async()=> {
			await Next(TwoFactorMethod.TwoFactorMethNone);
		});

		public IAsyncCommand SmsCommand=>SetCommandReentranceBlockAsync(()=>SmsCommand,async()=> {
			await Next(TwoFactorMethod.Sms);
		});

		public IAsyncCommand EmailCommand=>SetCommandReentranceBlockAsync(()=>EmailCommand,async()=> {
			await Next(TwoFactorMethod.Email);
		});

		public IAsyncCommand CloseCommand=>SetCommandReentranceBlockAsync(()=>CloseCommand,async()=> {
			await NavigationManager.Inst.PopModalAsync();
		});

		public TwoFactorAuthVM(CheckinX checkin) {
			_recoveryCode.Validations.Add(new IsNotNullOrEmptyRule("Recovery Code is required"));
			// Setting this through the property also sets the first-screen Help text.
			IsScreen1Showing=true;
			CheckinInfo = checkin;
			// Patient is dereferenced here, so the checkin passed in must have a patient.
			EmailMasked=StringTools.MaskEmail(CheckinInfo.Patient.Email);
			TextMasked=StringTools.MaskPhoneNumber(CheckinInfo.Patient.WirelessPhone);
		}

		/// <summary>
		/// On screen two only the required-code rule applies; on screen one a method must be
		/// chosen.
		/// </summary>
		private bool Validate(TwoFactorMethod twoFactorMethod) {
			_recoveryCode.Errors.Clear();
			List<string> errors=new List<string>();
			try{
				if(!IsScreen1Showing) {
					return _recoveryCode.Validate();
				}
				if(twoFactorMethod==TwoFactorMethod.TwoFactorMethNone) {
					errors.Add("Please select one of the methods.");
					return false;
				}
				return true;
			}finally{
				// This runs on every return path. After a success it publishes an empty list,
				// which clears old messages.
				Errors=_recoveryCode.Errors.Concat(errors).ToList();
				RaisePropertyChanged(()=>Errors);
			}
		}
				
		private async Task Next(TwoFactorMethod twoFactorMethod) {
			if(!Validate(twoFactorMethod)) {
				return;
			}
			await ShowLoadingPage("Loading...");
			if(twoFactorMethod==TwoFactorMethod.Email) {
				// Email delivery sends the patient's email with an empty phone number, using the
				// first clinic's number.
				if(!await ConnectionManager.Inst.RunWebMethod(onTry:async()=>{
					_twoFactorAuthCode=await Injection.Resolve<ITwoFactorAuth>().TwoFactorAuthentication(CheckinInfo.Clinics.FirstOrDefault().ClinicNum,CheckinInfo.Patient.Email,"");
				},onWebEx:async(webEx)=>{
					SetError("A connection error occurred while sending a recovery code email. Make sure your device is connected to the Internet.");
				},onXamEx:async(xamEx)=>{
					SetError(xamEx.Message);
				},onEx:async(ex)=>{
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				},hideLoading:true)) {
					// A false result means the send failed. The error was already set, so the
					// loading page is hidden and the user stays on the same screen.
					await HideLoadingPage();
					return;
				}
			}
			else if(twoFactorMethod==TwoFactorMethod.Sms) {
				if(!await ConnectionManager.Inst.RunWebMethod(onTry:async()=>{
					_twoFactorAuthCode=await Injection.Resolve<ITwoFactorAuth>().TwoFactorAuthentication(CheckinInfo.Clinics.FirstOrDefault().ClinicNum,"",CheckinInfo.Patient.WirelessPhone);
				},onWebEx:async(webEx)=>{
					SetError("A connection error occurred while sending a recovery code text message. Make sure your device is connected to the Internet.");
				},onXamEx:async(xamEx)=>{
					SetError(xamEx.Message);
				},onEx:async(ex)=>{
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				},hideLoading:true)) {
					await HideLoadingPage();
					return;
				}
			}
			await HideLoadingPage();
			// A successful send on screen one only moves to code entry; the comparison waits for
			// the next Submit.
			if(IsScreen1Showing) {
				IsScreen1Showing=false;
				return;
			}
			// Exact string comparison: a stored "123456" against an entered "123456 " fails.
			if(RecoveryCode!=_twoFactorAuthCode) {
				// This appends to the list Validate just set, so the rule errors stay alongside
				// this message.
				Errors.Add("Invalid Recovery Code.");
				RaisePropertyChanged(()=>Errors);
				return;
			}
			// Success becomes true only after a matching code, just before the modal closes.
			Success=true;
			await NavigationManager.Inst.PopModalAsync();
		}
	}
}
