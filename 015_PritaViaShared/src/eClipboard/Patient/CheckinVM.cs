/*
 * Runs the patient check-in screen as a state machine held in CurCheckinStatus. In multi-page
 * mode, NextQuestion and PreviousQuestion move between first name, last name and birth date.
 * Submit then validates both names, looks up today's appointment through ICheckinStart and moves
 * to ValidAppointment with a confirmation sentence. Confirmed may run a modal two-factor page,
 * marks the patient in the waiting room, and then either opens the checklist page or sets
 * Confirmed, which starts a timer that resets everything through ReturnCommand. A
 * CI_CheckinPatient push fills the same fields and runs Submit then Confirmed. The constructor
 * also installs a shared VersionBridge callback, only if none is set yet, that forwards a JSON
 * page index to IMobileAppDevice.
 */
using System;
using PritaVia.Base;
using WeldaNex;
using WeldaNex.WebTypes;
using RenneRen;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Linq;
using RenneRen.WebControllers;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(XamPageType.Checkin)]
    public class CheckinVM : ViewModelBase, IPushHandler
    {
        private ValidatableString _fName = new ValidatableString();
        private ValidatableString _lName = new ValidatableString();

        /// <summary>
        /// Holds the result of the last appointment lookup. Submit nulls it before each call and
        /// Confirmed dereferences it, so Confirmed relies on a successful Submit having run first.
        /// </summary>
        public CheckinX CheckinX;
        /// <summary>
        /// Only StartReturnTimer sets this, and every status change clears it, so a pending
        /// auto-return timer does nothing once the screen has moved to another status.
        /// </summary>
        private bool _doRunReturnCommand;
        /// <summary>
        /// This is the delay from reaching Confirmed until the timer runs ReturnCommand. It is read
        /// when the timer starts, so a change affects only timers started later.
        /// </summary>
        public double AutoReturnSeconds = 20;
        public long PatNumFromCheckinPush { get; private set; }
        private bool _isCheckinFromPush;

        /// <summary>
        /// QR scanning is offered only outside a BYOD session and only while the status is Noop or
        /// EnterPatient.
        /// </summary>
        public bool IsQRAvailable => !PersistentProperties.IsByodSession && CurCheckinStatus.In(CheckinStatus.Noop, CheckinStatus.EnterPatient);
        public string SuccessText => MasterVM.ValidationResult.MessageComplete;
        /// <summary>
        /// This is true whenever device validation failed, so an invalid device still shows the
        /// self check-in inputs; otherwise it follows the practice setting.
        /// </summary>
        public bool AllowSelfCheckin => !MasterVM.ValidationResult.IsDeviceValid || MasterVM.ValidationResult.AllowSelfCheckin;
        /// <summary>
        /// The waiting message replaces the inputs when self check-in is off, except on the
        /// Confirmed screen.
        /// </summary>
        public bool ShowWaitingForPatient => !AllowSelfCheckin && (CurCheckinStatus != CheckinStatus.Confirmed);
        public bool HasMultiPageCheckin => MasterVM.ValidationResult.HasMultiPageCheckin;

        public string WaitingForPatientText
        {
            get
            {
                // The no-functionality message appears only when self check-in, patient photo and
                // form filling are all disabled; any one of them enabled gives the plain waiting
                // text.
                if (!MasterVM.ValidationResult.AllowSelfCheckin && !MasterVM.ValidationResult.AllowPatientPicture && !MasterVM.ValidationResult.DoGetFormsOnCheckin)
                {
                    return "Currently, your preferences for eClipboard do not allow for self check-in, taking a patient photo, or filling out sheets. " +
                        "The app currently has no functionality. You can change this in your eClipboard settings in MeldaRel.";
                }
                return "Waiting for patient information...";
            }
        }

        public string FName
        {
            get => _fName.Value;
            set { _fName.Value = value; RaisePropertyChanged(() => FName); }
        }

        public string LName
        {
            get => _lName.Value;
            set { _lName.Value = value; RaisePropertyChanged(() => LName); }
        }

        /// <summary>
        /// Defaults to today until set; ReturnCommand and Reinitialize restore that default.
        /// </summary>
        public DateTime Birthdate
        {
            get => GetBindableProperty(() => Birthdate, DateTime.Today);
            set => SetBindableProperty(() => Birthdate, value);
        }

        [ODBindableProperty(nameof(ShowWaitingForPatient), nameof(AllowSelfCheckin), nameof(IsQRAvailable))]
        public CheckinStatus CurCheckinStatus
        {
            // Until it is first set, the status is EnterPatient in multi-page mode and Noop
            // otherwise; ReturnCommand and Reinitialize repeat the same choice.
            get => GetBindableProperty(() => CurCheckinStatus, HasMultiPageCheckin ? CheckinStatus.EnterPatient : CheckinStatus.Noop);
            set
            {
                // Returning early on an unchanged value leaves a running return timer armed, so
                // setting Confirmed twice does not restart the countdown.
                if (CurCheckinStatus == value) return;
                SetBindableProperty(() => CurCheckinStatus, value);
                // Any transition cancels a pending auto-return, and entering Confirmed then arms a
                // fresh one.
                _doRunReturnCommand = false;
                if (value == CheckinStatus.Confirmed) StartReturnTimer();
                // Help text depends on the new status, so it is recomputed after every change.
                SetHelpText();
                RaisePropertyChanged(() => Help);
            }
        }

        public string ConfirmationText
        {
            get => GetBindableProperty(() => ConfirmationText);
            set => SetBindableProperty(() => ConfirmationText, value);
        }

        public CheckinVM()
        {
            // These rules are what Validate and NextQuestion check; each adds its message to the
            // field's Errors when the value is null or empty.
            _fName.Validations.Add(new IsNotNullOrEmptyRule("First name is required."));
            _lName.Validations.Add(new IsNotNullOrEmptyRule("Last name is required."));
            SetHelpText();
            // Assign VersionBridge callbacks
            if (VersionBridge.Inst.SetMobileAppDevicePage == null)
            {
                // The callback receives the page index as JSON text, for example "3" deserializes
                // to 3, and returns the RunWebMethod task. Each error handler hands the exception
                // to SubmitUnhandledException through FireAndForget instead of awaiting it.
                VersionBridge.Inst.SetMobileAppDevicePage = pageIndexSerialized =>
                {
                    int pageIndex = JsonConvert.DeserializeObject<int>(pageIndexSerialized);
                    return ConnectionManager.Inst.RunWebMethod(
                        doWebMethod: async () =>
                        {
                            await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(pageIndex);
                        },
                        onWebExceptionAsync: async x =>
                        {
                            TaskEx.FireAndForget(task: () => new Task(() => ODException.SubmitUnhandledException?.Invoke(x, false)));
                        },
                        onXamExceptionAsync: async x =>
                        {
                            TaskEx.FireAndForget(task: () => new Task(() => ODException.SubmitUnhandledException?.Invoke(x, false)));
                        },
                        onExceptionAsync: async ex =>
                        {
                            TaskEx.FireAndForget(task: () => new Task(() => ODException.SubmitUnhandledException?.Invoke(ex, false)));
                        },
                        showPopupOnError: true);
                };
            }
        }

        /// <summary>
        /// Calls the Submit and Confirmed method for CheckinX
        /// Used to submit when using the CheckInPatient push notifications.
        /// </summary>
        private async Task SubmitAndConfirm()
        {
            // If Submit doesn't succeed, stop right here and set the check-in status back to default.
            if (!await Submit(AllowSelfCheckin))
            {
                return;
            }
            // Both steps show loading pages only when self check-in is allowed, and the
            // waiting-room call is told the patient was pushed.
            await Confirmed(AllowSelfCheckin, true);
        }

        #region Commands

        /// <summary>
        /// Move to the next question, or return to beginning if on last question
        /// </summary>
        public IAsyncCommand NextCommand => SetCommandReentranceBlockAsync(() => NextCommand, async () => await NextQuestion());

        /// <summary>
        /// View a previous question
        /// </summary>
        public IAsyncCommand BackCommand => SetCommandReentranceBlockAsync(() => BackCommand, async () => await PreviousQuestion());

        /// <summary>
        /// Submit the current check-in data and wait for confirmation if the patient submitted using the web portal.
        /// </summary>
        public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand, async () => await Submit());

        /// <summary>
        /// Confirm the current check-in data and move to next check-in step.
        /// </summary>
        public IAsyncCommand ConfirmCommand => SetCommandReentranceBlockAsync(() => ConfirmCommand, async () => await Confirmed());

        /// <summary>
        /// Reset all states and return to beginning of check-in
        /// </summary>
        public IAsyncCommand ReturnCommand => SetCommandReentranceBlockAsync(() => ReturnCommand, async () =>
        {
            FName = "";
            LName = "";
            Birthdate = DateTime.Today;
            // Clearing the pushed patient number and flag keeps the next manual lookup and
            // Confirmed from acting as if it were a push.
            PatNumFromCheckinPush = 0;
            _isCheckinFromPush = false;
            // Going through the status setter also cancels any pending auto-return timer.
            CurCheckinStatus = HasMultiPageCheckin ? CheckinStatus.EnterPatient : CheckinStatus.Noop;
            // Call the ICheckinStart method to clear the patient 
            await ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice());
        });

        /// <summary>
        /// Skip the selected address etc. questions and take the user directly to the 
        /// barcode scan view if they press the barcode button.
        /// </summary>
        public IAsyncCommand OpenQrScanView => SetCommandReentranceBlockAsync(() => OpenQrScanView, async () =>
        {
            await ViewManager.TryGetScanView(eActionType.CheckIn);
        });

        #endregion


        #region Public Methods

        /// <summary>
        /// Checks both names together, unlike NextQuestion, which checks one per step. Errors lists
        /// first-name messages before last-name ones, and the result is true only when both are
        /// empty.
        /// </summary>
        private bool Validate()
        {
            _fName.ClearAndValidate();
            _lName.ClearAndValidate();
            Errors = _fName.Errors.Concat(_lName.Errors).ToList();
            RaisePropertyChanged(() => Errors);
            return Errors.Count == 0;
        }

        /// <summary>
        /// Advances EnterPatient to EnterLname to EnterBirthdate only when the current step's field
        /// passes validation. On any other status nothing changes and it returns true. For example,
        /// an empty first name keeps EnterPatient, publishes "First name is required." and returns
        /// false.
        /// </summary>
        public async Task<bool> NextQuestion()
        {
            // Reference Setter of CurCheckinStatus for details of customizing this behavior for data binding
            if (CurCheckinStatus == CheckinStatus.EnterPatient)
            {
                _fName.ClearAndValidate();
                Errors = _fName.Errors;
                if (_fName.Errors.Count > 0)
                {
                    RaisePropertyChanged(() => Errors);
                    return false;
                }
                CurCheckinStatus = CheckinStatus.EnterLname;
            }
            else if (CurCheckinStatus == CheckinStatus.EnterLname)
            {
                _lName.ClearAndValidate();
                Errors = _lName.Errors;
                if (_lName.Errors.Count > 0)
                {
                    RaisePropertyChanged(() => Errors);
                    return false;
                }
                CurCheckinStatus = CheckinStatus.EnterBirthdate;
            }
            return true;
        }

        /// <summary>
        /// Steps one question back after clearing errors. On EnterPatient or any other status it
        /// only clears the errors, and it returns true in every case.
        /// </summary>
        public async Task<bool> PreviousQuestion()
        {
            Errors = new List<string>();
            RaisePropertyChanged(() => Errors);
            // Reference Setter of CurCheckinStatus for details of customizing this behavior for data binding
            if (CurCheckinStatus == CheckinStatus.EnterLname)
            {
                CurCheckinStatus = CheckinStatus.EnterPatient;
                return true;
            }
            else if (CurCheckinStatus == CheckinStatus.EnterBirthdate)
            {
                CurCheckinStatus = CheckinStatus.EnterLname;
            }
            return true;
        }

        /// <summary>
        /// Returns false after a validation failure, a failed web call or no valid appointment. On
        /// success it stores CheckinX, builds ConfirmationText and sets ValidAppointment.
        /// </summary>
        public async Task<bool> Submit(bool showLoading = true)
        {
            if (!Validate())
            {
                return false;
            }
            try
            {
                // The trimmed names are written back through the setters, so the screen shows them
                // and the lookup sends them.
                FName = FName.Trim();
                LName = LName.Trim();
                // The finally block calls HideLoadingPage on every exit from this try, even when
                // no loading page was shown.
                if (showLoading) await ShowLoadingPage("Loading...");
                // Clearing CheckinX first means a failed call cannot leave an earlier patient's
                // result for the checks below.
                CheckinX = null;
                bool result = await ConnectionManager.Inst.RunWebMethod(
                    doWebMethod: async () =>
                    {
                        // PatNumFromCheckinPush is 0 unless a push set it.
                        CheckinX = await Injection.Resolve<ICheckinStart>().GetAppointmentsForPatient(FName, LName, Birthdate, PatNumFromCheckinPush);
                    },
                    onWebExceptionAsync: async x =>
                    {
                        SetError("A connection error occurred while checking for your appointment. Make sure your device is connected to the Internet.");
                    },
                    onXamExceptionAsync: async x =>
                    {
                        SetError(x.Message);
                    },
                    onExceptionAsync: async ex =>
                    {
                        SetError("An unknown error occurred while checking for your appointment. Please try again.");
                    },
                    showPopupOnError: true);
                // RunWebMethod returning false means one of the handlers above ran and set the
                // error text.
                if (!result) return false;
                // User is not found
                if (CheckinX == null || CheckinX.IsValidAppointment == false)
                {
                    SetError("Unable to find your appointment for today.  Please hand this device to staff so that we can assist you.");
                    return false;
                }
                if (CheckinX != null)
                {
                    // A photo is requested only when both the lookup and the device allow it.
                    CheckinX.DoTakePicture &= MasterVM.CanTakePhoto;
                    // The time uses a 12-hour clock with a designator; under an English culture,
                    // 14:05 becomes "02:05 PM".
                    ConfirmationText = $"Is your appointment at {CheckinX.CurAppointment.AptDateTime.ToString("hh:mm tt")}" +
                        $" with {ProviderConfirmationHelper()}?";
                    CurCheckinStatus = CheckinStatus.ValidAppointment;
                }
                return true;
            }
            finally
            {
                await HideLoadingPage();
            }
        }

        /// <summary>
        /// Uses each person's preferred name and falls back to first plus last name; the hygienist,
        /// if any, comes first. Example: a hygienist with first name A and last name B and no
        /// preferred name, plus a provider with preferred name C, give "A B and C".
        /// </summary>
        private string ProviderConfirmationHelper()
        {
            string provName = CheckinX.CurAppointment.Provider.PreferredName;
            if (provName.IsNullOrEmpty())
            {
                provName = CheckinX.CurAppointment.Provider.FName + " " + CheckinX.CurAppointment.Provider.LName;
            }
            if (CheckinX.CurAppointment.Hygienist == null)
            {
                return provName;
            }
            string hygName = CheckinX.CurAppointment.Hygienist.PreferredName;
            if (hygName.IsNullOrEmpty())
            {
                hygName = CheckinX.CurAppointment.Hygienist.FName + " " + CheckinX.CurAppointment.Hygienist.LName;
            }
            return hygName + " and " + provName;
        }

        /// <summary>
        /// Unified method for determining that a patient has checkin settings to complete.
        /// </summary>
        /// <param name="checkinX"></param>
        /// <returns></returns>
        private bool HasCheckinChecklist(CheckinX checkinX)
        {
            // An invalid appointment never leads to the checklist page.
            if (!checkinX.IsValidAppointment)
            {
                return false;
            }
            // A null list fails its comparison, because null > 0 is false, so it counts as empty.
            return checkinX.Sheets?.Count > 0
                   || checkinX.ListImageCaptures?.Count > 0
                   || checkinX.ListTreatmentPlans?.Count > 0
                   || checkinX.DoTakePicture;
        }

        public async Task Confirmed(bool showLoading = true, bool wasPatientPushed = false)
        {
            if (showLoading) await ShowLoadingPage("Loading...");
            // if BYOD or push check-in is used, we can configure practice setting, so we do not on the device UI
            if (!PersistentProperties.IsByodSession && !_isCheckinFromPush && CheckinX.DoTwoFactorAuth)
            {
                // The loading page is hidden first so the modal two-factor page is visible.
                await HideLoadingPage();
                TwoFactorAuthVM viewModel = new TwoFactorAuthVM(CheckinX);
                await NavigationManager.Inst.PushModalAsync(new TwoFactorAuthPage(viewModel));
                // An unsuccessful verification resets the whole screen through ReturnCommand, and
                // the patient is not marked in the waiting room.
                if (!viewModel.Success)
                {
                    ReturnCommand.Execute(null);
                    return;
                }
                // if push was used we show a loading page above, and need to display a loading page and close it below
                if (showLoading) await ShowLoadingPage("Loading...");
            }
            bool result = await ConnectionManager.Inst.RunWebMethod(
                doWebMethod: async () =>
                {
                    // The server's returned sheets replace CheckinX.Sheets, so HasCheckinChecklist
                    // judges by that list.
                    CheckinX.Sheets = await Injection.Resolve<ICheckinStart>().MarkPatientInWaitingRoom(CheckinX.CurAppointment.AptNum, CheckinX.Patient.PatNum, wasPatientPushed);
                },
                onWebExceptionAsync: async x =>
                {
                    SetError("A connection error occurred while marking you as checked in. Make sure your device is connected to the Internet.");
                },
                onXamExceptionAsync: async x =>
                {
                    SetError(x.Message);
                },
                onExceptionAsync: async ex =>
                {
                    SetError("An unknown error occurred while marking you as checked in. Please try again.");
                },
                showPopupOnError: true);
            if (!result)
            {
                await HideLoadingPage();
                return;
            }
            // Using the HasCheckinChecklist method - 4/2021 - is used for determining if the CheckinChecklistPage should be shown
            if (HasCheckinChecklist(CheckinX))
            {
                // The checklist page takes over the detail view and the status is left unchanged,
                // so no auto-return timer starts.
                NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(CheckinX));
                await HideLoadingPage();
            }
            else
            {
                // Setting Confirmed starts the auto-return timer through the status setter.
                CurCheckinStatus = CheckinStatus.Confirmed;
                await HideLoadingPage();
            }
        }

        /// <summary>
        /// Re-raises the settings-derived properties and clears check-in state, like ReturnCommand
        /// but without clearing the patient from the device.
        /// </summary>
        public void Reinitialize()
        {
            RaisePropertyChanged(() => WaitingForPatientText);
            RaisePropertyChanged(() => ShowWaitingForPatient);
            RaisePropertyChanged(() => AllowSelfCheckin);
            RaisePropertyChanged(() => SuccessText);
            RaisePropertyChanged(() => HasMultiPageCheckin);
            SetHelpText();

            CurCheckinStatus = HasMultiPageCheckin ? CheckinStatus.EnterPatient : CheckinStatus.Noop;
            FName = "";
            LName = "";
            Birthdate = DateTime.Today;
            PatNumFromCheckinPush = 0;
            _isCheckinFromPush = false;
        }

        #endregion

        #region Private Methods

        private void SetHelpText()
        {
            // Help text is fetched for the current status only when IsEnterPatient holds and self
            // check-in is allowed; otherwise it is empty.
            Help = (IsEnterPatient && AllowSelfCheckin) ? Injection.Resolve<ICheckinStart>().GetHelpText(CurCheckinStatus) : "";
            RaisePropertyChanged(() => Help);
        }

        private void StartReturnTimer()
        {
            _doRunReturnCommand = true;
            // Device.StartTimer repeats while the callback returns true, so returning false makes
            // this a one-shot timer. The flag check lets any status change made in the meantime
            // cancel it.
            Device.StartTimer(TimeSpan.FromSeconds(AutoReturnSeconds), () =>
            {
                if (_doRunReturnCommand)
                {
                    ReturnCommand.Execute(null);
                }
                return false;
            });
        }

        /// <summary>
        /// Acts only on CI_CheckinPatient pushes. The tags hold first name, last name, birth date
        /// as DateTime ticks and patient number, in that order.
        /// </summary>
        public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item)
        {
            if (action.TypeOfPush == PushType.CI_CheckinPatient)
            {
                FName = action.ListTags[0];
                LName = action.ListTags[1];
                // long.Parse throws on a non-numeric tag, before any submit is attempted.
                Birthdate = new DateTime(long.Parse(action.ListTags[2]));
                // The value is kept until ReturnCommand or Reinitialize clears it, and is sent along with
                // the name and birth date in the appointment lookup.
                PatNumFromCheckinPush = long.Parse(action.ListTags[3]);
                // Submit moves the status on to ValidAppointment when the lookup succeeds.
                CurCheckinStatus = CheckinStatus.Noop;
                // When this is set, Confirmed skips the on-device two-factor step. The flag is
                // cleared by ReturnCommand and Reinitialize.
                _isCheckinFromPush = true;
                await SubmitAndConfirm();
            }
        }

        #endregion
    }
}
