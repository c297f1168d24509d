/*
 * Checks a code the patient enters against the expected code and, on a match, starts check-in and
 * moves to the checklist page. Each validate run shows a loading page first and hides it in a
 * finally block, so early returns and errors still clear it. Wrong codes are counted for the life
 * of this view model, and reaching the limit writes a log entry and logs the user out. A check-in
 * with no sheets and no photo that can be taken also ends in logout.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Plugin.Media.Abstractions;
using System;
using System.Net;
using Xamarin.Forms;
using EServiceLogEnumX = RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(BottomNav.None, false)]
    public class ByodValidationVM : ViewModelBase
    {
        /// <summary>
        /// Attempts 1 to 4 only show the invalid alert; the 5th failure adds the restart text and
        /// logs the user out.
        /// </summary>
        private const int MAX_FAILED_ATTEMPTS = 5;

        private string _authCode { get; }
        private long _patNum { get; }
        private long _mobileAppDeviceNum { get; }
        /// <summary>
        /// Nothing here resets this count, so a correct code entered after wrong ones does not
        /// clear it.
        /// </summary>
        private int _failedAttempts { get; set; } = 0;

        /// <summary>
        /// Compared by exact string equality with _authCode, so case and extra spaces count as a
        /// wrong code.
        /// </summary>
        public string AuthenticationCode
        {
            get { return GetBindableProperty(() => AuthenticationCode); }
            set { SetBindableProperty(() => AuthenticationCode, value); }
        }

        public ByodValidationVM(long patNum, string authCode, long mobileAppDeviceNum)
        {
            _authCode = authCode;
            _patNum = patNum;
            _mobileAppDeviceNum = mobileAppDeviceNum;
        }

        /// <summary>
        /// Wraps the whole validate flow, with the loading page shown before any check and hidden
        /// again in the finally block.
        /// </summary>
        public IAsyncCommand ValidateCommand => SetCommandReentranceBlockAsync(() => ValidateCommand, async () =>
        {
            await base.ShowLoadingPage("Validating...");

            try
            {
                if (this.AuthenticationCode != _authCode)
                {
                    _failedAttempts++;
                    // With the limit at 5, the 4th failure gives 4 >= 5, false, and the user may
                    // retry; the 5th gives 5 >= 5, true.
                    bool overMaxAttempts = _failedAttempts >= MAX_FAILED_ATTEMPTS;
                    await base.DisplayAlert("Invalid", "The entered code is invalid. " + (overMaxAttempts ? "Please restart the process and try again." : ""), "Ok");
                    if (overMaxAttempts)
                    {
                        // Failed attempts exceeded. Log and logout.
                        await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.ByodAttemptLimitReached, EServiceLogEnumX.eServiceType.ByodFrontEnd, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _patNum, 0, PersistentProperties.LogSessionGuid);
                        // Logout comes after the log entry, so the attempt-limit event is recorded
                        // with the current session guid first.
                        await LogoutEvents.Logout(this);
                    }
                }
                else
                {
                    await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.ByodValidateButtonClicked, EServiceLogEnumX.eServiceType.ByodFrontEnd, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _patNum, 0, PersistentProperties.LogSessionGuid);

                    // CheckinX Logic
                    string errorMessage = "";
                    CheckinX? checkin = null;
                    // Each handler turns its exception type into a message for the user; an empty
                    // errorMessage afterwards means no handler set one.
                    await ConnectionManager.Inst.RunWebMethod(async () =>
                    {
                        checkin = await Injection.Resolve<ICheckinStart>().CheckinPatient(_patNum, _mobileAppDeviceNum);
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
                    }, doResolveInjections: true);

                    // Any handler's message stops the flow here, so checkin is only read below
                    // when no error message was set.
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        await DisplayAlert("Error", errorMessage, "Ok");
                        return;
                    }

                    // If no checkin sheets to fill out and either the user does not have to take a picture or the user has to take a picture but the device cannot take pictures
                    if (!checkin!.IsValidSheets &&
                        (!checkin.DoTakePicture || (checkin.DoTakePicture && !MasterVM.CanTakePhoto)))
                    {
                        // Return to home page
                        await base.DisplayAlert("Attention", "No items need completed at this time.", "Ok");
                        // With nothing to fill out and no photo that can be taken, the session
                        // ends instead of opening an empty checklist.
                        await LogoutEvents.Logout(this);

                        return;
                    }

                    // Otherwise the checklist page is given the check-in result and replaces the
                    // current detail page.
                    NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(checkin));
                }
            }
            finally
            {
                await base.HideLoadingPage();
            }
        });
    }
}
