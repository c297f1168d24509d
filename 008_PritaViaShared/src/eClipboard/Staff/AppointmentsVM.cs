/*
 * Drives the staff appointment screen for one day (DateCur). It loads operatories from the cache
 * and keeps a window of adjacent ones selected, up to MaxAllowedOpsToShow. It fetches that day's
 * appointments and blockouts and turns them into per-operatory slot lists of appointments,
 * blockouts, overlap groups and empty gaps. Commands for selecting, opening, deleting, moving and
 * creating appointments call IAppointments through ConnectionManager, then rebuild the affected
 * slot lists locally instead of reloading. Full reloads come from OnAppearing, OnTabPressed, date
 * changes and operatory cache changes, while HandleSignals applies appointment signal payloads in
 * between. The static Inst and a 5-second timer track whether the latest instance is still active
 * enough to rely on signals.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using PritaVia.Shared.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class AppointmentsVM : ViewModelBase {
		/// <summary>
		/// Raw backing value; the public getter clamps it to at least 1, so 0 or a negative value
		/// still selects one operatory.
		/// </summary>
		private int _maxAllowedOpsToShow;

		/// <summary>
		/// Set by every constructor call, so the newest instance wins and older instances' timers
		/// stop themselves.
		/// </summary>
		public static AppointmentsVM Inst { get; private set; }

		public bool IsFullRefreshing => _lastTimeFullRefreshStarted != DateTime.MinValue;

		[ODBindableProperty("IsFullRefreshing")]
		DateTime _lastTimeFullRefreshStarted {
			get => GetBindableProperty(() => _lastTimeFullRefreshStarted);
			set => SetBindableProperty(() => _lastTimeFullRefreshStarted, value);
		}

		[ODBindableProperty("HasSelectedAppt")]
		public AppointmentTimeSlot SelectedAppt {
			get => GetBindableProperty(() => SelectedAppt);
			// Each operatory is told about the new selection so it can update its own slots.
			set {
				SetBindableProperty(() => SelectedAppt, value);
				ListOperatories.ForEach(x => x.UpdateSelectedAppt(value));
			}
		}

		[ODBindableProperty("HasMoreOps", "HasLessOps", "SelectedOpIndexes", "SelectedOpNames", "SelectedOpsHead")]
		public List<OperatoryVM> SelectedOps {
			get => GetBindableProperty(() => SelectedOps);
			// Every element of value must match an operatory by OperatoryNum; an unknown operatory
			// or a duplicate makes the counts differ and throws. The check is skipped while there
			// are no operatories.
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
		/// Positions in ListOperatories matched by OperatoryNum, with -1 for an operatory no longer
		/// in the list; null when SelectedOps is null.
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
		/// First() throws on an empty selection; null only when SelectedOps itself is null.
		/// </summary>
		public OperatoryVM SelectedOpsHead {
			get {
				var selectedOps = SelectedOps;
				return selectedOps?.First();
			}
		}

		public DateTime DateCur {
			get => GetBindableProperty(() => DateCur);
			set => SetBindableProperty(() => DateCur, value);
		}
		public int MaxAllowedOpsToShow {
			get => Math.Max(1, _maxAllowedOpsToShow);
			set {
				// Compares against the raw field, so setting 0 while the field is 0 returns early,
				// and an unchanged value avoids recomputing the selection.
				if (value == _maxAllowedOpsToShow) {
					return;
				}
				_maxAllowedOpsToShow = value;
				//Set the selected ops to the amount of operatories on the screen.
				SetSelectedOps();
			}
		}

		/// <summary>
		/// Renewed after each successful full refresh and by the timer; read by
		/// IsAppointmentSignalingOn.
		/// </summary>
		DateTime _lastTimeVMActive = DateTime.MinValue;
		public DateTime LastSignalValidTime { get; private set; } = DateTime.MinValue;

		/// <summary>
		/// The timer only renews _lastTimeVMActive while this is already true, so once more than a
		/// minute passes it stays false until a full refresh succeeds.
		/// </summary>
		public bool IsAppointmentSignalingOn => (!IsFullRefreshing && DateTime.Now.Subtract(_lastTimeVMActive).TotalMinutes < 1);

		[ODBindableProperty("HasOps")]
		public List<OperatoryVM> ListOperatories {
			get => GetBindableProperty(() => ListOperatories, new List<OperatoryVM>());
			set => SetBindableProperty(() => ListOperatories, value);
		}
		public int AppointmentTimeIncrement => CacheManager.Inst.MobileCacheX.AppointmentTimeIncrement;

		public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();

		public bool HasOps => !ListOperatories.IsNullOrEmpty();

		/// <summary>
		/// Example: 5 operatories with indexes [2,3] selected gives max 3 &lt; 4, so forward paging
		/// is possible.
		/// </summary>
		public bool HasMoreOps => HasOps && SelectedOpIndexes.Max() < ListOperatories.Count - 1;

		public bool HasLessOps => HasOps && SelectedOpIndexes.Min() > 0;

		public bool HasSelectedAppt => SelectedAppt != null;

		public AppointmentsVM() : base() {
			Inst = this;
			DateCur = DateTime.Today;

			var listHoursTemp = new List<HoursBindable>();
			// Builds 24 labels from midnight: i=0 gives "12am", i=12 gives "12pm", i=13 gives
			// "1pm".
			for (int i = 0; i < 24; i++) {
				listHoursTemp.Add(new HoursBindable() { HourText = (i % 12 == 0 ? "12" : (i % 12).ToString()) + (i > 11 ? "pm" : "am") });
			}
			ListHours = listHoursTemp;
			// Must run after ListHours is assigned, because each OperatoryVM receives this list.
			InitOperatories();

			// Runs every 5 seconds until the callback returns false.
			Device.StartTimer(TimeSpan.FromSeconds(5), () => {
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
				if (Inst != this) {//Should treat this like a static class and disappear once someone else has instantiated this class.
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
					return false;
				}
				// Only renews while signaling is already on and this view model is on top of the
				// navigation stack.
				if (IsAppointmentSignalingOn && NavigationManager.Inst.GetTopViewModel() == this) {
					_lastTimeVMActive = DateTime.Now;
				}
				return true;
			});
			// Passing MinValue as the old date guarantees the dates differ, so the first load
			// happens if there are operatories.
			TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(DateTime.MinValue, DateCur)));
		}

		public override async Task OnAppearing() {
			// A full reload is needed only when signals are stale and no other full refresh is
			// running.
			if (!IsAppointmentSignalingOn && !IsFullRefreshing) {
				await SetAppointments();
			}
		}

		public IAsyncCommand<OperatoryVM> SelectedOpChangedCommand => SetCommand<OperatoryVM>((opCur) => {
			// Ignores null and a tap on the operatory that already heads the selection. Otherwise
			// it edits the list in place, so the setter's validation runs only when SetSelectedOps
			// assigns a new list.
			if (opCur == null || SelectedOps.FindIndex(x => x.Operatory.OperatoryNum == opCur.Operatory.OperatoryNum) == 0) {
				return;
			}
			SelectedOps.Clear();//This has to be done because if you click the drop down repeatidly it adds each op and goes overlimit.
			SelectedOps.Add(opCur);
			SetSelectedOps();
		});

		/// <summary>
		/// Fetches a fresh copy of the appointment and patient before opening the page. A false
		/// result from RunWebMethodShowLoading means one of the three failure alerts was shown and
		/// the command ends.
		/// </summary>
		public IAsyncCommand OpenApptCommand => SetCommandReentranceBlockAsync(async () => {
			Tuple<AppointmentX, PatientX> tupleAppt = null;
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Retrieving appointment...", async () => {
				tupleAppt = await Injection.Resolve<IAppointments>().GetAppt(SelectedAppt.ApptCur.AptNum);
			}, async (e) => await DisplayAlert("Retrieving Appointment Failed", "Could not establish a connection. Please try again.", "OK"),
			async (e) => await DisplayAlert("Retrieving Appointment Failed", e.Message, "OK"),
			async (e) => await DisplayAlert("Retrieving Appointment Failed", "An unknown error has occurred while attempting to retrieve the appointment.", "OK"))) {
				return;
			}
			// A missing appointment or patient means the appointment changed on the server, so the
			// whole day is reloaded.
			if (tupleAppt == null || tupleAppt.Item1 == null || tupleAppt.Item2 == null) {
				await SetAppointments();
				Injection.Resolve<IToast>().ShowToastError("Appointment is no longer available", ToastLength.Short);
				return;
			}

			await NavigationManager.Inst.PushAsync(new AppointmentViewPage(tupleAppt.Item1, tupleAppt.Item2));
			// The fetched appointment replaces the selected slot's one, and every operatory's
			// slots are rebuilt so the change shows before the selection is cleared.
			SelectedAppt.ApptCur = tupleAppt.Item1;
			RecreateTimeSlotBindables();

			SelectedAppt = null;
		});

		public IAsyncCommand DeleteApptCommand => SetCommandReentranceBlockAsync(async () => {
			// "htt" shows the hour and the AM/PM designator, for example "2PM".
			if (!await DisplayOkCancel("Delete Appointment", $"Delete appointment scheduled for {SelectedAppt.ApptCur.AptDateTime.ToString("htt")}?")) {
				return;
			}

			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting appointment...", async () => {
				await Injection.Resolve<IAppointments>().DeleteAppt(SelectedAppt.ApptCur.AptNum);
			}, async (e) => await DisplayAlert("Delete Failed", "Could not establish a connection. Please try again.", "OK"),
			async (e) => await DisplayAlert("Delete Failed", e.Message, "OK"),
			async (e) => await DisplayAlert("Delete Failed", "An unknown error has occurred while attempting to delete the appointment.", "OK"))) {
				return;
			}

			// Only the visible operatories are rebuilt. The deleted appointment is dropped by
			// reference comparison with SelectedAppt.ApptCur, and blockouts are kept through the
			// two-argument overload.
			foreach (OperatoryVM opVM in SelectedOps) {
				MakeTimeSlotBindables(opVM, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opVM.ListTimeSlots).FindAll(x => x.ApptCur != SelectedAppt.ApptCur).Select(x => x.ApptCur).ToList());
			}
			SelectedAppt = null;
		});

		public IAsyncCommand CloseApptTrayCommand => SetCommand(() => {
			SelectedAppt = null;
		});

		public IAsyncCommand<AppointmentTimeSlot> SelectApptCommand => SetCommand<AppointmentTimeSlot>((AppointmentTimeSlot apptTimeSlot) => {
			// Tapping the already selected appointment, matched by AptNum, closes the tray; any
			// other tap selects the new slot.
			SelectedAppt = (apptTimeSlot?.ApptCur?.AptNum == SelectedAppt?.ApptCur?.AptNum ? null : apptTimeSlot);
		});

		public IAsyncCommand OnBackCommand => SetCommand(() => {
			if (HasLessOps) {
				// Shifts the window left by its full width if possible, else to index 0. Example:
				// [4,5,6] has min 4, 4-3>=0, so shift 3 to [1,2,3]; [1,2,3] has 1-3<0, so shift 1
				// to [0,1,2].
				SelectedOps = SelectedOpIndexes.Select(x => ListOperatories[(x - (SelectedOpIndexes.Min() - SelectedOps.Count >= 0 ? SelectedOps.Count : SelectedOpIndexes.Min()))]).ToList();
			}
		});

		public IAsyncCommand OnForwardCommand => SetCommand(() => {
			if (HasMoreOps) {
				// Shifts right by the window width or by the operatories left, whichever is
				// smaller. Example: 8 operatories with [3,4,5] leaves 8-5-1=2, so the result is
				// [5,6,7].
				SelectedOps = SelectedOpIndexes.Select(x => ListOperatories[x + Math.Min(SelectedOps.Count, (ListOperatories.Count - SelectedOpIndexes.Max() - 1))]).ToList();
			}
		});

		public IAsyncCommand<DateChangedEventArgs> DateChangedCommand => SetCommandReentranceBlockAsync<DateChangedEventArgs>(async (args) => {
			// Same calendar day is a no-op; with no operatories there is nothing to load into.
			if (args.OldDate.Date == args.NewDate.Date) {
				return;
			}
			if (!HasOps) {
				return;
			}
			await SetAppointments();
		});

		public IAsyncCommand<EmptyTimeSlot> ShowTimeSlotsCommand => SetCommandReentranceBlockAsync<EmptyTimeSlot>(async (emptyTimeSlot) => {
			// Slot lists are being rebuilt during a full refresh, so taps on empty slots are
			// ignored.
			if (IsFullRefreshing) {
				return;
			}
			List<DateTime> listDateTimes = new List<DateTime>();
			// The tapped empty slot must belong to a visible operatory for opTarget to be found.
			OperatoryVM opTarget = SelectedOps.FirstOrDefault(x => x.Operatory.OperatoryNum == emptyTimeSlot.OpCur.OperatoryNum);			
			string subtitle = "";
			if (HasSelectedAppt) {
				// With an appointment selected, this is a move: candidate times are limited by the
				// next other appointment in the target operatory that starts after the empty slot.
				var listAptsInOp = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots)
					.FindAll(x => x.ApptCur.AptNum != SelectedAppt.ApptCur.AptNum && x.ApptCur.AptDateTime > emptyTimeSlot.StartTime)
					.Select(x => x.ApptCur).ToList();
				DateTime minApptStart = DateTime.MaxValue;
				if (!listAptsInOp.IsNullOrEmpty()) {
					minApptStart = listAptsInOp.Min(x => x.AptDateTime);
				}

				// Integer division drops partial increments. Example: a 55-minute gap with
				// increment 10 gives 5 candidates.
				int countSlots = (int)(emptyTimeSlot.EndTime - emptyTimeSlot.StartTime).TotalMinutes / emptyTimeSlot.TimeIncrementAmt;
				for (int i = 0; i < countSlots; i++) {
					var potentialMoveTime = emptyTimeSlot.StartTime.AddMinutes(emptyTimeSlot.TimeIncrementAmt * i);
					// Counts five minutes per pattern character. Example: slot 9:00-10:00,
					// increment 10, pattern length 6 (30 minutes), next appointment 9:40: 9:00 and
					// 9:10 fit, and 9:20 would end at 9:50, so the loop stops.
					if (potentialMoveTime.AddMinutes(SelectedAppt.ApptCur.Pattern.Length * 5) > minApptStart) {
						break;//This time would be out of range.
					}
					listDateTimes.Add(potentialMoveTime);
				}
				subtitle = "This would create a double booking, use the main program to perform this action.";
			}
			else {
				int countSlots = (int)(emptyTimeSlot.EndTime - emptyTimeSlot.StartTime).TotalMinutes / emptyTimeSlot.TimeIncrementAmt;
				for (int i = 0; i < countSlots; i++) {
					var potentialMoveTime = emptyTimeSlot.StartTime.AddMinutes(emptyTimeSlot.TimeIncrementAmt * i);
					listDateTimes.Add(potentialMoveTime);
				}
				subtitle = "No available time slots.";
			}

			// The subtitle is shown only when no candidate time survived.
			if (listDateTimes.Count == 0) {
				await DisplayAlert("No time slots available", subtitle, "OK");
				return;
			}			
			// Tag of the result is the chosen DateTime.
			var res = await DisplayActionSheet<DateTime>(emptyTimeSlot.DateHeader, listDateTimes, dateTime => dateTime.ToShortTimeString());

			if (res.IsCancelled) {
				return;
			}

			if (HasSelectedAppt) {
				//Move this appointment to the position and place.
				AppointmentX apptMoved = null;
				if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Moving appointment...", async () => {
					apptMoved = await Injection.Resolve<IAppointments>().MoveAppt(SelectedAppt.ApptCur, res.Tag, opTarget.Operatory.OperatoryNum);
				}, async (e) => await DisplayAlert("Move Failed", "Could not establish a connection. Please try again.", "OK"),
				async (e) => await DisplayAlert("Move Failed", e.Message, "OK"),
				async (e) => await DisplayAlert("Move Failed", "An unknown error has occurred while attempting to move the appointment.", "OK"))) {
					return;
				}

				//Recreate the slots for this operatory.
				var opOrigin = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == SelectedAppt.OpCur.OperatoryNum);
				// Both flags are computed before CopyTo so they compare the moved result with the
				// appointment's values before the move.
				bool isSameOp = (apptMoved.OperatoryNum == opOrigin.Operatory.OperatoryNum);
				bool isSameDate = (apptMoved.AptDateTime.Date == SelectedAppt.ApptCur.AptDateTime.Date);

				apptMoved.CopyTo(SelectedAppt.ApptCur);

				List<AppointmentX> itemSrc = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opOrigin.ListTimeSlots).Select(x => x.ApptCur).ToList();
				// A move to another operatory removes the appointment from the origin's list by
				// AptNum.
				if (!isSameOp) {
					itemSrc.RemoveAll(x => x.AptNum == apptMoved.AptNum);
				}
				else if (!isSameDate) {
					itemSrc.Add(apptMoved);
				}
				MakeTimeSlotBindables(opOrigin, itemSrc);

				if (!isSameOp) {
					//The appointment was moved to a different operatory. Recreate the slots for the destination operatory.
					MakeTimeSlotBindables(opTarget, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).Union(apptMoved.SingleItemToList()).ToList());
				}
				SelectedAppt = null;
			}
			else {
				//Make new appoitnment at the desired position and place.
				if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Creating new appointment...", async () => {
					// Creates the appointment first and stores it on the empty slot, which is then
					// handed to the page with no patient.
					emptyTimeSlot.ApptCur = await Injection.Resolve<IAppointments>().MakeNewAppt(appointment: null, startTime: res.Tag, opNum: opTarget.Operatory.OperatoryNum, clinicNum: PreferenceXamCache.Inst.ClinicNum);
				}, async (e) => await DisplayAlert("New Appointment Failed", "Could not establish a connection. Please try again.", "OK"),
				async (e) => await DisplayAlert("New Appointment Failed", e.Message, "OK"),
				async (e) => await DisplayAlert("New Appointment Failed", "An unknown error has occurred while attempting to load the appointment.", "OK"))) {
					return;
				}

				await NavigationManager.Inst.PushAsync(new AppointmentViewPage(emptyTimeSlot.ApptCur, null));

				//The user may have canceled out of the creation. In that case we don't want to recreate the timeslots.
				if (emptyTimeSlot.ApptCur.AptNum != 0
					&& !TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Any(x => x.ApptCur.AptNum == emptyTimeSlot.ApptCur.AptNum)) {
					MakeTimeSlotBindables(opTarget, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).Union(new List<AppointmentX>() { emptyTimeSlot.ApptCur }).ToList());
					SelectedAppt = null;
				}
			}	
		});
		#region Helper functions

		/// <summary>
		/// When clinics are enabled, only operatories of the current clinic are shown. Slots are
		/// then cleared and the selection recomputed for the new list.
		/// </summary>
		void InitOperatories() {
			ListOperatories = CacheManager.Inst.OperatoryCache.GetOperatories()
				.Where(x => !CacheManager.Inst.MobileCacheX.HasClinicsEnabled || x.ClinicNum == PreferenceXamCache.Inst.ClinicNum)
				.Select(x => new OperatoryVM() { Operatory = x, ListHours = ListHours })
				.ToList();
			ClearTimeSlotBindables();
			SetSelectedOps();
		}

		/// <summary>
		/// Keeps the current selection and trims or widens it to MaxAllowedOpsToShow around its
		/// position, or takes the first operatories when nothing is selected.
		/// </summary>
		void SetSelectedOps() {
			if (!HasOps) {
				return;
			}
			List<OperatoryVM> listSelectedOps;
			if (SelectedOpIndexes.IsNullOrEmpty()) {
				listSelectedOps = ListOperatories.GetRange(0, Math.Min(MaxAllowedOpsToShow, ListOperatories.Count));
			}
			else {
				listSelectedOps = ListOperatories.FindAll(x => SelectedOpIndexes.Contains(ListOperatories.FindIndex(y => y.Operatory.OperatoryNum == x.Operatory.OperatoryNum)));
			}
			// Widen example: 6 operatories, limit 3, only index 4 selected gives forMin 6 and
			// minOpIdx 2; walking down skips 6, then takes 5, 4, 3. For index 0 it takes 2, 1, 0.
			// Trim example: limit 2 with [2,3,4,5] walks up from 2 and takes [2,3].
			if (listSelectedOps.Count != MaxAllowedOpsToShow) {
				int maxOpIdx = SelectedOpIndexes.Min();
				int minOpIdx = SelectedOpIndexes.Max() - Math.Max(MaxAllowedOpsToShow, SelectedOps.Count) + 1;

				int forMin = maxOpIdx + Math.Max(MaxAllowedOpsToShow, SelectedOps.Count) - 1;
				var listOpIdx = new List<int>();
				//Enumerates from selected ops so that it retains the scroll bar position from when it clicks back and forth
				if (listSelectedOps.Count > MaxAllowedOpsToShow) {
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
				// FindAll returns operatories in list order regardless of the order indexes were
				// collected.
				listSelectedOps = ListOperatories.FindAll(x => listOpIdx.Contains(ListOperatories.IndexOf(x)));
			}
			SelectedOps = listSelectedOps;
		}

		/// <summary>
		/// With no signal it does a full reload of DateCur; with a signal it applies the signal's
		/// payload, but not while a full reload is running.
		/// </summary>
		async Task SetAppointments(SignalX apptSignal = null) {
			if (!HasOps) {
				return;
			}
			if (apptSignal != null) {
				if (IsFullRefreshing) {
					return;
				}
			}
			Tuple<DateTime, List<AppointmentModuleDataX>> webResults = null;
			if (apptSignal == null) {
				//Appointment Signal is null this is the start. Clear the slots and clear all existing time slots because we need to do a full refresh.
				var timeLastRefreshed = DateTime.Now;
				// This refresh's start time becomes its token; the slots are cleared so stale data
				// isn't shown while loading.
				_lastTimeFullRefreshStarted = timeLastRefreshed;
				ClearTimeSlotBindables();
				if (!await ConnectionManager.Inst.RunWebMethod(async () => {
					webResults = await Injection.Resolve<IAppointments>().GetApptsForDateRange(DateCur, DateCur, PreferenceXamCache.Inst.ClinicNum.SingleItemToList());
				}, async (webEx) => await DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK"),
				async (xamEx) => await DisplayAlert("Error", xamEx.Message, "OK"),
				async (ex) => await DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK"))) {
					// A failed refresh clears the flag only if no newer refresh has replaced its
					// token.
					if (timeLastRefreshed == _lastTimeFullRefreshStarted) {
						_lastTimeFullRefreshStarted = DateTime.MinValue;
					}//Only clears this indicator if it's the one that MADE the indicator.
					return;
				}

				_lastTimeVMActive = DateTime.Now;
				// A newer full refresh started meanwhile, so this one's results are dropped.
				if (_lastTimeFullRefreshStarted != timeLastRefreshed) {
					return;//Something happened to cancel this full refresh.
				}
			}
			else {
				// A signal carries the same tuple shape as the web result in ExtraTag.
				webResults = (Tuple<DateTime, List<AppointmentModuleDataX>>)apptSignal.ExtraTag;
			}
			LastSignalValidTime = webResults.Item1;//This last signal valid time is used in the appointment signal call. If a signal for this date comes in with this time it means the db is not yet ready.
			foreach (AppointmentModuleDataX opDate in webResults.Item2) {
				// Compares the full DateTime values, so only entries for exactly DateCur are
				// applied; operatories without an entry keep their current slots.
				if (opDate.ApptDate != DateCur) {
					continue;
				}
				var opWithAppts = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == opDate.OpNum);
				if (opWithAppts != null) {
					MakeTimeSlotBindables(opWithAppts, opDate.ListAppointments, opDate.ListBlockouts);
				}
			}
			// Reapplies the selection to the rebuilt slots, then marks any full refresh as
			// finished.
			ListOperatories.ForEach(x => x.UpdateSelectedAppt(SelectedAppt));
			_lastTimeFullRefreshStarted = DateTime.MinValue;
		}

		/// <summary>
		/// Rebuilds every operatory from its current appointments and blockouts, picking up new
		/// colors or increments from the caches.
		/// </summary>
		void RecreateTimeSlotBindables() {
			foreach (var op in ListOperatories) {
				MakeTimeSlotBindables(op, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(op.ListTimeSlots).Select(x => x.ApptCur).ToList());
			}
		}

		void ClearTimeSlotBindables() {
			foreach (var op in ListOperatories) {
				MakeTimeSlotBindables(op, new List<AppointmentX>(), new List<BlockoutX>());
			}
		}

		/// <summary>
		/// Keeps the operatory's existing blockouts when only appointments change.
		/// </summary>
		void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts) {
			MakeTimeSlotBindables(opVM, listAppts, TimeSlotBindable.GetAllBlockoutTimeSlotsFromList(opVM.ListTimeSlots).Select(x => x.BlockoutCur).ToList());
		}

		/// <summary>
		/// Merges appointments and blockouts and walks the day from midnight. Gaps become empty
		/// slots, and items starting before the latest end so far are grouped with the slot they
		/// overlap. Example: A 9:00-10:00, B 9:30-9:45, C 11:00: A is added, B overlaps and is
		/// held, C closes a group of B and A, then empty slots fill 10:00-11:00.
		/// </summary>
		void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts, List<BlockoutX> listBlockouts) {
			long opNum = opVM.Operatory.OperatoryNum;
			DateTime lastEndTime = DateCur.Date;
			List<TimeSlotBindable> listTimeSlots = new List<TimeSlotBindable>();
			// PriKey 0 sorts blockouts ahead of appointments with the same start. Union on
			// anonymous types collapses only entries equal in all three fields.
			var listAllAppointments = listAppts.Select(x => new { Tag = (object)x, StartTime = x.AptDateTime, PriKey = x.AptNum })
				.Union(listBlockouts.Select(x => new { Tag = (object)x, StartTime = x.StartDateTime, PriKey = 0L }));
			List<TimeSlotBindable> listMultiTimeSlots = new List<TimeSlotBindable>();

			// Moves the last standalone slot into the held group, replaces it with one
			// MultiTimeSlot, and extends lastEndTime to the group's end.
			void MakeMultiTimeSlotIfNeeded() {
				listMultiTimeSlots.Add(listTimeSlots[listTimeSlots.Count - 1]);
				listTimeSlots.RemoveAt(listTimeSlots.Count - 1);
				MultiTimeSlot mTimeSlot = new MultiTimeSlot(listMultiTimeSlots, opNum);
				listTimeSlots.Add(mTimeSlot);
				lastEndTime = (lastEndTime > mTimeSlot.EndTime ? lastEndTime : mTimeSlot.EndTime);
				listMultiTimeSlots = new List<TimeSlotBindable>();
			}

			foreach (var x in listAllAppointments.OrderBy(x => x.StartTime).ThenBy(x => x.PriKey)) {
				TimeSlotBindable timeSlotToAdd = null;
				if (x.Tag is AppointmentX appt) {
					Color apptColor = getColorForAppt(appt);
					// An unknown confirmation definition falls back to a white default.
					Color confirmedColor = (Color)System.Drawing.Color.FromArgb(CacheManager.Inst.DefCache.GetOneByPK(appt.ConfirmedDefNum, false, new DefX() { ItemColor = System.Drawing.Color.White.ToArgb() }).ItemColor);
					timeSlotToAdd = new AppointmentTimeSlot() {
						ApptCur = appt,
						ListDisplayItems = appt.ListApptViewDisplayItems,
						ApptColor = apptColor,
						ConfirmedColor = confirmedColor,
						SelectApptCommand = SelectApptCommand,
						OpCur = CacheManager.Inst.OperatoryCache.GetOneByPK(opNum)
					};
				}
				else if (x.Tag is BlockoutX blockout) {
					timeSlotToAdd = new BlockoutTimeSlot() {
						BlockoutCur = blockout,
						TimeIncrementAmt = CacheManager.Inst.MobileCacheX.AppointmentTimeIncrement,
						OpCur = CacheManager.Inst.OperatoryCache.GetOneByPK(opNum),
						ListEmptyTimeSlots = (blockout.DoNotSchedule ? null : TimeSlotBindable.CreateEmptyTimeSlots(blockout.StartDateTime, blockout.EndDateTime, opNum, ShowTimeSlotsCommand))
					};
				}
				else {
					throw new ApplicationException($"Unknown type: {x.Tag?.GetType()?.Name} in MakeTimeSlotsForDay.");
				}

				// The strict comparison means an item starting exactly at the previous end is not
				// treated as overlapping.
				if (lastEndTime > x.StartTime) {//Overlap.
					listMultiTimeSlots.Add(timeSlotToAdd);
					lastEndTime = lastEndTime > timeSlotToAdd.EndTime ? lastEndTime : timeSlotToAdd.EndTime;
					continue;
				}
				else {
					if (!listMultiTimeSlots.IsNullOrEmpty()) {
						MakeMultiTimeSlotIfNeeded();
					}
					listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, x.StartTime, opNum, ShowTimeSlotsCommand));
					listTimeSlots.Add(timeSlotToAdd);
					lastEndTime = (lastEndTime > timeSlotToAdd.EndTime ? lastEndTime : timeSlotToAdd.EndTime);
				}
			}
			if (!listMultiTimeSlots.IsNullOrEmpty()) {
				MakeMultiTimeSlotIfNeeded();
			}
			// Empty slots fill the rest of the day up to the next midnight.
			listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, DateCur.Date.AddDays(1), opNum, ShowTimeSlotsCommand));

			if (SelectedAppt != null) {
				//Update the current selected appointment when the tray is already open. This keeps the tray on screen when appointments are refreshed.
				AppointmentTimeSlot selectedApptInOp = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(listTimeSlots).FirstOrDefault(x => x.ApptCur.AptNum == SelectedAppt.ApptCur.AptNum);
				if (selectedApptInOp != null) {
					SelectedAppt = selectedApptInOp;
				}
			}
			// Assigned last so the operatory receives the complete list in one change.
			opVM.ListTimeSlots = listTimeSlots;
		}

		#endregion

		public override async Task OnTabPressed() {
			if (!IsFullRefreshing) {
				await SetAppointments();
			}
		}

		/// <summary>
		/// Operatory changes force a full reload and end here. Definition or mobile cache changes
		/// only require a color and increment rebuild, and an appointment signal is applied from
		/// its payload before that rebuild.
		/// </summary>
		public override async Task HandleSignals() {
			bool recreateTimeSlots = false;
			if (CacheManager.Inst.LastSignalResult.MobileCache != null) {
				RaisePropertyChanged(() => AppointmentTimeIncrement);
				recreateTimeSlots = true;
			}
			
			SignalX apptSignal = null;
			if (!CacheManager.Inst.OperatoryCache.ListModifiedPKs.IsNullOrEmpty()) {
				InitOperatories();
				if (!HasOps) {
					return;
				}
				await SetAppointments();
				return;
			}
			if (!CacheManager.Inst.DefCache.ListModifiedPKs.IsNullOrEmpty()) {
				recreateTimeSlots = true;
			}
			apptSignal = CacheManager.Inst.LastSignalResult.ListSignalXs.FirstOrDefault(x => x.SignalType == SignalType.SignalsAppt);
			if (apptSignal == null || !HasOps) {
				if (recreateTimeSlots) {
					RecreateTimeSlotBindables();
				}
				return;
			}
			await SetAppointments(apptSignal);
			if (recreateTimeSlots) {
				RecreateTimeSlotBindables();
			}
		}
		/// <summary>
		/// Priority: a nonzero color override, then the third UnschedList definition's color for
		/// unscheduled-list appointments, then the hygienist's color for hygiene appointments, then
		/// the provider's color, else white.
		/// </summary>
		static Color getColorForAppt(AppointmentX appt) {
			if (appt.ColorOverride != 0) {
				return (Color)System.Drawing.Color.FromArgb(appt.ColorOverride);
			}
			List<DefX> listDefsUnscheduledList = CacheManager.Inst.DefCache.GetAllForCategory(DefCat.UnschedList);
			if (!listDefsUnscheduledList.IsNullOrEmpty() && listDefsUnscheduledList.Count > 2 && appt.Status == AptStatus.UnschedList) {
				return (Color)System.Drawing.Color.FromArgb(listDefsUnscheduledList[2].ItemColor);
			}
			ProviderX provHyg = CacheManager.Inst.ProvCache.GetWhere(x => x.ProvNum == appt.HygNum).FirstOrDefault();
			if (appt.IsHygiene && provHyg != null) {
				return (Color)System.Drawing.Color.FromArgb(provHyg.ProvColor);
			}
			ProviderX provCur = CacheManager.Inst.ProvCache.GetWhere(x => x.ProvNum == appt.ProvNum).FirstOrDefault();
			return (provCur == null) ? Color.White : (Color)System.Drawing.Color.FromArgb(provCur.ProvColor);
		}
	}
}
