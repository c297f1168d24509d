/*
 * Drives a one-day staff appointment book: it builds the operatory list from the cached
 * appointment view, or from every operatory of the clinic, fetches that day's appointments and
 * blockouts through IAppointments, and turns each operatory's data into time-slot bindables
 * running from midnight to the next midnight. Commands page through a window of visible
 * operatories, change the date, and open, move, create and delete appointments, with a pinboard
 * for dragged ones. Full refreshes and signal merges share _webResults and the
 * _lastTimeFullRefreshStarted stamp, so a newer refresh replaces an older one and signals are
 * dropped while one runs. The static Inst holds the most recently constructed instance, and each
 * instance's five-second timer stops once Inst points elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Shared.eClipboard;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(5, false)]
    public class AppointmentsVM : ViewModelBase
    {

        #region FIELDS
        /// <summary>
        /// Data for the shown day: Item1 is copied into LastSignalValidTime and Item2 holds one
        /// entry per operatory. Signal merges edit Item2 in place. The field is null until the
        /// first full refresh or signal fills it.
        /// </summary>
        private Tuple<DateTime, List<AppointmentModuleDataX>> _webResults;
        /// <summary>
        /// Set after each successful full refresh and kept current by the constructor's timer. Its
        /// MinValue start keeps IsAppointmentSignalingOn false until the first refresh succeeds.
        /// </summary>
        private DateTime _lastTimeVMActive = DateTime.MinValue;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Assigned in the constructor, so the latest instance wins; the timer of any older
        /// instance sees the change and stops.
        /// </summary>
        public static AppointmentsVM Inst { get; private set; }

        public DateTime LastSignalValidTime { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// A non-MinValue start stamp means a full refresh is in flight; SetAppointments resets the
        /// stamp when it finishes or fails.
        /// </summary>
        public bool IsFullRefreshing => _lastTimeFullRefreshStarted != DateTime.MinValue;

        /// <summary>
        /// Holds the start time of the current full refresh, and SetAppointments compares it as a
        /// token. A refresh that finds a different stamp knows a newer refresh has started.
        /// </summary>
        [ODBindableProperty(new[] { nameof(IsFullRefreshing) })]
        private DateTime _lastTimeFullRefreshStarted
        {
            get => GetBindableProperty(() => _lastTimeFullRefreshStarted);
            set => SetBindableProperty(() => _lastTimeFullRefreshStarted, value);
        }

        /// <summary>
        /// Day on screen. MakeTimeSlotBindables spans DateCur.Date up to the next midnight, and
        /// RefreshTimeSlotsAndOps draws only data whose ApptDate equals DateCur.
        /// </summary>
        public DateTime DateCur
        {
            get => GetBindableProperty(() => DateCur);
            set => SetBindableProperty(() => DateCur, value);
        }

        /// <summary>
        /// True only when no full refresh is running and the view model was active within the last
        /// minute. Example: last active at 10:00:00 gives true at 10:00:59 and false at 10:01:00.
        /// </summary>
        public bool IsAppointmentSignalingOn => !IsFullRefreshing && DateTime.Now.Subtract(_lastTimeVMActive).TotalMinutes < 1;

        public List<ApptViewItemVM> ListApptViewItems { get; set; } = new List<ApptViewItemVM>();

        [ODBindableProperty(new[] { nameof(HasOps) })]
        public List<OperatoryVM> ListOperatories
        {
            // Defaults to an empty list, so HasOps reads false rather than failing before
            // operatories load.
            get => GetBindableProperty(() => ListOperatories, new List<OperatoryVM>());
            set => SetBindableProperty(() => ListOperatories, value);
        }

        public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();

        /// <summary>
        /// Read fresh from MobileCacheX on every get; HandleSignals raises its change when the
        /// mobile cache changes.
        /// </summary>
        public int AppointmentTimeIncrement => Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement;

        public bool HasOps => !ListOperatories.IsNullOrEmpty();

        /// <summary>
        /// Raw value behind MaxAllowedOpsToShow; the public getter clamps it to at least 1.
        /// </summary>
        private int _maxAllowedOpsToShow;

        /// <summary>
        /// Window of operatories shown side by side. When operatories exist, the setter requires
        /// each entry to match a distinct ListOperatories item by OperatoryNum. Example:
        /// ListOperatories {3,5,7} with value {5,9} gives one match against two entries, and it
        /// throws. A value listing the same operatory twice also throws.
        /// </summary>
        [ODBindableProperty("HasMoreOps", "HasLessOps", "SelectedOpIndexes", "SelectedOpNames", "SelectedOpsHead")]
        public List<OperatoryVM> SelectedOps {
            get => GetBindableProperty(() => SelectedOps);
            set {
                if (HasOps) {
                    var selectedVMOps = ListOperatories.FindAll(x => value.Any(y => y.Operatory.OperatoryNum == x.Operatory.OperatoryNum));
                    if (selectedVMOps.Count != value.Count) {
                        throw new Exception("There is a problem with the number of operatories to be displayed in the app.");
                    }
                }
                SetBindableProperty(() => SelectedOps, value);
            }
        }
        /// <summary>
        /// Maps each selected operatory to its position in ListOperatories by OperatoryNum, in
        /// SelectedOps order, and returns -1 for one not found. Returns null when SelectedOps is
        /// null.
        /// </summary>
        public List<int> SelectedOpIndexes {
            get {
                var selectedOps = SelectedOps;
                return selectedOps?.Select(x => ListOperatories.FindIndex(y => y.Operatory.OperatoryNum == x.Operatory.OperatoryNum)).ToList();
            }
        }
        public List<string> SelectedOpNames {
            get {
                var selectedOps = SelectedOps;
                return selectedOps?.Select(x => x.Operatory.OpName).ToList();
            }
        }
        /// <summary>
        /// Null only when SelectedOps is null; First() throws on an empty list.
        /// </summary>
        public OperatoryVM SelectedOpsHead {
            get {
                var selectedOps = SelectedOps;
                return selectedOps?.First();
            }
        }

        /// <summary>
        /// A changed value re-fits the window through SetSelectedOps. The early return compares
        /// against the raw field, not the clamped getter.
        /// </summary>
        public int MaxAllowedOpsToShow {
            get => Math.Max(1, _maxAllowedOpsToShow);
            set {
                if (value == _maxAllowedOpsToShow) {
                    return;
                }
                _maxAllowedOpsToShow = value;
                //Set the selected ops to the amount of operatories on the screen.
                SetSelectedOps();
            }
        }

        /// <summary>
        /// Example: 5 operatories with indexes {1,2} selected gives Max 2 &lt; 4, so true. A null
        /// index list turns the lifted comparison false.
        /// </summary>
        public bool HasMoreOps => HasOps && SelectedOpIndexes?.Max() < ListOperatories.Count - 1;

        /// <summary>
        /// True when the window does not start at index 0; a null index list turns the lifted
        /// comparison false.
        /// </summary>
        public bool HasLessOps => HasOps && SelectedOpIndexes?.Min() > 0;

        /// <summary>
        /// Dropdown pick. It does nothing when the pick is null or already heads the window.
        /// Otherwise it empties SelectedOps in place, without the setter, leaves only the pick, and
        /// lets SetSelectedOps grow the window around it.
        /// </summary>
        public IAsyncCommand<OperatoryVM> SelectedOpChangedCommand => SetCommand<OperatoryVM>((opCur) => {
            if (opCur == null || SelectedOps.FindIndex(x => x.Operatory.OperatoryNum == opCur.Operatory.OperatoryNum) == 0) {
                return;
            }
            SelectedOps.Clear();//This has to be done because if you click the drop down repeatidly it adds each op and goes overlimit.
            SelectedOps.Add(opCur);
            SetSelectedOps();
        });

        /// <summary>
        /// Shifts left by a full window when there is room, else by the smallest index. Example:
        /// {4,5,6} with count 3 gives 4-3 &gt;= 0, shift 3, so {1,2,3}; then {1,2,3} gives 1-3 &lt;
        /// 0, shift 1, so {0,1,2}.
        /// </summary>
        public IAsyncCommand OnBackCommand => SetCommand(() => {
            if (HasLessOps) {
                SelectedOps = SelectedOpIndexes.Select(x => ListOperatories[(x - (SelectedOpIndexes.Min() - SelectedOps.Count >= 0 ? SelectedOps.Count : SelectedOpIndexes.Min()))]).ToList();
            }
        });

        /// <summary>
        /// Shifts right by the window size or by the operatories left after the last one, whichever
        /// is fewer. Example with 8 operatories: {2,3,4} leaves 3 after, so {5,6,7}; {3,4,5} leaves
        /// 2, so {5,6,7}.
        /// </summary>
        public IAsyncCommand OnForwardCommand => SetCommand(() => {
            if (HasMoreOps) {
                SelectedOps = SelectedOpIndexes.Select(x => ListOperatories[x + Math.Min(SelectedOps.Count, (ListOperatories.Count - SelectedOpIndexes.Max() - 1))]).ToList();
            }
        });

        /// <summary>
        /// Fits SelectedOps to Math.Min(MaxAllowedOpsToShow, ListOperatories.Count) operatories and
        /// ends through the validating setter. With no selection it takes the first page. Otherwise
        /// it keeps the selected operatories, and if their count is wrong it builds a contiguous
        /// run of indexes around the current selection.
        /// </summary>
        void SetSelectedOps() {
            if (!HasOps) {
                return;
            }
            List<OperatoryVM> listSelectedOps;
            // No current selection, for example right after operatories load, so the first page is
            // taken.
            if (SelectedOpIndexes.IsNullOrEmpty()) {
                listSelectedOps = ListOperatories.GetRange(0, Math.Min(MaxAllowedOpsToShow, ListOperatories.Count));
            }
            else {
                // Keeps the currently selected operatories in ListOperatories order.
                listSelectedOps = ListOperatories.FindAll(x => SelectedOpIndexes.Contains(ListOperatories.FindIndex(y => y.Operatory.OperatoryNum == x.Operatory.OperatoryNum)));
            }
            // Despite their names, maxOpIdx holds the smallest selected index, minOpIdx is the
            // largest index minus the span plus one, and forMin is the smallest index plus the
            // span minus one. The span is the larger of MaxAllowedOpsToShow and the selection
            // count. Out-of-range indexes are skipped in both loops.
            if (listSelectedOps.Count != Math.Min(MaxAllowedOpsToShow, ListOperatories.Count)) {
                int maxOpIdx = SelectedOpIndexes.Min();
                int minOpIdx = SelectedOpIndexes.Max() - Math.Max(MaxAllowedOpsToShow, SelectedOps.Count) + 1;

                int forMin = maxOpIdx + Math.Max(MaxAllowedOpsToShow, SelectedOps.Count) - 1;
                var listOpIdx = new List<int>();
                //Enumerates from selected ops so that it retains the scroll bar position from when it clicks back and forth
                if (listSelectedOps.Count > MaxAllowedOpsToShow) {
                    // Shrinking: walks up from minOpIdx and keeps the first MaxAllowedOpsToShow
                    // valid indexes. Example: selection {2,3,4,5} and limit 2 give span 4,
                    // minOpIdx 5-4+1=2 and forMin 2+4-1=5, which keeps 2 and 3.
                    for (int i = minOpIdx; i <= forMin; i++) {
                        if (listOpIdx.Count >= MaxAllowedOpsToShow) {
                            break;
                        }
                        if (i < 0 || i > ListOperatories.Count - 1) {
                            continue;
                        }
                        listOpIdx.Add(i);
                    }
                }
                else {
                    // Growing: walks down from forMin. Example: 6 operatories, limit 3, selection
                    // {4} give minOpIdx 4-3+1=2 and forMin 4+3-1=6. It skips 6, then takes 5, 4
                    // and 3, so index 4 sits in the middle.
                    for (int i = forMin; i >= minOpIdx; i--) {
                        if (listOpIdx.Count >= MaxAllowedOpsToShow) {
                            break;
                        }
                        if (i < 0 || i > ListOperatories.Count - 1) {
                            continue;
                        }
                        listOpIdx.Add(i);
                    }
                }
                // Matches by IndexOf, so the result follows ListOperatories order, not the order
                // the loop walked.
                listSelectedOps = ListOperatories.FindAll(x => listOpIdx.Contains(ListOperatories.IndexOf(x)));
            }
            SelectedOps = listSelectedOps;
        }

        [ODBindableProperty(new[] { nameof(IsDatePickerButtonVisible), nameof(IsPinBoardButtonVisible) })]
        public bool IsDatePickerShowing
        {
            get => GetBindableProperty(() => IsDatePickerShowing);
            set => SetBindableProperty(() => IsDatePickerShowing, value);
        }

        /// <summary>
        /// Hidden while the date picker or pinboard is open or an appointment is being dragged.
        /// </summary>
        public bool IsDatePickerButtonVisible => !IsDatePickerShowing && !IsPinboardVisible && !IsApptDragging;

        /// <summary>
        /// Shows while pins exist or a drag is under way, and hides while the pinboard or date
        /// picker is open.
        /// </summary>
        public bool IsPinBoardButtonVisible => (PinboardAppointments.Count > 0 || IsApptDragging) && !IsPinboardVisible && !IsDatePickerShowing;

        [ODBindableProperty(new[] { nameof(IsPinBoardButtonVisible), nameof(IsDatePickerButtonVisible) })]
        public bool IsApptDragging
        {
            get => GetBindableProperty(() => IsApptDragging);
            set => SetBindableProperty(() => IsApptDragging, value);
        }

        [ODBindableProperty(new[] { nameof(IsDatePickerButtonVisible), nameof(IsPinBoardButtonVisible) })]
        public bool IsPinboardVisible
        {
            get => GetBindableProperty(() => IsPinboardVisible);
            set => SetBindableProperty(() => IsPinboardVisible, value);
        }

        /// <summary>
        /// Callers always assign a new list instead of changing this one, so the setter runs for
        /// each change. It defaults to an empty list.
        /// </summary>
        [ODBindableProperty(new[] { nameof(IsPinBoardButtonVisible) })]
        public List<AppointmentTimeSlot> PinboardAppointments
        {
            get => GetBindableProperty(() => PinboardAppointments, new List<AppointmentTimeSlot>());
            set => SetBindableProperty(() => PinboardAppointments, value);
        }

        #endregion

        /// <summary>
        /// Sets Inst and the date, builds the hour labels, loads operatories and starts the
        /// activity timer, in that order.
        /// </summary>
        public AppointmentsVM()
        {
            //set our static reference so that we can call non-static methods from static events
            Inst = this;

            DateCur = DateTime.Today;

            ListHours = new List<HoursBindable>();
            for (int i = 0; i < 24; i++)
            {
                // Twelve-hour labels: i=0 gives "12am", 11 gives "11am", 12 gives "12pm" and 13
                // gives "1pm".
                ListHours.Add(new HoursBindable { HourText = (i % 12 == 0 ? "12" : (i % 12).ToString()) + (i > 11 ? "pm" : "am") });
            }

            // Runs after ListHours is filled because each new OperatoryVM receives that list.
            InitOperatories();
            // Repeats every five seconds while the callback returns true.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // Returning false stops this timer once a newer instance has replaced Inst.
                if (Inst != this) return false;

                // This only renews an activity time that is already under a minute old. Once it
                // lapses, for example during a full refresh or while another page is on top, only
                // a successful full refresh turns signaling back on.
                if (IsAppointmentSignalingOn)
                {
                    if (NavigationManager.Inst.GetTopViewModel() == this)
                    {
                        _lastTimeVMActive = DateTime.Now;
                    }
                }
                return true;
            });
        }

        #region OVERRIDES
        public override async Task OnAppearing()
        {
            // Reloads only when signaling has lapsed and no refresh is running; otherwise the
            // signal-fed data is trusted.
            if (!IsAppointmentSignalingOn && !IsFullRefreshing)
            {
                await SetAppointments();
            }
            // The old date passed is default(DateTime), which differs from DateCur, so
            // DateChangedCommand gets past its same-date check. It runs without being awaited.
            TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(default, DateCur)));
        }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Fetches the latest appointment and patient, passing the first view item's ApptViewNum or
        /// 0 when none exist. The three handlers show the connection, message and unknown-error
        /// alerts. A false result ends the command.
        /// </summary>
        public IAsyncCommand<AppointmentTimeSlot> OpenApptCommand => SetCommandReentranceBlockAsync<AppointmentTimeSlot>(() => OpenApptCommand, async (apptTimeSlot) =>
        {
            Tuple<AppointmentX, PatientX> tupleAppt = null;
            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Retrieving appointment...", async () =>
            {
                tupleAppt = await Injection.Resolve<IAppointments>().GetAppt(apptTimeSlot.ApptCur.AptNum, ListApptViewItems.FirstOrDefault()?.ApptViewItem.ApptViewNum ?? 0);
            }, async e =>
            {
                await DisplayAlert("Retrieving Appointment Failed", "Could not establish a connection. Please try again.", "OK");
            }, async e =>
            {
                await DisplayAlert("Retrieving Appointment Failed", e.Message, "OK");
            }, async e =>
            {
                await DisplayAlert("Retrieving Appointment Failed", $"An unknown error has occurred while attempting to retrieve the appointment.", "OK");
            }))
            {
                return;
            }

            // A missing appointment or patient means it is gone, so the day reloads before the
            // toast is shown.
            if (!(tupleAppt != null && tupleAppt.Item1 != null && tupleAppt.Item2 != null))
            {
                await SetAppointments();
                Injection.Resolve<IToast>().ShowToastError("Appointment is no longer available", ToastLength.Long);
                return;
            }

            await NavigationManager.Inst.PushAsync(new AppointmentViewPage(tupleAppt.Item1, tupleAppt.Item2));

            //need to refresh indexing for the appointments in the bindables after we return from the appointment window
            //first set the selected appt bindable to the current refreshed appointment
            apptTimeSlot.ApptCur = tupleAppt.Item1;
            //then we can recreate the bindables (all others that did not match the selected appt will be a new bindable appts with a valid index cond)
            RecreateTimeSlotBindables();
        });

        public IAsyncCommand<DateChangedEventArgs> DateChangedCommand => SetCommandReentranceBlockAsync<DateChangedEventArgs>(() => DateChangedCommand, async (args) =>
        {
            // Compares whole dates only, so a time-of-day change alone does nothing.
            if (args.OldDate.Date == args.NewDate.Date) return;

            //don't update if no operatories
            if (!HasOps)
            {
                return;
            }

            // The picker closes only after the reload; the early returns above leave it as it was.
            await SetAppointments();

            IsDatePickerShowing = false;
        });

        /// <summary>
        /// Lists a "None" entry with ApptViewNum 0, which InitOperatories reads as "all
        /// operatories", followed by the views of the current clinic.
        /// </summary>
        public IAsyncCommand SwitchApptViewCommand => SetCommandReentranceBlockAsync(() => SwitchApptViewCommand, async () =>
        {
            //add all (no appt view specified)
            List<ApptViewX> listApptViewsToSelect = new List<ApptViewX>();
            listApptViewsToSelect.Add(new ApptViewX { ApptViewNum = 0, Description = "None" });
            listApptViewsToSelect.AddRange(Injection.ResolveCache<ApptViewCache>().GetWhere(x =>
                x.ClinicNum == PreferenceXamCache.Inst.ClinicNum));

            ActionSheetResult<ApptViewX> result = await DisplayActionSheet("Select Appointment View", listApptViewsToSelect, x => x.Description);
            if (result.IsCancelled || result.IsDeleted) return;

            // Choosing the view already in use skips the reload.
            if (result.Tag.ApptViewNum == PreferenceXamCache.Inst.ApptViewNum)
            {
                return;
            }
            else
            {
                // The preference is saved and operatories rebuilt before SetAppointments fetches
                // with the new ApptViewNum.
                await SwitchAppointmentView(result.Tag.ApptViewNum);
                await SetAppointments();
            }
        });

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand => SetCommandReentranceBlockAsync<AppointmentDragDropData>(() => AppointmentDropCommand, async (data) =>
        {
            // Runs the time-slot pick without being awaited, so this command returns before the
            // user chooses a time.
            TaskEx.FireAndForget(async () =>
            {
                await ShowTimeSlotsCommand.ExecuteAsync(data);

                // Runs after ShowTimeSlotsCommand finishes, whether the move went through or not.
                UpdatePinboardAppts(data.Appt);
            });
        });

        /// <summary>
        /// Ignores drops that are not AppointmentTimeSlot and appointments already pinned, matching
        /// by AptNum.
        /// </summary>
        public IAsyncCommand<object> AppointmentPinDropCommand => SetCommandReentranceBlockAsync<object>(() => AppointmentPinDropCommand, async (obj) =>
        {
            AppointmentTimeSlot appt = obj as AppointmentTimeSlot;
            if (appt != null)
            {
                if (!PinboardAppointments.Exists(x => x.ApptCur.AptNum == appt.ApptCur.AptNum))
                {
                    List<AppointmentTimeSlot> listApptsPinCur = new List<AppointmentTimeSlot>();
                    listApptsPinCur.AddRange(PinboardAppointments);
                    listApptsPinCur.Add(appt);
                    PinboardAppointments = listApptsPinCur;
                }
            }
        });

        /// <summary>
        /// Asks for confirmation with the time in "h:mmtt" form, such as 9:05AM, and then deletes
        /// on the server.
        /// </summary>
        public IAsyncCommand<object> AppointmentTrashDropCommand => SetCommandReentranceBlockAsync<object>(() => AppointmentTrashDropCommand, async (obj) =>
        {
            AppointmentTimeSlot appt = obj as AppointmentTimeSlot;
            if (appt == null) return;

            if (!await DisplayOkCancel("Delete Appointment", $"Delete appointment scheduled for {appt.ApptCur.AptDateTime.ToString("h:mmtt")}?"))
            {
                return;
            }

            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting appointment...", async () =>
            {
                await Injection.Resolve<IAppointments>().DeleteAppt(appt.ApptCur.AptNum);
            }, async e =>
            {
                await DisplayAlert("Delete Failed", "Could not establish a connection. Please try again.", "OK");
            }, async e =>
            {
                await DisplayAlert("Delete Failed", e.Message, "OK");
            }, async e =>
            {
                await DisplayAlert("Delete Failed", $"An unknown error has occurred while attempting to delete the appointment.", "OK");
            }))
            {
                return;
            }

            // After a server delete, it unpins the slot and rebuilds each operatory without that
            // AptNum. The two-argument overload keeps each operatory's current blockouts.
            UpdatePinboardAppts(appt);

            foreach (OperatoryVM opCur in ListOperatories)
            {
                MakeTimeSlotBindables(opCur, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opCur.ListTimeSlots).FindAll(x => x.ApptCur.AptNum != appt.ApptCur.AptNum).Select(x => x.ApptCur).ToList());
            }
        });

        public IAsyncCommand AppointmentDragStartCommand => SetCommandReentranceBlockAsync(() => AppointmentDragStartCommand, async () =>
        {
            // The drag flag swaps the date-picker button for the pinboard button, which serves as
            // a drop target. The open pinboard closes.
            IsApptDragging = true;
            IsPinboardVisible = false;
        });

        public IAsyncCommand AppointmentDragCompletedCommand => SetCommandReentranceBlockAsync(() => AppointmentDragCompletedCommand, async () =>
        {
            IsApptDragging = false;
        });

        public IAsyncCommand TogglePinboard => SetCommandReentranceBlockAsync(() => TogglePinboard, async () =>
        {
            IsPinboardVisible = !IsPinboardVisible;
        });

        public IAsyncCommand ClearPinboard => SetCommandReentranceBlockAsync(() => ClearPinboard, async () =>
        {
            PinboardAppointments = new List<AppointmentTimeSlot>();
            IsPinboardVisible = false;
        });

        /// <summary>
        /// Builds candidate start times for the target slot, lets the user pick one, then moves the
        /// dragged appointment or creates a new one. It does nothing during a full refresh.
        /// </summary>
        public IAsyncCommand<AppointmentDragDropData> ShowTimeSlotsCommand => SetCommandReentranceBlockAsync<AppointmentDragDropData>(() => ShowTimeSlotsCommand, async (dragDropData) =>
        {
            if (IsFullRefreshing) return;

            TimeSlotBindable targetTimeSlot = dragDropData.TargetTimeSlot;

            List<DateTime> retVal = new List<DateTime>();
            OperatoryVM opTarget = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == targetTimeSlot.OpCur.OperatoryNum);
            string errorMsg = "";

            if (dragDropData.Appt != null) //moving an existing appointment
            {
                // With double booking blocked, candidates step through the slot by
                // TimeIncrementAmt. They stop at the first start where the dragged appointment,
                // Pattern.Length * 5 minutes long, would end after the next other appointment in
                // the target operatory.
                bool blockDoubleBooking = !Injection.ResolveCache<MobileCacheX>().AllowDoubleBooking;
                if (blockDoubleBooking)
                {
                    List<AppointmentX> listApptsAfterTimeSlot = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots)
                        .FindAll(x => x.ApptCur.AptNum != dragDropData.Appt.ApptCur.AptNum && x.ApptCur.AptDateTime > targetTimeSlot.StartTime)
                        .Select(x => x.ApptCur).ToList();

                    DateTime dateTimeNextAppt = DateTime.MaxValue;
                    if (!listApptsAfterTimeSlot.IsNullOrEmpty()) dateTimeNextAppt = listApptsAfterTimeSlot.Min(x => x.AptDateTime);

                    // The cast truncates the minutes, then long division by the increment drops
                    // any remainder: 60/10 gives 6 and 55/10 gives 5.
                    long numTimeSegments = (long)(targetTimeSlot.EndTime - targetTimeSlot.StartTime).TotalMinutes / targetTimeSlot.TimeIncrementAmt;
                    for (int i = 0; i < numTimeSegments; i++)
                    {
                        //for each increment, figure out the datetime assoc'd to it and see if it fits; if it does before the next appt time, return it
                        DateTime dtSegmentCur = targetTimeSlot.StartTime.AddMinutes(targetTimeSlot.TimeIncrementAmt * i);
                        // Example: slot 9:00–10:00, increment 10, a 6-character pattern lasting 30
                        // minutes, next appointment at 9:40. 9:00 ends at 9:30 and 9:10 ends at
                        // 9:40, and both are kept; 9:20 would end at 9:50, so the loop stops
                        // there.
                        if (dtSegmentCur.AddMinutes(dragDropData.Appt.ApptCur.Pattern.Length * 5) > dateTimeNextAppt) break;

                        retVal.Add(dtSegmentCur);
                    }
                    errorMsg = "This would create a double booking, use the main program to perform this action.";
                }
                else
                {
                    for (int i = 0; i < 6; i++) //move in 10min increments; display 50/60 open slots at the most
                    {
                        // This path is not limited by the slot's end: a 9:00 start always yields
                        // 9:00 through 9:50.
                        retVal.Add(targetTimeSlot.StartTime.AddMinutes(10 * i));
                    }
                }
            }
            else //new appointment
            {
                // A new appointment gets every increment in the slot, with no overlap check.
                long numTimeSegments = (long)(targetTimeSlot.EndTime - targetTimeSlot.StartTime).TotalMinutes / targetTimeSlot.TimeIncrementAmt;
                for (int i = 0; i < numTimeSegments; i++)
                {
                    DateTime dtSegmentCur = targetTimeSlot.StartTime.AddMinutes(targetTimeSlot.TimeIncrementAmt * i);
                    retVal.Add(dtSegmentCur);
                }

                errorMsg = "No available time slots.";
            }

            // errorMsg matches the path taken; the path that allows double booking always yields
            // six times.
            if (retVal.Count == 0)
            {
                await DisplayAlert("No time slots available", errorMsg, "OK");
                return;
            }

            // The sheet is titled with the slot's DateHeader, and each option shows a short time.
            ActionSheetResult<DateTime> res = await DisplayActionSheet(targetTimeSlot.DateHeader, retVal, x => x.ToShortTimeString());
            if (res.IsCancelled) return;

            if (dragDropData.Appt != null) //moving an existing appointment
            {
                AppointmentX apptMoved = null;
                if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Moving appointment...", async () =>
                {
                    apptMoved = await Injection.Resolve<IAppointments>().MoveAppt(dragDropData.Appt.ApptCur, res.Tag, opTarget.Operatory.OperatoryNum);
                }, async e =>
                {
                    await DisplayAlert("Move Failed", "Could not establish a connection. Please try again.", "OK");
                }, async e =>
                {
                    await DisplayAlert("Move Failed", e.Message, "OK");
                }, async e =>
                {
                    await DisplayAlert("Move Failed", $"An unknown error has occurred while attempting to move the appointment.", "OK");
                }))
                {
                    return;
                }

                // The previous operatory comes from the dragged slot's OpCur.
                OperatoryVM opPrev = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == dragDropData.Appt.OpCur.OperatoryNum);

                // Both flags are computed before CopyTo writes the server result into the dragged
                // appointment, because the date check needs its old AptDateTime.
                bool isOpChangedForAppt = apptMoved.OperatoryNum != opPrev.Operatory.OperatoryNum;
                bool isDateChangedForAppt = apptMoved.AptDateTime.Date != dragDropData.Appt.ApptCur.AptDateTime.Date;

                apptMoved.CopyTo(dragDropData.Appt.ApptCur);

                List<AppointmentX> listTimeSlots = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opPrev.ListTimeSlots).Select(x => x.ApptCur).ToList();
                // Moved to another operatory: the previous operatory is rebuilt without it, and
                // the target is rebuilt below with the moved appointment added.
                if (isOpChangedForAppt)
                {   //moved to a new op (rebuild both op bindables)
                    listTimeSlots.RemoveAll(x => x.AptNum == apptMoved.AptNum);
                }
                else if (isDateChangedForAppt)
                {   //moved to another day, same op (rebuild only the one op) need to add the appt back in on call to 'MakeTimeSlotBindables' so that the gray area is re-made
                    listTimeSlots.Add(apptMoved);
                }
                MakeTimeSlotBindables(opPrev, listTimeSlots);
                if (isOpChangedForAppt)
                {
                    MakeTimeSlotBindables(opTarget, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).Union(apptMoved.SingleItemToList()).ToList());
                }
            }
            else //making new appointment
            {
                // The new appointment returned by the server is stored on the target slot, and the
                // new page opens on it.
                if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Creating new appointment...", async () =>
                {
                    targetTimeSlot.ApptCur = await Injection.Resolve<IAppointments>().MakeNewAppt(null, res.Tag, opTarget.Operatory.OperatoryNum, PreferenceXamCache.Inst.ClinicNum);
                }, async e =>
                {
                    await DisplayAlert("New Appointment Failed", "Could not establish a connection. Please try again.", "OK");
                }, async e =>
                {
                    await DisplayAlert("New Appointment Failed", e.Message, "OK");
                }, async e =>
                {
                    await DisplayAlert("New Appointment Failed", $"An unknown error has occurred while attempting to load the appointment.", "OK");
                }))
                {
                    return;
                }

                await NavigationManager.Inst.PushAsync(new AppointmentViewPage(targetTimeSlot.ApptCur, null));
                // Added to the target operatory only when it has a nonzero AptNum and is not
                // already in that operatory's slots.
                if (targetTimeSlot.ApptCur.AptNum != 0 && !TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Any(x => x.ApptCur.AptNum == targetTimeSlot.ApptCur.AptNum))
                {   //we created/loaded a new appointment; make sure the newly returned appointment is not null and is not already bindable in the timeslots in our targeted Op
                    MakeTimeSlotBindables(opTarget, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).Union(new List<AppointmentX> { targetTimeSlot.ApptCur }).ToList());
                }
            }
        });

        public IAsyncCommand ToggleDatePicker => SetCommandReentranceBlockAsync(() => ToggleDatePicker, async () =>
        {
            IsDatePickerShowing = !IsDatePickerShowing;
        });

        public IAsyncCommand Refresh => SetCommandReentranceBlockAsync(() => Refresh, async () =>
        {
            await SetAppointments();
        });

        public IAsyncCommand<OperatoryVM> OpenOperatorySummary => SetCommandReentranceBlockAsync<OperatoryVM>(() => OpenOperatorySummary, async (op) =>
        {
            await ViewManager.ShowOperatoryPreview(Inst, op, DateCur);
        });

        public IAsyncCommand DecrementDate => SetCommandReentranceBlockAsync(() => DecrementDate, async () =>
        {
            // The loading page hides as soon as the date changes; the fetch started by
            // DateChangedCommand goes on after it.
            await ShowLoadingPage("Loading...");
            DateCur = DateCur.AddDays(-1);
            TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(default, DateCur)));
            await HideLoadingPage();
        });

        public IAsyncCommand IncrementDate => SetCommandReentranceBlockAsync(() => IncrementDate, async () =>
        {
            await ShowLoadingPage("Loading...");
            DateCur = DateCur.AddDays(1);
            TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(default, DateCur)));
            await HideLoadingPage();
        });

        public IAsyncCommand GoToToday => SetCommandReentranceBlockAsync(() => GoToToday, async () =>
        {
            await ShowLoadingPage("Loading...");
            DateCur = DateTime.Today;
            TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(default, DateCur)));
            await HideLoadingPage();
        });

        public IAsyncCommand IncrementSelectedOp => SetCommandReentranceBlockAsync(() => IncrementSelectedOp, async () =>
        {
            int indexCur = ListOperatories.IndexOf(SelectedOperatory);
            await ShowLoadingPage("Loading...");
            // Clamped to the list bounds. A SelectedOperatory not in the list gives IndexOf -1,
            // and -1+1 selects index 0.
            SelectedOperatory = ListOperatories[Math.Max(0, Math.Min(indexCur + 1, ListOperatories.Count - 1))];
            await HideLoadingPage();
        });

        public IAsyncCommand DecrementSelectedOp => SetCommandReentranceBlockAsync(() => DecrementSelectedOp, async () =>
        {
            int indexCur = ListOperatories.IndexOf(SelectedOperatory);
            await ShowLoadingPage("Loading...");
            // At index 0, Math.Min gives -1 and Math.Max lifts it back to 0, so the selection
            // stays.
            SelectedOperatory = ListOperatories[Math.Max(0, Math.Min(indexCur - 1, ListOperatories.Count - 1))];
            await HideLoadingPage();
        });
        #endregion  

        /// <summary>
        /// One current operatory, separate from the SelectedOps window. InitOperatories resets it
        /// to the first operatory.
        /// </summary>
        public OperatoryVM SelectedOperatory
        {
            get => GetBindableProperty(() => SelectedOperatory);
            set => SetBindableProperty(() => SelectedOperatory, value);
        }

        #region METHODS
        /// <summary>
        /// Rebuilds operatories, which clears their slots, then redraws from the existing
        /// _webResults without fetching again.
        /// </summary>
        public async Task InitRefresh()
        {
            InitOperatories();
            RefreshTimeSlotsAndOps();
        }

        /// <summary>
        /// Builds ListOperatories from the preferred appointment view. A lookup that throws counts
        /// as no view. With no view, or view 0, it takes all operatories, filtered to the current
        /// clinic only when clinics are enabled. Otherwise it takes the operatories referenced by
        /// the view's items that are not hidden.
        /// </summary>
        private void InitOperatories()
        {
            ApptViewX apptView = null;
            try
            {
                apptView = Injection.ResolveCache<ApptViewCache>().GetOneByPK(PreferenceXamCache.Inst.ApptViewNum);
            }
            catch { }
            if (apptView == null || apptView.ApptViewNum == 0)
            {
                ListApptViewItems = new List<ApptViewItemVM>();

                //add all (no appt view specified)
                ListOperatories = Injection.ResolveCache<OperatoryCache>().GetOperatories()
                    .Where(x => !Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled || x.ClinicNum == PreferenceXamCache.Inst.ClinicNum)
                    .Select(x => new OperatoryVM { Operatory = x, ListHours = ListHours }).ToList();
            }
            else
            {
                ListApptViewItems = Injection.ResolveCache<ApptViewItemCache>().GetWhere(x => x.ApptViewNum == apptView.ApptViewNum)
                    ?.Select(y => new ApptViewItemVM { ApptViewItem = y }).ToList();

                // View items with OpNum 0 are skipped, and Distinct keeps operatories referenced
                // by several items from being counted twice.
                List<long> listOpNumsForView = ListApptViewItems.Where(x => x.ApptViewItem.OpNum != 0).Select(x => x.ApptViewItem.OpNum).Distinct().ToList();

                ListOperatories = Injection.ResolveCache<OperatoryCache>()
                        .GetWhere(x => !x.IsHidden && x.OperatoryNum.In(listOpNumsForView))
                    .Select(y => new OperatoryVM { Operatory = y, ListHours = ListHours })
                    .ToList();
            }

            // Each new OperatoryVM starts with a day of empty slots, and the selection resets to
            // the first operatory.
            ClearTimeSlotBindables();
            SelectedOperatory = ListOperatories.FirstOrDefault();
        }

        /// <summary>
        /// Pass a null signal if requested by the user or if not an appointment is doing a signal check.
        /// Only to be called on tab pressed, pull-to-refresh, and a valid appointment signal when not refreshing.
        /// </summary>
        private async Task SetAppointments(SignalX apptSignal = null)
        {
            // Two paths. A null signal runs a full fetch for DateCur, guarded by the start stamp.
            // A signal merges its payload into _webResults and is ignored while a full refresh
            // runs. Both paths end by redrawing slots and clearing the refresh flag.
            if (!HasOps) return;

            if (apptSignal != null && IsFullRefreshing)
            {
                return;
            }

            if (apptSignal == null)
            {
                // The local copy is the token. Example: refresh A stamps 10:00:00.1 and B stamps
                // 10:00:00.9. When A's fetch returns, the stamp no longer equals A's, so A exits
                // and B draws.
                DateTime timeLastRefreshed = DateTime.Now;
                _lastTimeFullRefreshStarted = timeLastRefreshed;

                // Slots empty before the fetch so the previous day's appointments do not linger
                // during loading.
                ClearTimeSlotBindables();

                if (!await ConnectionManager.Inst.RunWebMethod(async () =>
                {
                    // One-day range, DateCur to DateCur, for the current clinic and the
                    // appointment view in use.
                    _webResults = await Injection.Resolve<IAppointments>().GetApptsForDateRange(DateCur, DateCur, PreferenceXamCache.Inst.ClinicNum.SingleItemToList(), PreferenceXamCache.Inst.ApptViewNum);
                }, async (webEx) =>
                {
                    await DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK");
                }, async (xamEx) =>
                {
                    await DisplayAlert("Error", xamEx.Message, "OK");
                }, async (ex) =>
                {
                    await DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK");
                }, true))
                {
                    // On failure the flag is cleared only if no newer refresh has replaced the
                    // stamp.
                    if (timeLastRefreshed == _lastTimeFullRefreshStarted)
                    {
                        _lastTimeFullRefreshStarted = DateTime.MinValue;
                    }
                    return;
                }
                // A successful fetch turns signaling back on for one minute.
                _lastTimeVMActive = DateTime.Now;

                // A newer refresh has started, so drawing and clearing the flag are left to it.
                if (_lastTimeFullRefreshStarted != timeLastRefreshed) return;
            }
            else
            {
                if (_webResults != null)
                {
                    // ExtraTag is cast directly, so a signal carrying another type throws here. In
                    // this branch _webResults.Item1 is kept, so LastSignalValidTime does not
                    // change.
                    Tuple<DateTime, List<AppointmentModuleDataX>> result = (Tuple<DateTime, List<AppointmentModuleDataX>>)apptSignal.ExtraTag;

                    // Per operatory, the signal's appointments replace that operatory's list
                    // outright. Example: the operatory holds {10,11} and the signal sends
                    // {11',12}. 11 counts as updated and 12 as new. Adding gives {10,11',12}, and
                    // the final RemoveAll leaves {11',12}. Blockouts stay as they were.
                    foreach (AppointmentModuleDataX apptData in result.Item2)
                    {
                        //if appt view is 0 - I do not think that it is possible for the rest of the features of the module to have been initialized if the first ref'd operatory is not there; we can probably assume that it exists to the point where we can fill something into it and not worry about it?
                        //otherwise, appt view refs the correct operatory(s) so we know that we can edit it?

                        if (!_webResults.Item2.Any(x => x.OpNum == apptData.OpNum))
                        {
                            // A missing operatory entry is created with ApptDate set to DateCur so
                            // RefreshTimeSlotsAndOps will draw it.
                            _webResults.Item2.Add(new AppointmentModuleDataX { ApptDate = DateCur, ListAppointments = new List<AppointmentX>(), ListBlockouts = new List<BlockoutX>(), OpNum = apptData.OpNum });
                        }

                        AppointmentModuleDataX opt = _webResults.Item2.FirstOrDefault(x => x.OpNum == apptData.OpNum);

                        List<long> listUpdatedAptNums = apptData.ListAppointments
                            .SelectMany(signalAppt => opt.ListAppointments.FindAll(localAppt => localAppt.AptNum == signalAppt.AptNum))
                            .Select(x => x.AptNum).ToList();
                        List<AppointmentX> listMergeSignalAppts = apptData.ListAppointments.FindAll(x => listUpdatedAptNums.Contains(x.AptNum));
                        List<AppointmentX> listNewSignalAppts = apptData.ListAppointments.FindAll(x => !listUpdatedAptNums.Contains(x.AptNum));

                        //remove old appts in current op that they moved - these will be added in their new op
                        opt.ListAppointments.RemoveAll(x => listUpdatedAptNums.Contains(x.AptNum));

                        //merge all appts in now since we've removed them
                        opt.ListAppointments.AddRange(listMergeSignalAppts);
                        opt.ListAppointments.AddRange(listNewSignalAppts);

                        //remove any dup appts from other op rows; used for when they are moving and are supplied a duplicate view
                        List<long> listAllAptNums = listNewSignalAppts.Select(x => x.AptNum).Union(listUpdatedAptNums).ToList();
                        // Only the first other operatory holding any of these AptNums is cleaned.
                        AppointmentModuleDataX matchResult = _webResults.Item2.FirstOrDefault(x => x.OpNum != apptData.OpNum && x.ListAppointments.Any(y => listAllAptNums.Contains(y.AptNum)));
                        if (matchResult != null)
                        {
                            matchResult.ListAppointments.RemoveAll(x => listAllAptNums.Contains(x.AptNum));
                        }
                        //remove duplicated in current op - used to combat for patno dup'ing from view/corruption?
                        opt.ListAppointments.RemoveAll(x => !listAllAptNums.Contains(x.AptNum));
                    }
                }
                else
                {
                    // With no earlier data, the signal's payload becomes the whole dataset.
                    _webResults = (Tuple<DateTime, List<AppointmentModuleDataX>>)apptSignal.ExtraTag;
                }
            }

            LastSignalValidTime = _webResults.Item1;
            RefreshTimeSlotsAndOps();
            _lastTimeFullRefreshStarted = DateTime.MinValue;
        }

        /// <summary>
        /// Should only be used to update existing data (SM processing of signals, or when doing a full refresh).
        /// </summary>
        private void RefreshTimeSlotsAndOps()
        {
            //For each appointment data (for each operatory), make the time slot bindable for the day. 
            foreach (var opDate in _webResults.Item2)
            {
                // Entries for other days and operatories absent from ListOperatories are skipped.
                // Operatories with no entry keep their current slots.
                if (opDate.ApptDate != DateCur) continue;
                OperatoryVM opVM = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == opDate.OpNum);
                if (opVM == null)
                {
                    continue;
                }

                MakeTimeSlotBindables(opVM, opDate.ListAppointments, opDate.ListBlockouts);
            }
        }

        /// <summary>
        /// Rebuilds each operatory from its own current appointments and blockouts, without
        /// fetching, so changed colors or time increments apply.
        /// </summary>
        private void RecreateTimeSlotBindables()
        {
            foreach (OperatoryVM opCur in ListOperatories)
            {
                MakeTimeSlotBindables(opCur, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opCur.ListTimeSlots).Select(x => x.ApptCur).ToList());
            }
        }

        /// <summary>
        /// Empty appointment and blockout lists give a full day of empty slots.
        /// </summary>
        private void ClearTimeSlotBindables()
        {
            foreach (OperatoryVM opCur in ListOperatories)
            {
                MakeTimeSlotBindables(opCur, new List<AppointmentX>(), new List<BlockoutX>());
            }
        }

        /// <summary>
        /// Pass in a list of appts that should be added to the operatory's list of indexed bindables for the day. If negative blockouts for this op exist, they will also be indexed with the existing appts. Does not do null checks on passed in opVM (and should not)
        /// </summary>
        private void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts)
        {
            // Keeps the operatory's current blockouts and swaps in the given appointments.
            MakeTimeSlotBindables(opVM, listAppts, TimeSlotBindable.GetAllBlockoutTimeSlotsFromList(opVM.ListTimeSlots).Select(x => x.BlockoutCur).ToList());
        }

        /// <summary>
        /// Merges appointments and blockouts sorted by start time, then by key. Blockouts use key
        /// 0, so they come before appointments with the same start. It walks them with lastEndTime
        /// starting at midnight and fills gaps with empty slots. Items that start before
        /// lastEndTime wait in listMultiTimeSlots until a later item ends the overlap. The result
        /// replaces opVM.ListTimeSlots.
        /// </summary>
        private void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts, List<BlockoutX> listBlockouts)
        {
            long opNum = opVM.Operatory.OperatoryNum;
            DateTime lastEndTime = DateCur.Date;
            List<TimeSlotBindable> listTimeSlots = new List<TimeSlotBindable>();

            IEnumerable<(object Tag, DateTime StartTime, long PriKey)> timeSlotArr = listAppts.Select(x => (Tag: (object)x, x.AptDateTime, x.AptNum))
                    .Union(listBlockouts.Select(x => (Tag: (object)x, x.StartDateTime, 0L)));
            List<TimeSlotBindable> listMultiTimeSlots = new List<TimeSlotBindable>();
            foreach (var tuple in timeSlotArr.OrderBy(x => x.StartTime).ThenBy(x => x.PriKey))
            {
                TimeSlotBindable tbCur = null;
                if (tuple.Tag is AppointmentX appt)
                {
                    DefX confirmDefCur = Injection.ResolveCache<DefCache>().GetOneByPK(appt.ConfirmedDefNum, false, new DefX { ItemColor = System.Drawing.Color.White.ToArgb() });
                    // The confirmation definition's ARGB ItemColor is converted to a Xamarin.Forms
                    // Color.
                    Color confirmedColor = (Color)System.Drawing.Color.FromArgb(confirmDefCur.ItemColor);

                    tbCur = new AppointmentTimeSlot
                    {
                        ApptCur = appt,
                        ListDisplayItems = appt.ListApptViewDisplayItems,
                        ApptColor = GetApptColor(appt),
                        ConfirmedColor = confirmedColor,
                        SelectApptCommand = OpenApptCommand,
                        OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum),
                    };
                }

                else if (tuple.Tag is BlockoutX blockOut)
                {
                    tbCur = new BlockoutTimeSlot
                    {
                        BlockoutCur = blockOut,
                        TimeIncrementAmt = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement,
                        OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum),
                        ListEmptyTimeSlots = blockOut.DoNotSchedule ? null : TimeSlotBindable.CreateEmptyTimeSlots(blockOut.StartDateTime, blockOut.EndDateTime, opNum, ShowTimeSlotsCommand),
                    };
                }

                else
                {
                    // Only the two tagged types can reach here, because the merged sequence is
                    // built only from appointments and blockouts.
                    throw new ApplicationException($"Unknown type: {tuple.Tag?.GetType()?.Name} in MakeTimeSlotsForDay.");
                }

                // Example: A 9:00–10:00 is added normally and lastEndTime becomes 10:00. B
                // 9:30–9:45 starts before 10:00, so it waits. C at 10:30 closes the group: B plus
                // A become one MultiTimeSlot, empty slots fill 10:00–10:30, and C is added.
                if (lastEndTime > tuple.StartTime) //is multi - offset multislot time so that it is not giant
                {
                    listMultiTimeSlots.Add(tbCur);
                    lastEndTime = lastEndTime > tbCur.EndTime ? lastEndTime : tbCur.EndTime;
                }
                else //not multi - add empty timeslots to fill gap
                {
                    //wrap up any multi timeslots that may exist in current list
                    if (!listMultiTimeSlots.IsNullOrEmpty())
                    {
                        AddMultiTimeSlot();
                    }

                    //add empty timeslot from last end time to start of appt, and then add appt, then update lastendtime

                    listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, tuple.StartTime, opNum, ShowTimeSlotsCommand));
                    listTimeSlots.Add(tbCur);

                    lastEndTime = lastEndTime > tbCur.EndTime ? lastEndTime : tbCur.EndTime;
                }
                //keep adding them until we hit the next appointment, then create a multi with them all then create the rest of empty timeslot from the last end time of each one (get end time from each appt, and use the next appts start time as our end time)
            }

            if (!listMultiTimeSlots.IsNullOrEmpty())
            {
                AddMultiTimeSlot();
            }

            // Fills from the last end time up to the next midnight.
            listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, DateCur.Date.AddDays(1), opNum, ShowTimeSlotsCommand));

            opVM.ListTimeSlots = listTimeSlots;

            // The local function shares listTimeSlots, listMultiTimeSlots and lastEndTime with the
            // loop. It takes the last item added normally, the one the others overlapped, into the
            // group and replaces it with a MultiTimeSlot. It then resets the pending list.
            void AddMultiTimeSlot()
            {
                //the last time slot added is the one the others overlap, so it becomes part of the multi
                listMultiTimeSlots.Add(listTimeSlots[listTimeSlots.Count - 1]);
                listTimeSlots.RemoveAt(listTimeSlots.Count - 1);
                //add our multi time slot to the list of all time slots
                MultiTimeSlot multiTimeSlot = new MultiTimeSlot(listMultiTimeSlots, opNum);
                listTimeSlots.Add(multiTimeSlot);
                lastEndTime = lastEndTime > multiTimeSlot.EndTime ? lastEndTime : multiTimeSlot.EndTime;
                listMultiTimeSlots = new List<TimeSlotBindable>();
            }
        }

        /// <summary>
        /// Saves the view number first, because InitOperatories reads it. The finally block hides
        /// the loading page even when the refresh throws.
        /// </summary>
        public async Task SwitchAppointmentView(long apptViewNum)
        {
            PreferenceXamCache.Inst.ApptViewNum = apptViewNum;

            await ShowLoadingPage("Loading appointment view...");
            try
            {
                await Inst.InitRefresh();
                // Switches tabs only when PersistentProperties.AppCur is AlvoNorTarget.ODMobile.
                if (PersistentProperties.AppCur == AlvoNorTarget.ODMobile)
                {
                    NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
                }
            }
            finally
            {
                await HideLoadingPage();
            }
        }

        public bool AptViewHasTargetAppt(AppointmentX apt)
        {
            // Matches by AptNum across the top-level slots of every operatory; slots with no
            // ApptCur are skipped.
            return ListOperatories.Any(x => x.ListTimeSlots.Any(y => y.ApptCur?.AptNum == apt.AptNum));
        }

        public override async Task OnTabPressed()
        {
            // Unlike OnAppearing, this reloads even while signaling is on, and skips only when a
            // refresh is already running.
            if (!IsFullRefreshing)
            {
                await SetAppointments();
            }
        }

        /// <summary>
        /// Checks in order: a mobile cache change marks a rebuild; an operatory change reloads
        /// operatories and data and returns; a definition change marks a rebuild. It then merges
        /// the first Patient-type signal, if any, and applies any pending rebuild last so colors
        /// and increments cover the merged data.
        /// </summary>
        public override async Task HandleSignals()
        {
            bool recreateTimeSlots = false;
            if (CacheManagerAbs<ODMCacheManager>.Inst.LastSignalResult.MobileCache != null)
            {
                RaisePropertyChanged(() => AppointmentTimeIncrement);
                recreateTimeSlots = true;
            }

            if (!Injection.ResolveCache<OperatoryCache>().ListModifiedPKs.IsNullOrEmpty())
            {
                // A full reload draws fresh slots, so the pending rebuild flag is no longer
                // needed.
                InitOperatories();
                if (!HasOps) return;
                await SetAppointments();
                return;
            }

            if (!Injection.ResolveCache<DefCache>().ListModifiedPKs.IsNullOrEmpty())
            {
                recreateTimeSlots = true;
            }

            SignalX apptSignal = CacheManagerAbs<ODMCacheManager>.Inst.LastSignalResult.ListSignalXs.FirstOrDefault(x => x.SignalType == SignalType.Patient);
            if (apptSignal == null || !HasOps)
            {
                if (recreateTimeSlots)
                {
                    RecreateTimeSlotBindables();
                }
                return;
            }

            await SetAppointments(apptSignal);

            if (recreateTimeSlots)
            {
                RecreateTimeSlotBindables();
            }
        }
        #endregion

        #region PINBOARD METHODS
        private void UpdatePinboardAppts(AppointmentTimeSlot appt)
        {
            // Contains and Remove use the list's default equality for the slot. A new list is
            // assigned so the setter runs, and the pinboard closes when it empties.
            if (PinboardAppointments.Contains(appt))
            {
                List<AppointmentTimeSlot> listApptsPinCur = new List<AppointmentTimeSlot>();
                listApptsPinCur.AddRange(PinboardAppointments);
                listApptsPinCur.Remove(appt);
                PinboardAppointments = listApptsPinCur;

                if (PinboardAppointments.IsNullOrEmpty())
                {
                    IsPinboardVisible = false;
                }
            }
        }
        #endregion

        #region HELPERS

        /// <summary>
        /// A duplicate of the old code for appts; intended to be used when only Appt/Pat Dim table are valid or enough (for POS processing or such?)
        /// </summary>
        internal static Color GetApptColor(AppointmentX appt)
        {
            // Colors by priority: a nonzero ColorOverride; for completed appointments, the third
            // AppointmentColors definition when there are at least three; for hygiene
            // appointments, a found hygienist's color; then the provider's color; and white when
            // no provider matches.
            if (appt.ColorOverride != 0)
            {
                return (Color)System.Drawing.Color.FromArgb(appt.ColorOverride);
            }

            List<DefX> listDefsApptStatuses = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.AppointmentColors);

            if (!listDefsApptStatuses.IsNullOrEmpty() && listDefsApptStatuses.Count > 2 && appt.Status == AptStatus.Complete)
            {
                return (Color)System.Drawing.Color.FromArgb(listDefsApptStatuses[2].ItemColor);
            }

            ProviderX hygCur = Injection.ResolveCache<ProviderCache>().GetWhere(x => x.ProvNum == appt.HygNum).FirstOrDefault();
            if (appt.IsHygiene && hygCur != null)
            {
                return (Color)System.Drawing.Color.FromArgb(hygCur.ProvColor);
            }

            ProviderX provCur = Injection.ResolveCache<ProviderCache>().GetWhere(x => x.ProvNum == appt.ProvNum).FirstOrDefault();
            if (provCur == null) return Xamarin.Forms.Color.White;

            return (Color)System.Drawing.Color.FromArgb(provCur.ProvColor);
        }
        #endregion

    }
}
