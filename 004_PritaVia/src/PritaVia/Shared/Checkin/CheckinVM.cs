/*
 * Drives the patient self check-in screen. A name and birthdate are validated and sent to look up
 * today's appointment. The patient confirms it, and the patient is then marked in the waiting
 * room. Submit fills CheckinX and moves CurCheckinStatus to Confirm, and Confirmed depends on that
 * CheckinX. Confirmed then either opens a checklist page for sheets or a photo, or sets the
 * post-waiting-room status, which starts a timer that resets the form. The static
 * MasterVM.ValidationResult decides whether self check-in is offered, and a check-in push fills
 * the fields and runs both steps.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CodeBase;
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;
using Xamarin.Forms;

namespace PritaVia.Shared.Checkin {
    public class CheckinVM:ViewModelBase,IPushHandler {
        public string SuccessText => MasterVM.ValidationResult.MessageComplete;

        /// <summary>
        /// A device that failed validation counts as allowing self check-in, so this is true
        /// whenever validation did not succeed, whatever the flag says.
        /// </summary>
        public bool AllowSelfCheckin => !MasterVM.ValidationResult.IsDeviceValid || MasterVM.ValidationResult.AllowSelfCheckin;

        /// <summary>
        /// True when self check-in is off, except after the patient has been placed in the waiting
        /// room.
        /// </summary>
        public bool ShowWaitingForPatient => !AllowSelfCheckin && CurCheckinStatus != CheckinStatus.CheckinPostWaitingRoom;

        public string WaitingForPatientText {
            get {
                // The long explanation appears only when all three features are off; if any one is
                // on, the generic waiting text is returned.
                if(!MasterVM.ValidationResult.AllowSelfCheckin
                    && !MasterVM.ValidationResult.AllowPatientPicture
                    && !MasterVM.ValidationResult.DoGetFormsOnCheckin) {
                    return "Currently, your preferences for eClipboard do not allow "
                        +"for self check-in, taking a patient photo, or filling out sheets. "
                        +"The app currently has no functionality. "
                        +"You can change this in your eClipboard settings in Open Dental.";
                }
                return "Waiting for patient information...";
            }
        }

        /// <summary>
        /// Result of the latest appointment lookup. Submit resets it to null before each lookup,
        /// and Confirmed dereferences it, so Confirmed needs a successful Submit first.
        /// </summary>
        public CheckinX CheckinX;

#warning FName and LName are backed by valid strings, so they must be set to empty ("") to clear them.

        /// <summary>
        /// The first and last name values get their required-field rules in the constructor;
        /// Validate runs them.
        /// </summary>
        private readonly ValidatableString _fName = new ValidatableString();
        public string FName {
            get => _fName.Value;
            set {
                _fName.Value = value;
                RaisePropertyChanged(() => FName);
            }
        }

        private readonly ValidatableString _lName = new ValidatableString();
        public string LName {
            get => _lName.Value;
            set {
                _lName.Value = value;
                RaisePropertyChanged(() => LName);
            }
        }

#warning Birthdate is not null or empty and backed by a DateTime, so it must be set to DateTime.Today to clear it.

        /// <summary>
        /// Defaults to today when never set.
        /// </summary>
        public System.DateTime Birthdate {
            get => GetBindableProperty(() => Birthdate, System.DateTime.Today);
            set => SetBindableProperty(()=>Birthdate, value);
        }

#warning Set CurCheckinStatus = CheckinStatus.Ready whenever FName, LName, Birthdate are changed.

        [ODBindableProperty(nameof(ShowWaitingForPatient),nameof(AllowSelfCheckin))]
        public CheckinStatus CurCheckinStatus {
            get => GetBindableProperty(() => CurCheckinStatus, CheckinStatus.Ready);
            set {
                //avoid spamming bindings on setter
                if(CurCheckinStatus == value) {
                    return;
                }
                SetBindableProperty(() => CurCheckinStatus, value);
                // Any status change cancels a pending auto-return by clearing the flag; entering
                // CheckinPostWaitingRoom sets it again in StartReturnTimer.
                _doRunReturnCommand = false;
                if(value == CheckinStatus.CheckinPostWaitingRoom) {
                    StartReturnTimer();
                }
                // Help depends on the status, so it is recomputed after every change.
                SetHelpText();
                RaisePropertyChanged(()=>Help);
            }
        }

        public string ConfirmationText {
            get => GetBindableProperty(() => ConfirmationText);
            set => SetBindableProperty(()=>ConfirmationText, value);
        }

        #region Construction

        /// <summary>
        /// SetHelpText here already reads the static MasterVM.ValidationResult and resolves
        /// ICheckinStart.
        /// </summary>
        public CheckinVM() {
            //add validations
            _fName.Validations.Add(new IsNotNullOrEmptyRule("First name is required."));
            _lName.Validations.Add(new IsNotNullOrEmptyRule("Last name is required."));

            SetHelpText();
        }

        #endregion Construction
        #region Commands

        /// <summary>
        /// Used for pushed check-ins. The loading page is shown only when self check-in is allowed.
        /// Confirmation runs only if the lookup succeeded, and it is flagged as pushed.
        /// </summary>
        async Task SubmitAndConfirm() {
            if(!await Submit(AllowSelfCheckin)) {
                return;
            }
            await Confirmed(AllowSelfCheckin,true);
        }

        /// <summary>
        /// Each property read builds a new Command; the task runs without being awaited, so its
        /// result is not observed here.
        /// </summary>
        public ICommand SubmitCommand => new Command(() => {
            TaskEx.FireAndForget(Submit());
        });

        public ICommand ConfirmCommand => new Command(() => {
            TaskEx.FireAndForget(Confirmed());
        });

        /// <summary>
        /// Clears the fields to their empty forms ("" and today) and resets the status. It then
        /// clears the patient from the device in the background, discarding any exception.
        /// </summary>
        public ICommand ReturnCommand => new Command(() => {
            FName = "";
            LName = "";
            Birthdate = System.DateTime.Today;
            CurCheckinStatus = CheckinStatus.Ready;
            TaskEx.FireAndForget(async()=>{
                await ODException.SwallowAnyException(async () => {
                    await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
                });
            });
        });

        #endregion

        /// <summary>
        /// Delay before the post-check-in screen resets itself, e.g. 20 seconds after
        /// CheckinPostWaitingRoom is reached.
        /// </summary>
        public double AutoReturnSeconds = 20;

        #region Methods
        /// <summary>
        /// Both fields are re-validated, so errors from both are reported together. Errors is
        /// replaced, not appended to.
        /// </summary>
        private bool Validate() {
            _fName.ClearAndValidate();
            _lName.ClearAndValidate();

            Errors = _fName.Errors.Concat(_lName.Errors).ToList();
            RaisePropertyChanged(() => Errors);
            return Errors.Count == 0;
        }

        /// <summary>
        /// Returns false without showing the loading page when validation fails. The trimmed names
        /// are what gets sent. The finally block hides the loading page on every later return,
        /// including when showLoading is false.
        /// </summary>
        public async Task<bool> Submit(bool showLoading=true) {
            if(!Validate()) {
                return false;
            }
            try {
                FName = FName.Trim();
                LName = LName.Trim();

                if(showLoading) {
                    await ShowLoadingPage("Loading...");
                }

                CheckinX = null;
                try {
                    CheckinX = await Injection.Resolve<ICheckinStart>().GetAppointmentsForPatient(FName,LName,Birthdate);
                }catch{
                    SetError("An error occurred while checking for your appointment. "
                        +"Make sure your device is connected to the Internet.");
                    return false;
                }
                bool ret;
                // A null result and a result without a valid appointment both give the same error
                // and a false return.
                if(CheckinX == null || !CheckinX.IsValidAppointment) {
                    SetError("Unable to find your appointment for today. " 
                        +"Please hand this device to staff so that we can assist you.");
                    ret = false;
                } else {
                    // The photo step is kept only if the device reported it can take photos.
                    CheckinX.DoTakePicture &= MasterVM.CanTakePhoto;
                    // "hh:mm tt" gives a 12-hour time with its designator, e.g. an appointment at
                    // 14:05 reads "02:05 PM".
                    ConfirmationText = "Is your appointment at "+CheckinX.CurAppointment.AptDateTime
                        .ToString("hh:mm tt")+" with " 
                        +CheckinX.CurAppointment.Provider.FName+" "
                        +CheckinX.CurAppointment.Provider.LName+"?";
                    // Moving to Confirm resets the help text and cancels any pending auto-return.
                    CurCheckinStatus = CheckinStatus.Confirm;
                    ret = true;
                }
                return ret;
            } finally {
                await HideLoadingPage();
            }
        }
        /// <summary>
        /// If marking fails, the error is shown and the method returns with the status unchanged,
        /// so the patient stays on the confirm step.
        /// </summary>
        public async Task Confirmed(bool showLoading=true,bool wasPatientPushed=false) {
            if(showLoading) {
                await ShowLoadingPage("Loading...");
            }
            try {
                CheckinX.Sheets = await Injection.Resolve<ICheckinStart>()
                    .MarkPatientInWaitingRoom(CheckinX.CurAppointment.AptNum, CheckinX.Patient.PatNum,wasPatientPushed);
            }catch{
                SetError("An error occurred while marking you as checked in. "
                    +"Make sure your device is connected to the Internet.");
                await HideLoadingPage();
                return;
            }

            // A checklist page follows when there are sheets to fill or a photo to take. Otherwise
            // the post-waiting-room status starts the auto-return timer.
            if(CheckinX.IsValidSheets || CheckinX.DoTakePicture) {
                NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(CheckinX));
            } else {
                CurCheckinStatus = CheckinStatus.CheckinPostWaitingRoom;
            }
            await HideLoadingPage();
        }

        /// <summary>
        /// Called after session validation so that values derived from the new ValidationResult
        /// refresh, then the form returns to its empty Ready state.
        /// </summary>
        public void Reinitialize() {
            RaisePropertyChanged(()=>WaitingForPatientText);
            RaisePropertyChanged(()=>ShowWaitingForPatient);
            RaisePropertyChanged(()=>AllowSelfCheckin);
            RaisePropertyChanged(()=>SuccessText);
            SetHelpText();
            CurCheckinStatus = CheckinStatus.Ready;
            FName = "";
            LName = "";
            Birthdate = System.DateTime.Today;
        }

        /// <summary>
        /// Help text is fetched only in the Ready state with self check-in allowed; every other
        /// case gets "".
        /// </summary>
        void SetHelpText() {
            Help = CurCheckinStatus==CheckinStatus.Ready && AllowSelfCheckin
                ? Injection.Resolve<ICheckinStart>().GetHelpText()
                : "";
            RaisePropertyChanged(()=>Help);
        }

        /// <summary>
        /// Checked by the timer callback when it fires; clearing it on a status change makes an
        /// earlier timer do nothing.
        /// </summary>
        bool _doRunReturnCommand;
        void StartReturnTimer() {
            _doRunReturnCommand = true;
            // Returning false makes the timer fire only once.
            Device.StartTimer(System.TimeSpan.FromSeconds(AutoReturnSeconds), () => {
                if(_doRunReturnCommand) {
                    ReturnCommand.Execute(null);
                }
                return false;
            });
        }
        #endregion

        /// <summary>
        /// The tags are read as first name, last name, then birthdate as a tick count for DateTime.
        /// The status is reset to Ready before the lookup and confirmation run.
        /// </summary>
        public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item) {
            if(action.TypeOfPush==PushType.CI_CheckinPatient) {
                FName=action.ListTags[0];
                LName=action.ListTags[1];
                Birthdate=new System.DateTime(long.Parse(action.ListTags[2]));
                CurCheckinStatus=CheckinStatus.Ready;
                await SubmitAndConfirm();
            }
        }
    }
}
