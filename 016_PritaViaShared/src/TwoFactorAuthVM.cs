/*
 * Drives a two-screen recovery-code check. On the first screen the user picks email or text
 * delivery; Next validates, asks ITwoFactorAuth through ConnectionManager to send a code, keeps
 * the returned code, and switches to the second screen. On the second screen Next compares the
 * typed RecoveryCode with that kept code, sets Success and closes the modal. IsScreen1Showing is
 * the shared switch that decides which validation and which step Next runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared {
	[XamPage(11, false)]
	public class TwoFactorAuthVM: ViewModelBase {
		/// <summary>
		/// Carries the required-field rule added in the constructor, and collects its own errors,
		/// which Validate copies into Errors.
		/// </summary>
		private ValidatableString _recoveryCode = new ValidatableString();
		public CheckinX CheckinInfo = new CheckinX();

		private string _emailMasked;
		private string _textMasked;
		/// <summary>
		/// Starts empty and is filled only by a successful send, so a code typed before any send
		/// can never match, because the required rule rejects an empty code.
		/// </summary>
		private string _twoFactorAuthCode = "";
		private bool _showSelectComm = true;

		public bool Success { get; private set; }

		public string RecoveryCode {
			get => _recoveryCode.Value;
			set {
				_recoveryCode.Value = value;
				RaisePropertyChanged(() => RecoveryCode);
			}
		}

		public string EmailMasked {
			get => _emailMasked;
			set {
				if(string.IsNullOrEmpty(value)) {
					return;
				}
				_emailMasked = value;
				RaisePropertyChanged(() => EmailMasked);
			}
		}

		public string TextMasked {
			get => _textMasked;
			set {
				if(string.IsNullOrEmpty(value)) {
					return;
				}
				_textMasked = value;
				RaisePropertyChanged(() => TextMasked);
			}
		}

		/// <summary>
		/// The setter also rewrites Help for the current screen. Both messages are non-empty, so
		/// two line breaks are always added after them.
		/// </summary>
		public bool IsScreen1Showing {
			get => _showSelectComm;
			set {
				_showSelectComm = value;
				var helpString = "";
				if(_showSelectComm) {
					helpString = "Select a delivery method for your recovery code.";
				}
				else {
					helpString = "You should now receive a recovery code. Enter that code here.";
				}
				if(!string.IsNullOrEmpty(helpString)) {
					helpString += Environment.NewLine + Environment.NewLine;
				}
				Help = helpString;
				RaisePropertyChanged(() => IsScreen1Showing);
			}
		}

		/// <summary>
		/// Names IsSmsAvailabe and IsEmailAvailable, the two properties computed from this flags
		/// value.
		/// </summary>
		[ODBindableProperty(nameof(IsSmsAvailabe), nameof(IsEmailAvailable))]
		public AvailableTwoFactorMethods Available2FAMethods {
			get => GetBindableProperty(() => Available2FAMethods, AvailableTwoFactorMethods.None);
			set => SetBindableProperty(() => Available2FAMethods, value);
		}

		public bool IsSmsAvailabe => Available2FAMethods.HasFlag(AvailableTwoFactorMethods.SmsAvailable);
		public bool IsEmailAvailable => Available2FAMethods.HasFlag(AvailableTwoFactorMethods.EmailAvailable);

		/// <summary>
		/// Submit passes None. On the first screen Validate rejects that and asks for a method; on
		/// the second screen no send happens and Next goes straight to comparing codes.
		/// </summary>
		public IAsyncCommand SubmitCommand {
			get => SetCommandReentranceBlockAsync(()=> SubmitCommand, async () => {
				await Next(TwoFactorMethod.None);
			});
		}

		public IAsyncCommand SmsCommand {
			get => SetCommandReentranceBlockAsync(()=> SmsCommand, async () => {
				await Next(TwoFactorMethod.Sms);
			});
		}

		public IAsyncCommand EmailCommand {
			get => SetCommandReentranceBlockAsync(()=> EmailCommand, async () => {
				await Next(TwoFactorMethod.Email);
			});
		}

		public IAsyncCommand CloseCommand {
			get => SetCommandReentranceBlockAsync(()=> CloseCommand, async () => {
				await NavigationManager.Inst.PopModalAsync();
			});
		}

		/// <summary>
		/// IsScreen1Showing is set first so Help is filled at once. The masked email and phone go
		/// through setters that ignore null or empty results, which leaves those fields null.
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
		/// With no delivery method available the user cannot proceed, so an alert is shown and the
		/// modal is closed.
		/// </summary>
		public override async Task OnAppearingExt() {
			//If customer managed to get to this screen without texting opted in AND emailing opted in
			//then show them a message saying they should contact the front desk.
			if(Available2FAMethods==AvailableTwoFactorMethods.None) {
				await DisplayAlert("Attention", "Authentication failed: information required to authenticate does not exist.\r\n" +
						"Please contact front desk for assistance.", "OK");
				await NavigationManager.Inst.PopModalAsync();
			}
		}

		/// <summary>
		/// Errors are cleared first, and the finally block publishes a fresh Errors list on every
		/// return path. It combines the recovery-code rule's errors with this method's own errors.
		/// </summary>
		private bool Validate(TwoFactorMethod twoFactorMethod) {
			_recoveryCode.Errors.Clear();
			var customErrors = new List<string>();
			try {
				// The second screen checks only that a recovery code was entered, while the first
				// screen checks only that a delivery method was chosen.
				if(!IsScreen1Showing) {
					return _recoveryCode.Validate();
				}
				else {
					if(twoFactorMethod==TwoFactorMethod.None) {
						customErrors.Add("Please select one of the methods.");
						return false;
					}
					return true;
				}
				
			}
			finally {
				Errors = _recoveryCode.Errors.Concat(customErrors).ToList();
				RaisePropertyChanged(() => Errors);
			}
		}

		/// <summary>
		/// Sends a code or checks one, depending on which screen is showing; invalid input returns
		/// before any web call.
		/// </summary>
		private async Task Next(TwoFactorMethod twoFactorMethod) {
			if(!Validate(twoFactorMethod)) {
				return;
			}
			// Every return path below hides this loading page again, including both failed sends.
			await ShowLoadingPage("Loading...");
			if(twoFactorMethod==TwoFactorMethod.Email) {
				// RunWebMethod reports success as a bool and sends each failure kind to its own
				// handler, which sets the error text shown to the user. Email passes the email
				// with an empty phone, and SMS does the reverse; both use the first clinic's
				// ClinicNum.
				var success = await ConnectionManager.Inst.RunWebMethod (async () => {
					_twoFactorAuthCode = await Injection.Resolve<ITwoFactorAuth>().TwoFactorAuthentication (CheckinInfo.Clinics.FirstOrDefault().ClinicNum, CheckinInfo.Patient.Email, "");
				},
				async (webEx) => {
					SetError("A connection error occurred while sending a recovery code email. Make sure your device is connected to the Internet.");
				},
				async (xamEx) => {
					SetError(xamEx.Message);
				},
				async (ex) => {
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				}
				, true
				);
				//if transaction is unsuccessful, just return so that the errors are displayed
				if (!success) {
					await HideLoadingPage();
					return;
				}
			}
			else if(twoFactorMethod==TwoFactorMethod.Sms) {
				var success = await ConnectionManager.Inst.RunWebMethod(async () => {
					_twoFactorAuthCode = await Injection.Resolve<ITwoFactorAuth>().TwoFactorAuthentication(CheckinInfo.Clinics.FirstOrDefault().ClinicNum, "", CheckinInfo.Patient.WirelessPhone);
				},
				async (webEx) => {
					SetError("A connection error occurred while sending a recovery code text message. Make sure your device is connected to the Internet.");
				},
				async (xamEx) => {
					SetError(xamEx.Message);
				},
				async (ex) => {
					SetError("An unknown error occurred while sending your recovery code. Please try again.");
				}
				, true
				);
				//if transaction is unsuccessful, just return so that the errors are displayed
				if(!success) {
					await HideLoadingPage();
					return;
				}
			}
			await HideLoadingPage();
			// A successful send on the first screen only moves to the second screen; no code
			// comparison happens until the next submit.
			if(IsScreen1Showing) {
				IsScreen1Showing = false;
				return;
			}
			else {
				// The comparison is ordinal and case-sensitive, so "ab12" does not match "AB12".
				// The message is appended to the list that Validate just published.
				if(RecoveryCode!=_twoFactorAuthCode) {
					Errors.Add("Invalid Recovery Code.");
					RaisePropertyChanged(() => Errors);
					return;
				}
				else {
					// Success is set before the modal is popped, so it already reads true when the
					// page closes.
					Success = true;
					await NavigationManager.Inst.PopModalAsync();
				}
			}
		}
	}
}
