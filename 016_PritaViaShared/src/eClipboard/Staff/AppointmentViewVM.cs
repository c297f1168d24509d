/*
 * Backs a page that shows, creates and edits one appointment, keeping the loaded Appointment apart
 * from a deep-copied AppointmentEditted that receives all edits. Setting AppointmentEditted also
 * reseeds the duration text and the procedure checkbox list, so cancel and save both work by
 * replacing that copy. Saving runs ValidateAppointment (which rewrites the pattern from the
 * duration), writes the checkbox choices into procedure AptNums, skips the server when nothing
 * changed, and otherwise calls SaveAppt and copies the result back into Appointment. A null
 * patient puts the page into new-appointment mode, which starts in edit mode. Two small wrapper
 * classes at the end expose an appointment view and its items.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(6)]
    public class AppointmentViewVM : ViewModelBase
    {
        #region CONSTANTS
        /// <summary>
        /// Upper bound in minutes for both the duration picker and TryGetMinutesToPattern; at five
        /// minutes per pattern character it allows at most 78 characters.
        /// </summary>
        private const int MAX_APPT_DURATION = 390;
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new list on every read, so each binding gets its own instance.
        /// </summary>
        public List<AptStatus> ListAptStatuses => new List<AptStatus>()
        {
            AptStatus.Scheduled,
            AptStatus.UnschedList,
            AptStatus.PtNote
        };

        /// <summary>
        /// For an existing appointment with a provider set, no "(None)" entry is offered, because
        /// IsNewAppointment is false and the provider number is nonzero.
        /// </summary>
        public List<ProviderX> ListAvailableProviders => GetAvailableProviders(IsNewAppointment, Appointment?.ProvNum ?? 0);

        public List<ProviderX> ListAvailableHygienists => GetAvailableProviders(true, Appointment?.HygNum ?? 0);

        public List<AppointmentTypeX> ListAvailableAppointmentTypes
        {
            get
            {
                // OrderBy followed by ToList produces a new list, so the "(None)" entry below goes
                // only into that new list, not into the one GetAll returned.
                List<AppointmentTypeX> retVal = Injection.ResolveCache<AppointmentTypeCache>().GetAll();
                retVal = retVal.OrderBy(x => x.ItemOrder).ToList();
                retVal.Insert(0, new AppointmentTypeX()
                {
                    AppointmentTypeNum = 0,
                    AppointmentTypeName = "(None)"
                });

                return retVal;
            }
        }

        public List<DefX> ListAvailableConfirmStatuses
        {
            get
            {
                List<DefX> retVal = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed);
                retVal = retVal.OrderBy(x => x.ItemOrder).ToList();
                return retVal;
            }
        }

        public DefX ApptEditedConfirmedDef
        {
            get
            {
                // The edit copy (a deep copy, which leaves out the ignored ConfirmedDef) gets the def of
                // its ConfirmedDefNum. When there is no edit copy or no def is set, this falls back to
                // the first ApptConfirmed def in cache order. The list getter, by contrast, sorts by
                // ItemOrder.
                return AppointmentEditted?.ConfirmedDef ?? Injection.ResolveCache<DefCache>().GetOneByPK(AppointmentEditted?.ConfirmedDefNum ?? 0, false)
                    ?? Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault();
            }
            set
            {
                // Both the object and its number are set so the getter and the saved record agree.
                AppointmentEditted.ConfirmedDef = value;
                AppointmentEditted.ConfirmedDefNum = value.DefNum;
            }
        }

        public List<string> ListApptDurations
        {
            get
            {
                List<string> retVal = new List<string>();
                // Steps from one increment up to 390 inclusive; with an increment of 10 this
                // yields "10", "20" … "390".
                for (int i = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement; i <= MAX_APPT_DURATION; i += Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement)
                {
                    retVal.Add(i.ToString());
                }

                // A current duration that is off the increment grid, such as "45" with 10-minute
                // steps, is put first so the picker can still show it.
                if (!retVal.Contains(NewApptDuration))
                {
                    retVal.Insert(0, NewApptDuration.ToString());
                }

                return retVal;
            }
        }

        public string NewApptDuration
        {
            get => GetBindableProperty(() => NewApptDuration, null);
            set => SetBindableProperty(() => NewApptDuration, value);
        }

        public AppointmentX Appointment
        {
            get => GetBindableProperty(() => Appointment, null);
            set => SetBindableProperty(() => Appointment, value);
        }

        [ODBindableProperty(new string[] { nameof(ApptEditedConfirmedDef) })]
        public AppointmentX AppointmentEditted
        {
            get => GetBindableProperty(() => AppointmentEditted, null);
            set
            {
                SetBindableProperty(() => AppointmentEditted, value);
                // NewApptDuration tracks the copy, so replacing the copy on cancel or save also
                // resets the duration text.
                NewApptDuration = value?.AppointmentDuration.ToString();

                // Create a new list of Procedures for checkbox binding based on AppointmentEditted.ListProceduresOnThisAppointment
                List<ProcedureXBindable> retVal = AppointmentEditted.ListProceduresOnThisAppointment.Select(x => (ProcedureXBindable)x).ToList();
                // A procedure starts checked only when it already belongs to the original
                // appointment, so Appointment must be set before this setter runs, as the
                // constructor does.
                retVal.ForEach(x => x.IsSelected = x.AptNum == Appointment.AptNum);
                ListProcedures = retVal;
            }
        }

        [ODBindableProperty(new string[] { nameof(IsPatientSelected) })]
        public PatientX Patient
        {
            get => GetBindableProperty(() => Patient, null);
            set => SetBindableProperty(() => Patient, value);
        }

        /// <summary>
        /// Needs both a patient object and a nonzero PatNum on the edit copy; SelectPatientCommand
        /// sets the two together.
        /// </summary>
        public bool IsPatientSelected => Patient != null && AppointmentEditted.PatNum != 0;

        public bool IsNewAppointment
        {
            get => GetBindableProperty(() => IsNewAppointment, false);
            set => SetBindableProperty(() => IsNewAppointment, value);
        }

        [ODBindableProperty(new string[] { nameof(Appointment), nameof(AppointmentEditted), nameof(Title) })]
        public bool IsEditing
        {
            get => GetBindableProperty(() => IsEditing, false);
            set => SetBindableProperty(() => IsEditing, value);
        }

        public string Title
        {
            get
            {
                return IsEditing ? "Appointment Edit" : "Appointment View";
            }
        }

        public List<ProcedureXBindable> ListProcedures
        {
            get => GetBindableProperty(() => ListProcedures, null);
            set => SetBindableProperty(() => ListProcedures, value);
        }
        #endregion

        #region Initializaiton
        public AppointmentViewVM(AppointmentX appointment, PatientX patient)
        {
            Appointment = appointment;
            // Edits go to this copy; Appointment stays unchanged until a save succeeds.
            AppointmentEditted = Appointment.GetDeepCopy();
            Patient = patient;
            // No patient means a new appointment, and new appointments open straight into edit
            // mode.
            IsNewAppointment = Patient == null;
            IsEditing = IsNewAppointment;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Navigates to the patient command.
        /// </summary>
        public IAsyncCommand PatientInfoCommand => SetCommandReentranceBlockAsync(() => PatientInfoCommand, async () =>
        {
            // If patient is not selected (New Appointment) do nothing
            if (!IsPatientSelected)
            {
                return;
            }

            if (IsEditing)
            {
                // Continuing discards unsaved edits through CancelExistingCommand before leaving;
                // declining keeps the user on this page.
                if (await DisplayContinueCancel("Editing", "You are currently editing this appointment. You will lose your changes if you navigate away. Do you want to continue?"))
                {
                    await CancelExistingCommand.ExecuteAsync();
                }
                else
                {
                    return;
                }
            }

            await ViewManager.PatientSearchVC.OpenSecondaryPage(Patient, true);
        });

        /// <summary>
        /// Pushes the Appointments Page and changes the dat displayed to this appointment.
        /// </summary>
        public IAsyncCommand ViewApptOnCalendar => SetCommandReentranceBlockAsync(() => ViewApptOnCalendar, async () =>
        {
            await ShowLoadingPage("Loading...");
            TaskEx.FireAndForget(async () =>
            {
                NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
                AppointmentsVM.Inst.DateCur = Appointment.AptDateTime.Date;
                // The previous date is passed as a default DateTime, and the new date is the
                // appointment's day.
                await AppointmentsVM.Inst.DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(new DateTime(), Appointment.AptDateTime.Date));
                // If the current view doesn't show this appointment, the view at index 0 is
                // selected instead.
                if (!AppointmentsVM.Inst.AptViewHasTargetAppt(Appointment))
                {
                    await AppointmentsVM.Inst.SwitchAppointmentView(0);
                }
                // Pops the Appointments tab back to its AppointmentsPage root, stopping after 100
                // pops so the loop cannot run without end.
                for (int popCount = 0; popCount < 100 && !(NavigationManager.Inst.GetTopPage(TabPageTitles.Appts) is AppointmentsPage); popCount++)
                {
                    await NavigationManager.Inst.PopAsync(TabPageTitles.Appts);
                }
            });
            await HideLoadingPage();
        });

        /// <summary>
        /// Begins Editing the current appointment.
        /// </summary>
        public IAsyncCommand BeginEditingCommand => SetCommand(() => BeginEditingCommand, () =>
        {
            // Only existing appointments with a patient can switch into edit mode; new ones are
            // already editing.
            if (!IsPatientSelected || IsNewAppointment)
            {
                return;
            }

            IsEditing = true;
        });

        /// <summary>
        /// Save changes to the current appointment.
        /// </summary>
        public IAsyncCommand SaveAppointmentCommand => SetCommandReentranceBlockAsync(() => SaveAppointmentCommand, async () =>
        {
            // Validation also overwrites AppointmentEditted.Pattern from the chosen duration,
            // before anything else is checked here.
            if (!await ValidateAppointment())
            {
                return;
            }

            // Go through each bindable procedure item and set ProcedureX.AptNum accordingly if needed.
            ListProcedures.ForEach((procBindable) =>
            {
                // Checked procedures are attached to the original appointment; an unchecked one is
                // set to 0 only if it was attached to this appointment, so procedures tied to
                // other appointments are left alone.
                ProcedureX proc = AppointmentEditted.ListProceduresOnThisAppointment.First(x => x.ProcNum == procBindable.ProcNum);
                if (procBindable.IsSelected)
                {
                    proc.AptNum = Appointment.AptNum;
                }
                else if (proc.AptNum == Appointment.AptNum)
                {
                    proc.AptNum = 0;
                }
            });

            //Can't save anything if they haven't changed anything
            if (AppointmentEditted.IsEqual(Appointment))
            {
                IsEditing = false;
                return;
            }

            await ShowLoadingPage("Saving appointment...");
            AppointmentX apptUpdated = null;
            // The first callback performs the save; the others show a yes/no prompt for server
            // messages and alerts for connection, app and unknown errors. The result is applied
            // only when the wrapper reports success.
            if (await ConnectionManager.Inst.RunWebMethodWithInput(async (dictConfirmedInputs) =>
            {
                apptUpdated = await Injection.Resolve<IAppointments>().SaveAppt(AppointmentEditted, dictConfirmedInputs, IsNewAppointment);
            },
            async (msg) => await DisplayYesNo("Attention", msg),
            async (webEx) => await DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK"),
            async (xamEx) => await DisplayAlert("Error", xamEx.Message, "OK"),
            async (ex) => await DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK")))
            {
                // Copy the new appointment to the original stored object.
                apptUpdated.CopyTo(Appointment);
                // Reseeding from the updated original rebuilds the duration text and the procedure
                // checkboxes from the saved values.
                AppointmentEditted = Appointment.GetDeepCopy();
                IsEditing = false;
                IsNewAppointment = false;
            }

            await HideLoadingPage();
        });

        /// <summary>
        /// Pushes PatientSearchPage and sets the Patient after a patient is selected.
        /// </summary>
        public IAsyncCommand SelectPatientCommand => SetCommandReentranceBlockAsync(() => SelectPatientCommand, async () =>
        {
            // Changing the patient is only possible while creating an appointment.
            if (!IsNewAppointment)
            {
                return;
            }

            await NavigationManager.Inst.PushAsync(ViewManager.PatientSearchVC.GetPrimaryPage(async (pat) =>
            {
                Patient = pat;
                // Setting PatNum alongside Patient makes IsPatientSelected true once a patient is
                // chosen.
                AppointmentEditted.PatNum = Patient?.PatNum ?? 0;
                await NavigationManager.Inst.PopAsync();
            }));
        });

        /// <summary>
        /// Rvert all changes made in editing.
        /// </summary>
        public IAsyncCommand CancelExistingCommand => SetCommandReentranceBlockAsync(() => CancelExistingCommand, async () =>
        {
            // Replacing the copy also resets NewApptDuration and ListProcedures through the
            // AppointmentEditted setter.
            AppointmentEditted = Appointment.GetDeepCopy();
            IsEditing = false;
        });

        /// <summary>
        /// Leaves the page without saving anything.
        /// </summary>
        public IAsyncCommand CancelNewCommand => SetCommandReentranceBlockAsync(() => CancelNewCommand, async () => await NavigationManager.Inst.PopAsync());

        /// <summary>
        /// When appointment type has changed, update the pattern and inform the user of the upated pattern.
        /// </summary>
        public IAsyncCommand<AppointmentTypeX> AppointmentTypeChangedCommand => SetCommand<AppointmentTypeX>(() => AppointmentTypeChangedCommand, (selectedType) =>
        {
            if (string.IsNullOrEmpty(selectedType?.Pattern) || !IsEditing)
            {
                return;
            }

            // Each pattern character counts as five minutes, so a 6-character pattern gives "30";
            // only the duration text changes here, and the pattern itself is rebuilt at save.
            NewApptDuration = (selectedType.Pattern.Length * 5).ToString();
        });
        #endregion

        #region Helper Functions
        private async Task<bool> ValidateAppointment()
        {
            // Checks run in this order and stop at the first failure: base validation, duration,
            // provider, patient. A failure after the duration check still leaves the rewritten
            // pattern on the edit copy.
            if (!Validate())
            {
                return false;
            }

            string minutesToPattern;
            if (!TryGetMinutesToPattern(NewApptDuration, AppointmentEditted.Pattern, out minutesToPattern))
            {
                await DisplayAlert("Appointment Duration", "Invalid appointment length.", "Ok");
                return false;
            }

            AppointmentEditted.Pattern = minutesToPattern;

            if (AppointmentEditted.ProvNum == 0)
            {
                await DisplayAlert("Missing Provider", "Please select a provider.", "Ok");
                return false;
            }

            if (!IsPatientSelected)
            {
                await DisplayAlert("Missing Patient", "Please select a patient.", "Ok");
                return false;
            }

            return true;
        }

        public static bool TryGetMinutesToPattern(string minutesStr, string patternCur, out string result)
        {
            result = "";
            // Accepts only whole numbers from 5 to 390; for example "4", "391" and "abc" all fail
            // and leave result empty.
            if (string.IsNullOrWhiteSpace(minutesStr) || !int.TryParse(minutesStr, out int minutes) || minutes < 5 || minutes > MAX_APPT_DURATION)
            {
                return false;
            }

            // Integer division drops leftover minutes, so 45 and 47 both give 9 characters.
            int newLength = minutes / 5;
            patternCur = patternCur ?? "";
            if (patternCur.Length == newLength)
            {
                result = patternCur;
            }
            else if (patternCur.Length < newLength)
            {
                // A shorter pattern keeps its existing characters and is padded with '/', e.g. a
                // 4-character pattern at 45 minutes gains 5 characters.
                result = patternCur + new string('/', newLength - patternCur.Length);
            }
            else
            {
                // A longer pattern is not trimmed; it is replaced entirely with '/' characters,
                // losing its earlier content.
                result = new string('/', newLength);
            }

            return true;
        }

        private static List<ProviderX> GetAvailableProviders(bool includeNoneProvider, long provNumCur)
        {
            // The list starts from the providers that the cache returns when the argument is
            // false.
            List<ProviderX> retVal = Injection.ResolveCache<ProviderCache>().GetAllProviders(false);
            // A "(None)" entry is added whenever requested or when no provider is set, so a
            // current number of 0 always finds a match below.
            if (includeNoneProvider || provNumCur == 0)
            {
                retVal.Insert(0, new ProviderX()
                {
                    ProvNum = 0,
                    Abbreviation = "(None)"
                });
            }
            if (retVal.Any(x => x.ProvNum == provNumCur))
            {
                //provNumCur is a visible provider, do nothing.
            }
            else
            {
                //provNumCur is either a hidden provider or not found at all.
                ProviderX prov = Injection.ResolveCache<ProviderCache>().GetOneByPK(provNumCur, true);
                prov.Abbreviation += "(Hidden)";
                retVal.Add(prov);
            }
            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Holds one appointment view item for binding.
    /// </summary>
    public class ApptViewItemVM
    {
        /// <summary>
        /// The underlying appt view item
        /// </summary>
        public ApptViewItemX ApptViewItem { get; set; }
    }

    /// <summary>
    /// Holds one appointment view for binding.
    /// </summary>
    public class ApptViewVM
    {
        /// <summary>
        /// The underlying appt view
        /// </summary>
        public ApptViewX ApptView { get; set; }

        public string ApptViewDesc
        {
            get
            {
                // Yields null when no view is set.
                return ApptView?.Description;
            }
        }
    }
}
