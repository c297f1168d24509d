/*
 * Checks a typed code against an expected one and, on a match, starts a patient check-in through a
 * web call. The page binds AuthenticationCode and runs ValidateCommand, which counts misses, logs
 * out at the limit, and finally either logs out or opens the checklist page.
 */
using System;
using PritaVia.Base;
using RenneRen;
using System.Net;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(11, false)]
    public class ByodValidationVM : ViewModelBase
    {
        /// <summary>
        /// Only incremented here and never reset, so misses add up across every run of the command.
        /// </summary>
        private int _failedAttempts { get; set; }
        private string _authCode { get; }
        private long _patNum { get; }
        private long _mobileAppDeviceNum { get; }
        private const int MAX_FAILED_ATTEMPTS = 5;

        #region Bindable Properties

        public string AuthenticationCode {
            get => GetBindableProperty(() => AuthenticationCode);
            set => SetBindableProperty(() => AuthenticationCode, value);
        }

        #endregion

        public ByodValidationVM(long patNum, string authCode, long mobileAppDeviceNum) {
            _authCode = authCode;
            _patNum = patNum;
            _mobileAppDeviceNum = mobileAppDeviceNum;
        }

        #region Commands

        public IAsyncCommand ValidateCommand => SetCommandReentranceBlockAsync(() => ValidateCommand, async () => {
            await ShowLoadingPage("Validating...");
            try {
                // Exact, case-sensitive comparison; a miss returns before any web call.
                if (AuthenticationCode != _authCode) {
                    _failedAttempts++;
                    // With a limit of 5, misses one to four only show the alert; the fifth adds
                    // the restart hint and logs out.
                    bool overMaxAttempts = _failedAttempts >= MAX_FAILED_ATTEMPTS;
                    await DisplayAlert("Invalid", "The entered code is invalid. " + (overMaxAttempts ? "Please restart the process and try again." : ""), "Ok");
                    if (overMaxAttempts) {
                        await LogoutEvents.Logout(this, false, "");
                    }
                    return;
                }

                string errorMessage = "";
                CheckinX checkin = null;
                // Each handler only records a message, so on failure checkin stays null and the
                // check below returns before it is read.
                await ConnectionManager.Inst.RunWebMethod(
                    webMethod: async () => {
                        checkin = await Injection.Resolve<ICheckinStart>().CheckinPatient(_patNum, _mobileAppDeviceNum);
                    },
                    onWebException: async (WebException webEx) => { errorMessage = "A connection issue occurred. Please try again."; },
                    onXamException: async (XamException xamEx) => { errorMessage = xamEx.Message; },
                    onUnhandledException: async (Exception ex) => { errorMessage = "An unknown error occured. Please contact your office."; },
                    doSubmitBugOnUnhandled: true);
                if (!string.IsNullOrWhiteSpace(errorMessage)) {
                    await DisplayAlert("Error", errorMessage, "Ok");
                    return;
                }

                if (!checkin.IsValidSheets) {
                    // With no valid sheets, go on only when a picture is wanted and the device can
                    // take one; otherwise end the session.
                    if (!checkin.DoTakePicture || (checkin.DoTakePicture && !MasterVM.CanTakePhoto)) {
                        await DisplayAlert("Attention", "No items need completed at this time.", "Ok");
                        await LogoutEvents.Logout(this, false, "");
                        return;
                    }
                }

                //Go to check list of sheets that needs to be completed, don't allow to go back.
                NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(checkin));
            } finally {
                // Runs on every path, including the early returns, so the loading page is always
                // hidden.
                await HideLoadingPage();
            }
        });

        #endregion

    }
}
