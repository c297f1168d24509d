/*
 * Checks a code the user types against the code given at construction, then starts a check-in and
 * opens the checklist page for it. Each wrong entry adds to a counter. At five wrong entries a log
 * entry is written and logout is called. A correct code writes a success log entry before the
 * check-in call. Errors from that call become an alert, and the loading page shown at the start is
 * hidden in a finally block on every path.
 */
using PritaVia.Base;
using RenneRen;
using System;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(XamPages.BYODAuthenticationCode, false)]
    public class ByodValidationVM : ViewModelBase
    {
        /// <summary>
        /// The check is &gt;=, so the fifth wrong entry ends the session and the first four only
        /// show the alert.
        /// </summary>
        private const int MAX_FAILED_ATTEMPTS = 5;

        private readonly string _authCode;
        private readonly long _patNum, _mobileAppDeviceNum;

        /// <summary>
        /// Lives as long as this view model and is never reset, including after a correct code.
        /// </summary>
        private int _failedAttempts = 0;

        public string AuthenticationCode
        {
            get => GetBindableProperty(() => AuthenticationCode);
            set => SetBindableProperty(() => AuthenticationCode, value);
        }

        public ByodValidationVM(long patNum, string authCode, long mobileAppDeviceNum)
        {
            _authCode = authCode;
            _patNum = patNum;
            _mobileAppDeviceNum = mobileAppDeviceNum;
        }

        public IAsyncCommand ValidateCommand => SetCommandReentranceBlockAsync(() => ValidateCommand, async () =>
        {
            await ShowLoadingPage("Validating...");

            try
            {
                // Ordinal string comparison. A null entry never matches a non-null code.
                if (AuthenticationCode != _authCode)
                {
                    _failedAttempts++;
                    bool overMaxAttempts = _failedAttempts >= MAX_FAILED_ATTEMPTS;
                    await DisplayAlert("Invalid", $"The entered code is invalid. {(overMaxAttempts ? "Please restart the process and try again." : "")}", "Ok");

                    if (overMaxAttempts)
                    {
                        await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.BYODAuthenticationCodeMAX, EServiceLogEnumX.eServiceType.BYOD, EServiceLogEnumX.FKeyType.None, PersistentProperties.GetClinicNumCur(), _patNum, 0, PersistentProperties.LogSessionGuid, "");
                        await LogoutEvents.Logout(this, false);
                    }
                    return;
                }
                else
                {
                    await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.BYODAuthenticationCodeOK, EServiceLogEnumX.eServiceType.BYOD, EServiceLogEnumX.FKeyType.None, PersistentProperties.GetClinicNumCur(), _patNum, 0, PersistentProperties.LogSessionGuid, "");
                }

                string errorMessage = "";
                CheckinX checkin = null;

                // Each failure callback writes its own text to errorMessage, so an empty
                // errorMessage after this call is taken as success.
                await ConnectionManager.Inst.RunWebMethod(async () =>
                {
                    checkin = await Injection.Resolve<ICheckinStart>().CheckinPatient(_patNum, _mobileAppDeviceNum);
                },
                async (webEx) =>
                {
                    errorMessage = "A connection issue occurred. Please try again.";
                },
                async (xamEx) =>
                {
                    errorMessage = xamEx.Message;
                },
                async (ex) =>
                {
                    errorMessage = "An unknown error occured. Please contact your office.";
                }, shouldLog: true);


                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    await DisplayAlert("Error", errorMessage, "Ok");
                    return;
                }

                // Logs out when there are no valid sheets and no photo will be taken, either
                // because none is asked for or because the device can't take one. For example,
                // IsValidSheets false, DoTakePicture true and CanTakePhoto false leads to logout.
                if (!checkin.IsValidSheets && (!checkin.DoTakePicture || (checkin.DoTakePicture && !MasterVM.CanTakePhoto)))
                {
                    await DisplayAlert("Attention", "No items need completed at this time.", "Ok");
                    await LogoutEvents.Logout(this, false);
                    return;
                }

                NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(checkin));
            }
            finally
            {
                // Also runs after each early return above.
                await HideLoadingPage();
            }
        });
    }
}
