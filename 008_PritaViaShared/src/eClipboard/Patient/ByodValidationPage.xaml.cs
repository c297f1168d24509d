/*
 * Checks a code the patient types against the code handed to the page, then starts that patient's
 * check-in. A wrong entry raises the failure count, and the patient is logged out once it reaches
 * the limit. A correct entry runs the check-in web call and turns any exception into an alert
 * message. It then either logs out when nothing needs doing or opens the checklist page. A loading
 * overlay covers each attempt and is hidden in a finally block.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using System.Net;
using static RenneRen.Lib;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ByodValidationPage : PageBase
	{
		public ByodValidationPage(long patNum, string authCode)
		{
			InitializeComponent ();

			BindingContext = new ByodValidationVM(patNum, authCode);
		}
	}

	public class ByodValidationVM : ViewModelBase
	{
		/// <summary>
		/// When the count reaches 5, the patient is logged out. With an unchanged view model, that
		/// happens on the fifth wrong entry.
		/// </summary>
		const int MAX_FAILED_ATTEMPTS = 5;

		int _failedAttempts { get; set; }

		string _authCode { get; }
		long _patNum { get; }

		public string AuthenticationCode
		{
			get => GetBindableProperty(() => AuthenticationCode, (string)null);
			set => SetBindableProperty(() => AuthenticationCode, value);
		}

		public ByodValidationVM(long patNum, string authCode)
		{
			_authCode = authCode;
			_patNum = patNum;
		}

		public IAsyncCommand ValidateCommand => SetCommandReentranceBlockAsync(() => ValidateCommand,
			async () =>
			{
				await ShowLoadingPage("Validating...");
				try
				{
					// The match is exact and case-sensitive. A null entry never matches a non-null
					// stored code.
					if (AuthenticationCode != _authCode)
					{
						_failedAttempts++;
						bool overMaxAttempts = _failedAttempts >= MAX_FAILED_ATTEMPTS;
						await DisplayAlert("Invalid", $"The entered code is invalid. {(overMaxAttempts ? "Please restart the process and try again." : "")}", "Ok");
						if (overMaxAttempts)
						{
							await LogoutEvents.Logout(this, false, "");
						}
					}
					else
					{
						// The handlers set a non-empty message, so an empty message after the call
						// means the check-in succeeded.
						string errorMessage = "";
						CheckinX checkin = null;
						await ConnectionManager.Inst.RunWebMethod(async () =>
						{
							checkin = await Injection.Resolve<ICheckinStart>().CheckinPatient(_patNum);
						},
						async (WebException webEx) =>
						{
							errorMessage = "A connection issue occurred. Please try again.";
						},
						async (XamException xamEx) =>
						{
							errorMessage = xamEx.Message;
						},
						async (Exception ex) =>
						{
							errorMessage = "An unknown error occured. Please contact your office.";
						},
						true);

						if (!string.IsNullOrWhiteSpace(errorMessage))
						{
							await DisplayAlert("Error", errorMessage, "Ok");
						}
						else
						{
							// Logs out when no sheets are valid and no photo can be taken, either
							// because none is requested or because the device cannot take one.
							if (!checkin.IsValidSheets && (!checkin.DoTakePicture || (checkin.DoTakePicture && !(MasterVM.CanTakePhoto))))
							{
								await DisplayAlert("Attention", "No items need completed at this time.", "Ok");
								await LogoutEvents.Logout(this, false, "");
							}
							else
							{
								NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(checkin));
							}
						}
					}
				}
				finally
				{
					await HideLoadingPage();
				}
			});
	}
}
