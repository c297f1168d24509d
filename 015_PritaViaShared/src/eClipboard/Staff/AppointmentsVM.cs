using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	// Top Level: Tab
	[XamPage(5, false)]
	public class AppointmentsVM:ViewModelBase
	{

		#region Fields
		/// <summary>Caching used to track the class across navigation</summary>
		public static AppointmentsVM Inst { get; private set; } = null;

		/// <summary>Returns true if Appointment Signaling is turned on and we have not recently left the Appointments page.</summary>
		public bool IsAppointmentSignalingOn { get { return !IsFullRefreshing && DateTime.Now.Subtract(_lastTimeVMActive).TotalMinutes < 1; } }

		/// <summary>This is master role for appointment refreshes. This makes sure we do not have two refreshes running at once and also makes sure that signaled updates don't run over a full refresh.</summary>
		[ODBindableProperty(nameof(IsFullRefreshing))]
		DateTime _lastTimeFullRefreshStarted
		{
			get { return GetBindableProperty(() => _lastTimeFullRefreshStarted, DateTime.MinValue); }
			set { SetBindableProperty(() => _lastTimeFullRefreshStarted, value); }
		}

		/// <summary>The result of the last full appointment refresh from the web, updated by signaled refreshes.</summary>
		Tuple<DateTime, List<AppointmentModuleDataX>> _webResults;
		#endregion


		public bool IsFullRefreshing => _lastTimeFullRefreshStarted != DateTime.MinValue;


		public DateTime DateCur
		{
			get { return GetBindableProperty(() => DateCur, DateTime.MinValue); }
			set { SetBindableProperty(() => DateCur, value); }
		}

		[ODBindableProperty(nameof(HasOps))]
		public List<OperatoryVM> ListOperatories
		{
			get { return GetBindableProperty(() => ListOperatories, new List<OperatoryVM>()); }
			set { SetBindableProperty(() => ListOperatories, value); }
		}


		public int AppointmentTimeIncrement => Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement;


		public bool HasOps => !ListOperatories.IsNullOrEmpty();


		[ODBindableProperty(nameof(IsDatePickerButtonVisible), nameof(IsPinBoardButtonVisible))]
		public bool IsDatePickerShowing
		{
			get { return GetBindableProperty(() => IsDatePickerShowing, false); }
			set { SetBindableProperty(() => IsDatePickerShowing, value); }
		}
		
		public bool IsDatePickerButtonVisible => !IsDatePickerShowing && !IsPinboardVisable && !IsApptDragging;


		public bool IsPinBoardButtonVisible => (PinboardAppointments.Count > 0 || IsApptDragging) && !IsPinboardVisable && !IsDatePickerShowing;

		
		[ODBindableProperty(nameof(IsPinBoardButtonVisible), nameof(IsDatePickerButtonVisible))]
		public bool IsApptDragging
		{
			get { return GetBindableProperty(() => IsApptDragging, false); }
			set { SetBindableProperty(() => IsApptDragging, value); }
		}


		[ODBindableProperty(nameof(IsDatePickerButtonVisible), nameof(IsPinBoardButtonVisible))]
		public bool IsPinboardVisable
		{
			get { return GetBindableProperty(() => IsPinboardVisable, false); }
			set { SetBindableProperty(() => IsPinboardVisable, value); }
		}


		[ODBindableProperty(nameof(IsPinBoardButtonVisible))]
		public List<AppointmentTimeSlot> PinboardAppointments
		{
			get { return GetBindableProperty(() => PinboardAppointments, new List<AppointmentTimeSlot>()); }
			set { SetBindableProperty(() => PinboardAppointments, value); }
		}

		DateTime _lastTimeVMActive = DateTime.MinValue;

		/// <summary>Defines the timestamp of the last appointment refresh result.</summary>
		public DateTime LastSignalValidTime { get; private set; } = DateTime.MinValue;

		/// <summary>Stores the items of the current appointment view.</summary>
		public List<ApptViewItemVM> ListApptViewItems { get; set; } = new List<ApptViewItemVM>();

		public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();


		#region Constructors
		public AppointmentsVM()
		{
			Inst = this;

			DateCur = DateTime.Today;

			ListHours = new List<HoursBindable>();
			for (int i = 0; i < 24; i++)
			{
				ListHours.Add(new HoursBindable
				{
					HourText = (i % 12 == 0 ? "12" : (i % 12).ToString()) + (i > 11 ? "pm" : "am"),
				});
			}

			InitOperatories();

			// This runs every 5 seconds while this instance is Inst and stops once another
			// AppointmentsVM replaces it. It refreshes the active time only while signaling is
			// already on and this page is on top, so leaving the page turns signaling off within a
			// minute.
			Device.StartTimer(TimeSpan.FromSeconds(5), () =>
			{
				if (this != Inst)
					return false;

				if (IsAppointmentSignalingOn && NavigationManager.Inst.GetTopViewModel() == this)
				{
					_lastTimeVMActive = DateTime.Now;
				}
				return true;
			});

			// The default DateTime as the old date never matches DateCur, so the date check does
			// not skip the initial load.
			TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(new DateTime(), DateCur)));
		}
		#endregion Constructors


		#region Methods
		/// <summary>
		/// A full refresh runs here only when signaling is off, because while the page stays
		/// active, signals keep the schedule current. A refresh already in progress is never
		/// duplicated.
		/// </summary>
		public override async Task OnAppearing()
		{
			// Always refresh the page on screen switch, unless clock signaling is on.
			// When appt clock signaling is on, the only time we do need this, is when localy made changes are not signalled.
			if (!IsAppointmentSignalingOn && !IsFullRefreshing)
				await SetAppointments();
		}
		#endregion Methods


		#region Commands
		public IAsyncCommand<AppointmentTimeSlot> OpenApptCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => OpenApptCommand, async (apptTimeSlot) =>
				{
					Tuple<AppointmentX, PatientX> tupleAppt = null;
					if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Retrieving appointment...", async () => tupleAppt = await Injection.Resolve<IAppointments>().GetAppt(apptTimeSlot.ApptCur.AptNum, ListApptViewItems.FirstOrDefault()?.ApptViewItem.ApptViewNum ?? 0), (webEx) =>
					{
						return DisplayAlert("Retrieving Appointment Failed", "Could not establish a connection. Please try again.", "OK");
					}, (xamEx) =>
					{
						return DisplayAlert("Retrieving Appointment Failed", xamEx.Message, "OK");
					}, (ex) =>
					{
						return DisplayAlert("Retrieving Appointment Failed", "An unknown error has occurred while attempting to retrieve the appointment.", "OK");
					}))
						return;
					// A missing appointment or patient means the appointment no longer exists on
					// the server, so the day is reloaded instead of opening it.
					if (tupleAppt == null || tupleAppt.Item1 == null || tupleAppt.Item2 == null)//refresh appt, remove it if we can't find it on the other end
					{
						await SetAppointments();
						Injection.Resolve<IToast>().ShowToastError("Appointment is no longer available", ToastLength.Long);
						return;
					}
					await NavigationManager.Inst.PushAsync(new AppointmentViewPage(tupleAppt.Item1, tupleAppt.Item2));
					// The fetched copy replaces the slot's appointment after the page is pushed,
					// and all slots are rebuilt so they show it.
					apptTimeSlot.ApptCur = tupleAppt.Item1;
					RecreateTimeSlotBindables();
				});
			}
		}
		/// <summary>Used for handling navigation of next/previous day from the date picker.</summary>
		public IAsyncCommand<DateChangedEventArgs> DateChangedCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => DateChangedCommand, async (args) =>
				{
					// Same-day changes and schedules with no operatories do nothing. The picker
					// also stays open in those cases.
					if (args.OldDate.Date == args.NewDate.Date)
						return;
					if (!HasOps)
						return;
					await SetAppointments();
					IsDatePickerShowing = false;
				});
			}
		}
		public IAsyncCommand SwitchApptViewCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => SwitchApptViewCommand, async () =>
				{
					List<ApptViewX> aptViewList = new List<ApptViewX>();
					aptViewList.Add(new ApptViewX() { ApptViewNum = 0, Description = "None" });
					aptViewList.AddRange(Injection.ResolveCache<ApptViewCache>().GetWhere(x => x.ClinicNum == PreferenceXamCache.Inst.ClinicNum));
					ActionSheetResult<ApptViewX> res = await DisplayActionSheet("Select Appointment View", aptViewList, x => x.Description, null, "Cancel");
					// Picking the view already in use does nothing.
					if (res.IsCancelled || res.IsDeleted || res.Tag.ApptViewNum == PreferenceXamCache.Inst.ApptViewNum)
						return;

					await SwitchAppointmentView(res.Tag.ApptViewNum);
					await SetAppointments();
				});
			}
		}
		public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => AppointmentDropCommand, async (data) =>
				{
					//Call the ShowTimeSlots command.
					//Find out the available times, do not show any times that are occupied and cannot have a double booking.
					TaskEx.FireAndForget(async () =>
					{
						await ShowTimeSlotsCommand.ExecuteAsync(data);
						UpdatePinboardAppts(data.Appt);
					});
				});
			}
		}
		public IAsyncCommand<object> AppointmentPinDropCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => AppointmentPinDropCommand, async (obj) =>
				{
					var appt = obj as AppointmentTimeSlot;
					if (appt == null)
						return;
					// A new list is assigned instead of adding in place, so the property setter
					// raises the change that refreshes IsPinBoardButtonVisible.
					if (!PinboardAppointments.Contains(appt))
					{
						var list = new List<AppointmentTimeSlot>();
						list.AddRange(PinboardAppointments);
						list.Add(appt);
						PinboardAppointments = list;
					}
				});
			}
		}
		public IAsyncCommand<object> AppointmentTrashDropCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => AppointmentTrashDropCommand, async (obj) =>
				{
					var appt = obj as AppointmentTimeSlot;
					if (appt == null)
						return;
					if (!await DisplayOkCancel("Delete Appointment", "Delete appointment scheduled for " + appt.ApptCur.AptDateTime.ToString("h:mmtt") + "?"))
						return;
					if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting appointment...", async () =>
					{
						await Injection.Resolve<IAppointments>().DeleteAppt(appt.ApptCur.AptNum);
					}, (webEx) =>
					{
						return DisplayAlert("Delete Failed", "Could not establish a connection. Please try again.", "OK");
					}, (xamEx) =>
					{
						return DisplayAlert("Delete Failed", xamEx.Message, "OK"); ;
					}, (ex) =>
					{
						return DisplayAlert("Delete Failed", "An unknown error has occurred while attempting to delete the appointment.", "OK"); ;
					}))
						return;

					UpdatePinboardAppts(appt);
					foreach (OperatoryVM op in ListOperatories)
					{
						// The deleted appointment is matched by AptNum, so any instance of it is
						// removed from each operatory's rebuild.
						MakeTimeSlotBindables(op, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(op.ListTimeSlots).FindAll(x => x.ApptCur.AptNum != appt.ApptCur.AptNum).Select(x => x.ApptCur).ToList());
					}
				});
			}
		}
		public IAsyncCommand AppointmentDragStartCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => AppointmentDragStartCommand, async () =>
				{
					IsApptDragging = true;
					IsPinboardVisable = false;
				});
			}
		}
		public IAsyncCommand AppointmentDragCompletedCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => AppointmentDragCompletedCommand, async () =>
				{
					IsApptDragging = false;
				});
			}
		}
		public IAsyncCommand TogglePinboard
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => TogglePinboard, async () =>
				{
					IsPinboardVisable = !IsPinboardVisable;
				});
			}
		}
		public IAsyncCommand ClearPinboard
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => ClearPinboard, async () =>
				{
					PinboardAppointments = new List<AppointmentTimeSlot>();
					IsPinboardVisable = false;
				});
			}
		}
		public IAsyncCommand<AppointmentDragDropData> ShowTimeSlotsCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => ShowTimeSlotsCommand, async (dragDropData) =>
				{
					// Drops are ignored while a full refresh owns the schedule, since the slots
					// are about to be rebuilt.
					if (IsFullRefreshing)
						return;
					EmptyTimeSlot emptyTimeSlot = dragDropData.EmptyTimeSlotTarget;
					List<DateTime> dateTimeTimeSlots = new List<DateTime>();
					OperatoryVM opTarget = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == emptyTimeSlot.OpCur.OperatoryNum);
					string noTimePopUpMsg = "";
					if (dragDropData.Appt != null)//This only applies if it's a move.
					{
						// The other appointments in the target operatory that start after this
						// empty slot. The earliest of them is the hard stop the moved appointment
						// must not run past.
						List<AppointmentX> listOtherAppts = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).FindAll(x => x.ApptCur.AptNum != dragDropData.Appt.ApptCur.AptNum && x.ApptCur.AptDateTime > emptyTimeSlot.StartTime).Select(x => x.ApptCur).ToList();
						DateTime minTimeDisallowed = DateTime.MaxValue;
						if (!listOtherAppts.IsNullOrEmpty())
							minTimeDisallowed = listOtherAppts.Min(x => x.AptDateTime);
						// Whole increments in the empty range. For example, 9:00 to 10:00 with a
						// 10 minute increment gives 6 start times, from 9:00 to 9:50.
						int NumTimeSlots = (int)(emptyTimeSlot.EndTime - emptyTimeSlot.StartTime).TotalMinutes / emptyTimeSlot.TimeIncrementAmt;
						for (int i = 0; i < NumTimeSlots; i++)
						{
							DateTime potentialDateTime = emptyTimeSlot.StartTime.AddMinutes(emptyTimeSlot.TimeIncrementAmt * i);
							// Pattern length times 5 gives the appointment's minutes. A start is
							// offered only if the appointment ends by the next appointment, and
							// the list stops at the first start that would overlap.
							if (potentialDateTime.AddMinutes(dragDropData.Appt.ApptCur.Pattern.Length * 5) > minTimeDisallowed)//Don't allow past the first hard stop
								break;
							dateTimeTimeSlots.Add(potentialDateTime);
						}
						noTimePopUpMsg = "This would create a double booking, use the main program to perform this action.";
					}
					else
					{
						int NumTimeSlots = (int)(emptyTimeSlot.EndTime - emptyTimeSlot.StartTime).TotalMinutes / emptyTimeSlot.TimeIncrementAmt;
						for (int i = 0; i < NumTimeSlots; i++)
						{
							DateTime potentialDateTime = emptyTimeSlot.StartTime.AddMinutes(emptyTimeSlot.TimeIncrementAmt * i);
							dateTimeTimeSlots.Add(potentialDateTime);
						}
						noTimePopUpMsg = "No available time slots.";
					}
					if (dateTimeTimeSlots.Count == 0)
					{
						await DisplayAlert("No time slots available", noTimePopUpMsg, "OK");
						return;
					}

					ActionSheetResult<DateTime> res = await DisplayActionSheet(emptyTimeSlot.DateHeader, dateTimeTimeSlots, dateTime => dateTime.ToShortTimeString(), null, "Cancel");
					if (res.IsCancelled)
						return;
					if (dragDropData.Appt != null)
					{
						AppointmentX apptMoved = null;
						if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Moving appointment...", async () =>
						{
							//Move appt
							apptMoved = await Injection.Resolve<IAppointments>().MoveAppt(dragDropData.Appt.ApptCur, res.Tag, opTarget.Operatory.OperatoryNum);
						}, (webEx) =>
						{
							return DisplayAlert("Move Failed", "Could not establish a connection. Please try again.", "OK");
						}, (xamEx) =>
						{
							return DisplayAlert("Move Failed", xamEx.Message, "OK"); ;
						}, (ex) =>
						{
							return DisplayAlert("Move Failed", "An unknown error has occurred while attempting to move the appointment.", "OK"); ;
						}))
							return;

						//Update local copy before resfreshing
						OperatoryVM opSource = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == dragDropData.Appt.OpCur.OperatoryNum);
						// Both flags are computed before CopyTo overwrites the dragged
						// appointment's old date and operatory with the moved values.
						bool IsDifferentOp = apptMoved.OperatoryNum != opSource.Operatory.OperatoryNum;
						bool IsDifferentDay = apptMoved.AptDateTime.Date != dragDropData.Appt.ApptCur.AptDateTime.Date;
						// The move result is copied into the existing appointment object, so the
						// pinboard and slot view models that hold it see the new values.
						apptMoved.CopyTo(dragDropData.Appt.ApptCur);
						List<AppointmentX> listSourceApptsAfterMove = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opSource.ListTimeSlots).Select(x => x.ApptCur).ToList();
						// On a change of operatory the appointment leaves the source list. A
						// same-operatory day change adds apptMoved to the list.
						if (IsDifferentOp)
							listSourceApptsAfterMove.RemoveAll(x => x.AptNum == apptMoved.AptNum);
						else if (IsDifferentDay)
							listSourceApptsAfterMove.Add(apptMoved);
						MakeTimeSlotBindables(opSource, listSourceApptsAfterMove);//Refresh source op
						if (IsDifferentOp)//Do not refresh target op if it's not different
						{
							var ApptsForTargetOp = TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).ToList().Union(apptMoved.SingleItemToList()).ToList();
							MakeTimeSlotBindables(opTarget, ApptsForTargetOp);//Refresh target op
						}
					}
					else//Make new appt
					{
						if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Creating new appointment...", async () =>
						{
							emptyTimeSlot.ApptCur = await Injection.Resolve<IAppointments>().MakeNewAppt(null, res.Tag, opTarget.Operatory.OperatoryNum, PreferenceXamCache.Inst.ClinicNum);
						}, (webEx) =>
						{
							return DisplayAlert("New Appointment Failed", "Could not establish a connection. Please try again.", "OK");
						}, (xamEx) =>
						{
							return DisplayAlert("New Appointment Failed", xamEx.Message, "OK"); ;
						}, (ex) =>
						{
							return DisplayAlert("New Appointment Failed", "An unknown error has occurred while attempting to load the appointment.", "OK"); ;
						}))
							return;

						await NavigationManager.Inst.PushAsync(new AppointmentViewPage(emptyTimeSlot.ApptCur, null));
						// The new appointment is added to the target operatory only if the server
						// assigned an AptNum and it is not already shown there.
						if (emptyTimeSlot.ApptCur.AptNum != 0
							&& !TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Any(x => x.ApptCur.AptNum == emptyTimeSlot.ApptCur.AptNum))
							MakeTimeSlotBindables(opTarget, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(opTarget.ListTimeSlots).Select(x => x.ApptCur).ToList().Union(new AppointmentX[] { emptyTimeSlot.ApptCur }).ToList());
					}
				});
			}
		}
		public IAsyncCommand ToggleDatePicker
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => ToggleDatePicker, async () =>
				{
					IsDatePickerShowing = !IsDatePickerShowing;
				});
			}
		}
		public IAsyncCommand Refresh
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => Refresh, async () =>
				{
					await SetAppointments();
				});
			}
		}
		/// <summary>Used to open the summary of an operatory.</summary>
		public IAsyncCommand<OperatoryVM> OpenOperatorySummary
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => OpenOperatorySummary, async (op) =>
				{
					await ViewManager.ShowOperatoryPreview(Inst, op, DateCur);
				});
			}
		}
		/// <summary>Used to go back a day on the calendar.</summary>
		public IAsyncCommand DecrementDate
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => DecrementDate, async () =>
				{
					await ShowLoadingPage("Loading...");
					DateCur = DateCur.AddDays(-1);
					// The old date is passed as the default DateTime, so the same-date check in
					// DateChangedCommand does not skip this reload.
					TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(new DateTime(), DateCur)));
					await HideLoadingPage();
				});
			}
		}
		/// <summary>Used to go forward a day on the calendar.</summary>
		public IAsyncCommand IncrementDate
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => IncrementDate, async () =>
				{
					await ShowLoadingPage("Loading...");
					DateCur = DateCur.AddDays(1);
					TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(new DateTime(), DateCur)));
					await HideLoadingPage();
				});
			}
		}
		/// <summary>Used to reset to the current day on the calendar.</summary>
		public IAsyncCommand GoToToday
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => GoToToday, async () =>
				{
					await ShowLoadingPage("Loading...");
					DateCur = DateTime.Today;
					TaskEx.FireAndForget(DateChangedCommand.ExecuteAsync(new DateChangedEventArgs(new DateTime(), DateCur)));
					await HideLoadingPage();
				});
			}
		}
		#endregion Commands

		#region Helper Methods
		public async Task InitRefresh()
		{
			InitOperatories();
			RefreshTimeSlotsAndOps();
		}
		private void InitOperatories()
		{
			ApptViewX apptView = null;
			try
			{
				apptView = Injection.ResolveCache<ApptViewCache>().GetOneByPK(PreferenceXamCache.Inst.ApptViewNum, true, null);
			}
			catch { }
			// With no view, or view 0, every operatory is shown, limited to the current clinic
			// when clinics are enabled. Otherwise the operatories are the distinct nonzero OpNums
			// of the view's items, excluding hidden ones.
			if (apptView == null || apptView.ApptViewNum == 0)
			{
				ListApptViewItems = new List<ApptViewItemVM>();
				ListOperatories = Injection.ResolveCache<OperatoryCache>().GetOperatories(false).Where(x => !Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled || x.ClinicNum == PreferenceXamCache.Inst.ClinicNum).Select(x => new OperatoryVM { Operatory = x, ListHours = ListHours }).ToList();
			}
			else
			{
				ListApptViewItems = Injection.ResolveCache<ApptViewItemCache>().GetWhere(x => x.ApptViewNum == apptView.ApptViewNum)?.Select(y => new ApptViewItemVM() { ApptViewItem = y }).ToList();
				List<long> listOpNumsForView = ListApptViewItems.Where(x => x.ApptViewItem.OpNum != 0).Select(x => x.ApptViewItem.OpNum).Distinct().ToList();
				ListOperatories = Injection.ResolveCache<OperatoryCache>().GetWhere(x => !x.IsHidden && x.OperatoryNum.In(listOpNumsForView)).Select(y => new OperatoryVM { Operatory = y, ListHours = ListHours }).ToList();
			}
			// New operatory view models start with empty days until the next refresh fills them.
			ClearTimeSlotBindables();
		}
		/// <summary>This call is used ONLY for the initial refresh and on context changes. Signaled refreshes act as another call.</summary>
		/// <param name="apptSignal">When not null, it means the page is refreshing off a signal, and will refresh all signaled operatories and remove those that are missing.</param>
		private async Task SetAppointments(SignalX apptSignal = null)
		{
			// With no operatories shown, nothing is fetched and IsFullRefreshing is left
			// untouched.
			if (!HasOps)
				return;
			//If a full refresh is requested start, exit if we're full refreshing or get the time stamp we're going to refresh off of.
			//If signaled refresh has happened while we're full refreshing, don't bother with the signal work, that's a waste of time.
			if (apptSignal != null && IsFullRefreshing)
				return;

			if (apptSignal == null)
			{
				//If workload isn't too high, update the last _timeLastRefreshed so signaled refreshes call the WM with the most recent data.
				//This is to prevent missing appts from servers that have to spin up new service instances during a page execution.
				DateTime timeLastRefreshed = DateTime.Now;
				// The start time doubles as an ownership token for the master role. A later full
				// refresh overwrites it, and the comparisons after the web call use it to tell
				// whether this run is still the newest.
				_lastTimeFullRefreshStarted = timeLastRefreshed;// Divert to work off a different variable to prevent client-server postback locking.
				ClearTimeSlotBindables();
				if (!await ConnectionManager.Inst.RunWebMethod(async () =>
				{
					_webResults = await Injection.Resolve<IAppointments>().GetApptsForDateRange(DateCur, DateCur, PreferenceXamCache.Inst.ClinicNum.SingleItemToList(), PreferenceXamCache.Inst.ApptViewNum);
				}, webEx =>
				{
					return DisplayAlert("Error", "Could not establish a connection. Please check your internet and try again.", "OK");
				}, xamEx =>
				{
					return DisplayAlert("Error", xamEx.Message, "OK");
				}, ex =>
				{
					return DisplayAlert("Error", "An unknown error occurred. Please try again.", "OK");
				}, true))
				{
					// Release the master role only if no newer full refresh has claimed it.
					// Otherwise that newer run's flag would be cleared while it is still in
					// flight.
					if (timeLastRefreshed == _lastTimeFullRefreshStarted)//If there were no new appt refreshes off the signals, accept the time, otherwise, throw it out.
						_lastTimeFullRefreshStarted = DateTime.MinValue;//if we exited out, make sure the lastTimeFullRefresh resets the master role.
					return;
				}
				_lastTimeVMActive = DateTime.Now;
				// A newer full refresh started while this call awaited the web, so its results
				// win. This run leaves _webResults to it and does not touch the time slots or the
				// flag.
				if (_lastTimeFullRefreshStarted != timeLastRefreshed)//If a new refresh started, return out of the refresh, so the most up to date RT is used.
					return;
			}
			else//This is a signaled refresh, must apply the signal to the last full refresh result from the web.
			{
				if (_webResults != null)
				{
					// ExtraTag is cast to the same tuple shape as a full refresh result. Each item
					// carries the current appointments of one signaled operatory.
					foreach (AppointmentModuleDataX apptData in ((Tuple<DateTime, List<AppointmentModuleDataX>>)apptSignal.ExtraTag).Item2)//For each operatory appt signal.
					{
						// An operatory named in the signal but missing from the last full result
						// gets an empty entry for DateCur, so the lookup on the next line never
						// returns null.
						if (!_webResults.Item2.Any(x => x.OpNum == apptData.OpNum))//Make sure that our web request has the operatory, in case webbing is slow, and new operatories exist
							_webResults.Item2.Add(new AppointmentModuleDataX() { ApptDate = DateCur, ListAppointments = new List<AppointmentX>(), ListBlockouts = new List<BlockoutX>(), OpNum = apptData.OpNum });

						AppointmentModuleDataX opt = _webResults.Item2.FirstOrDefault(x => x.OpNum == apptData.OpNum);//The web service operatory results

						// AptNums that are in the signal and already known in this operatory.
						// Signal appointments not found here are the ones that moved in from
						// elsewhere or are new.
						List<long> listUpdatedAptNums = apptData.ListAppointments.SelectMany(signalAppt => opt.ListAppointments.FindAll(localAppt => localAppt.AptNum == signalAppt.AptNum)).Select(x => x.AptNum).ToList();
						List<AppointmentX> listApptsToBeUpdated = apptData.ListAppointments.FindAll(x => listUpdatedAptNums.Contains(x.AptNum));
						List<AppointmentX> listApptsToBeRemoved = apptData.ListAppointments.FindAll(x => !listUpdatedAptNums.Contains(x.AptNum));
						//Remove updated appts from the src op, then append them in, using the signal info.
						opt.ListAppointments.RemoveAll(x => listUpdatedAptNums.Contains(x.AptNum));
						opt.ListAppointments.AddRange(listApptsToBeUpdated);
						opt.ListAppointments.AddRange(listApptsToBeRemoved);

						// Every AptNum touched by this signal entry. Only the first other
						// operatory holding any of them is purged, so each appointment ends up in
						// a single operatory.
						List<long> listAllAptNums = listApptsToBeRemoved.Select(x => x.AptNum).Union(listUpdatedAptNums).ToList();//All manipulated appts in case there's a lag computing update lists, used in-case an appt was moved twice off the same signal
						AppointmentModuleDataX oppToRemoveApptsFrom = _webResults.Item2.FirstOrDefault(x => x.OpNum != apptData.OpNum && x.ListAppointments.Any(y => listAllAptNums.Contains(y.AptNum)));
						if (oppToRemoveApptsFrom != null)
							oppToRemoveApptsFrom.ListAppointments.RemoveAll(x => listAllAptNums.Contains(x.AptNum));
						// After the merge this operatory keeps only appointments named in the
						// signal. Anything absent from the signal entry is dropped.
						opt.ListAppointments.RemoveAll(x => !listAllAptNums.Contains(x.AptNum));//Slated for more testing, but shouldn't make due to the above lines
					}
				}
				else//This means that there was no previous refresh to work off of, there is no timezone lock issue
				{
					//We don't need to run a full Web refresh as that call has more up to date data, just set the web results
					_webResults = (Tuple<DateTime, List<AppointmentModuleDataX>>)apptSignal.ExtraTag;
				}
			}

			// Reached by a full refresh that still owns the master role, or by any signaled
			// refresh. Both clear the flag after rebuilding the slots.
			LastSignalValidTime = _webResults.Item1;
			RefreshTimeSlotsAndOps();
			_lastTimeFullRefreshStarted = DateTime.MinValue;
		}
		/// <summary>Creates the list of the associated time slots for each shown op from the last web results.</summary>
		private void RefreshTimeSlotsAndOps()
		{
			if (_webResults == null)
				return;
			//Recreate time slot bindables and the order list
			foreach (AppointmentModuleDataX opDate in _webResults.Item2)
			{
				//Only refresh this op if it's the current day, this also prevents issues like webservice ops being refreshed greatly after the user already moved dates.
				//Impossible to provide both more signal work and a clean catch of dates like this with the current API.
				if (opDate.ApptDate != DateCur)
					continue;
				OperatoryVM op = ListOperatories.FirstOrDefault(x => x.Operatory.OperatoryNum == opDate.OpNum);
				// Operatories outside the current view are ignored even when the web result
				// contains them.
				if (op != null)
					MakeTimeSlotBindables(op, opDate.ListAppointments, opDate.ListBlockouts);
			}
		}
		private void RecreateTimeSlotBindables()
		{
			foreach (OperatoryVM op in ListOperatories)
			{
				//This strips out all child appt viewmodels from the timeslots, and creates new timeslots.
				MakeTimeSlotBindables(op, TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(op.ListTimeSlots).Select(x => x.ApptCur).ToList());
			}
		}
		private void ClearTimeSlotBindables()
		{
			foreach (OperatoryVM vm in ListOperatories)
			{
				MakeTimeSlotBindables(vm, new List<AppointmentX>(), new List<BlockoutX>());
			}
		}
		/// <summary> Appts must be in order by time!</summary>
		private void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts)
		{
			MakeTimeSlotBindables(opVM, listAppts, TimeSlotBindable.GetAllBlockoutTimeSlotsFromList(opVM.ListTimeSlots).Select(x => x.BlockoutCur).ToList());
		}
		/// <summary> Appts must be in order by time!</summary>
		private void MakeTimeSlotBindables(OperatoryVM opVM, List<AppointmentX> listAppts, List<BlockoutX> listBlockouts)
		{
			Color getColorForAppt(AppointmentX appt)
			{
				// Precedence is an explicit override, then appointment color definition index 2
				// for scheduled appointments, then the hygienist color for hygiene appointments,
				// then the provider color, and white when no provider matches.
				if (appt.ColorOverride != 0) return (Color)System.Drawing.Color.FromArgb(appt.ColorOverride);

				List<DefX> defs = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.AppointmentColors);
				if (!defs.IsNullOrEmpty() && defs.Count > 2 && appt.Status == AptStatus.Scheduled)
				{
					return (Color)System.Drawing.Color.FromArgb(defs[2].ItemColor);
				}

				ProviderX opAppt = Injection.ResolveCache<ProviderCache>().GetWhere(x => x.ProvNum == appt.HygNum).FirstOrDefault();
				if (appt.IsHygiene && opAppt != null)
				{
					return (Color)System.Drawing.Color.FromArgb(opAppt.ProvColor);
				}

				ProviderX provAppt = Injection.ResolveCache<ProviderCache>().GetWhere(x => x.ProvNum == appt.ProvNum).FirstOrDefault();

				if (provAppt == null)
				{
					return Color.White;
				}
				return (Color)System.Drawing.Color.FromArgb(provAppt.ProvColor);
			}

			long opNum = opVM.Operatory.OperatoryNum;
			// Starts at midnight of DateCur, so empty slots cover the day from 00:00 when the
			// first item starts later.
			DateTime lastEndTime = DateCur.Date;//Represents the last end time datetime, or the last end time in the combined multi item
			List<TimeSlotBindable> listTimeSlots = new List<TimeSlotBindable>();

			//This section is used for combining complex timestamp states from blockouts and overlapping appointments.
			var listAppointmentTimeSlotsAndBlockouts = listAppts.Select(x => new { Tag = x as object, StartTime = x.AptDateTime, PriKey = x.AptNum })
				.Union(listBlockouts.Select(x => new { Tag = x as object, StartTime = x.StartDateTime, PriKey = (long)0 }))
				.OrderBy(x => x.StartTime).ThenBy(x => x.PriKey);

			List<TimeSlotBindable> listMultiTimeSlots = new List<TimeSlotBindable>();
			// Moves the last standalone slot into the pending overlap group and replaces it with
			// one MultiTimeSlot. lastEndTime grows to the group's end, and the group list is
			// reset.
			Action CreateMultiTimeSlot = () =>
			{
				//Wrap the multi time slot in an object.
				listMultiTimeSlots.Add(listTimeSlots[listTimeSlots.Count - 1]);
				listTimeSlots.RemoveAt(listTimeSlots.Count - 1);
				MultiTimeSlot multiTimeSlot = new MultiTimeSlot(listMultiTimeSlots, opNum);
				listTimeSlots.Add(multiTimeSlot);

				lastEndTime = lastEndTime > multiTimeSlot.EndTime ? lastEndTime : multiTimeSlot.EndTime;
				listMultiTimeSlots = new List<TimeSlotBindable>();
			};

			foreach (var apptOrBlockout in listAppointmentTimeSlotsAndBlockouts)//no blockout and no appt = empty
			{
				TimeSlotBindable sloter = null;
				AppointmentX appt = (apptOrBlockout.Tag as AppointmentX);
				if (appt != null)
				{
					// When the confirmation definition is not cached, the fallback definition
					// gives white.
					Color confirmColor = (Color)System.Drawing.Color.FromArgb(Injection.ResolveCache<DefCache>().GetOneByPK(appt.ConfirmedDefNum, false, new DefX() { ItemColor = System.Drawing.Color.White.ToArgb() }).ItemColor);
					sloter = new AppointmentTimeSlot()
					{
						ApptCur = appt,
						ListDisplayItems = appt.ListApptViewDisplayItems,
						ApptColor = getColorForAppt(appt),
						ConfirmedColor = confirmColor,
						SelectApptCommand = OpenApptCommand,
						OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum, true, null),
					};
				}
				else
				{
					BlockoutX blockout = (apptOrBlockout.Tag as BlockoutX);
					if (blockout != null)
					{
						sloter = new BlockoutTimeSlot()
						{
							BlockoutCur = blockout,
							TimeIncrementAmt = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement,
							OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum, true, null),
							ListEmptyTimeSlots = blockout.DoNotSchedule ? null : TimeSlotBindable.CreateEmptyTimeSlots(blockout.StartDateTime, blockout.EndDateTime, opNum, ShowTimeSlotsCommand),
						};
					}
					else
						throw new ApplicationException("Unknown type: " + apptOrBlockout.Tag?.GetType()?.Name + " in MakeTimeSlotsForDay.");
				}
				// An item that starts before the running end time overlaps. For example, an
				// appointment from 9:00 to 10:00 followed by one at 9:30 both go into one
				// MultiTimeSlot, and lastEndTime stays the later end.
				if (lastEndTime > apptOrBlockout.StartTime)//Part of the last combined set.
				{
					listMultiTimeSlots.Add(sloter);
					lastEndTime = lastEndTime > sloter.EndTime ? lastEndTime : sloter.EndTime;
				}
				else//encountered a non combined time slot
				{
					// The first non-overlapping item closes any open overlap group before the
					// empty slots for the gap are added.
					if (!listMultiTimeSlots.IsNullOrEmpty())
						CreateMultiTimeSlot();
					//Add empty slots that would show up between the last slot's end time and the current slot's start time
					listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, apptOrBlockout.StartTime, opNum, ShowTimeSlotsCommand));
					listTimeSlots.Add(sloter);
					lastEndTime = lastEndTime > sloter.EndTime ? lastEndTime : sloter.EndTime;
				}
			}
			// Overlaps that run to the last item are never closed inside the loop, so they are
			// closed here.
			if (!listMultiTimeSlots.IsNullOrEmpty())//Account for the last one overlapping
				CreateMultiTimeSlot();
			//add extra empty time slots at the end of the day, if there are none, at least add one.
			listTimeSlots.AddRange(TimeSlotBindable.CreateEmptyTimeSlots(lastEndTime, DateCur.Date.AddDays(1), opNum, ShowTimeSlotsCommand));
			opVM.ListTimeSlots = listTimeSlots;
		}
		public async Task SwitchAppointmentView(long apptViewNum)
		{
			PreferenceXamCache.Inst.ApptViewNum = apptViewNum;
			await ShowLoadingPage("Switching appointment view...");
			try
			{
				// Inst is the page instance that the whole tab uses, which is why this does not
				// use this.
				await Inst.InitRefresh();
				NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
			}
			finally
			{
				await HideLoadingPage();
			}
		}
		public bool AptViewHasTargetAppt(AppointmentX apt)
		{
			return ListOperatories.Any(x => x.ListTimeSlots.Any(y => y.ApptCur?.AptNum == apt.AptNum));
		}
		private void UpdatePinboardAppts(AppointmentTimeSlot appt)
		{
			if (PinboardAppointments.Contains(appt))
			{
				// Copies the list for the same change notification. The pinboard closes once its
				// last appointment is removed.
				var list = new List<AppointmentTimeSlot>();
				list.AddRange(PinboardAppointments);
				list.Remove(appt);
				PinboardAppointments = list;
				if (PinboardAppointments.IsNullOrEmpty())
					IsPinboardVisable = false;
			}
		}
		#endregion Helper Methods


		#region Inherited
		public override async Task OnTabPressed()
		{
			if (!IsFullRefreshing)
				await SetAppointments();
		}
		public override async Task HandleSignals()
		{
			bool recreateTimeSlots = false;
			// A new mobile cache can change the time increment, so the binding is refreshed and
			// the slots are rebuilt.
			if (ODMCacheManager.Inst.LastSignalResult.MobileCache != null)//We only care if the mobile cache is not null, this means jobs after sign-on and clinic selection
			{
				RaisePropertyChanged(() => AppointmentTimeIncrement);
				recreateTimeSlots = true;
			}
			//We skip pulling all appts on signal, instead we grab all of the changed operatories in opsignal and update each one based off of the appt signal, since we can only have 5000 signals across any signal type, this would miss appt updates for large offices
			SignalX apptSignal = null;

			// Changed operatories rebuild the list and do a full reload. Any appointment signal in
			// the same batch is then covered by that reload.
			if (!Injection.ResolveCache<OperatoryCache>().ListModifiedPKs.IsNullOrEmpty())//If an operatory is different, refresh the whole list for concurrency sake.
			{
				InitOperatories();
				if (!HasOps)
					return;
				await SetAppointments();
				return;
			}
			if (!Injection.ResolveCache<DefCache>().ListModifiedPKs.IsNullOrEmpty())
			{
				recreateTimeSlots = true;
			}
			apptSignal = ODMCacheManager.Inst.LastSignalResult.ListSignalXs.FirstOrDefault(x => x.SignalType == SignalType.AppointmentModule);
			// Without an appointment signal, only the colors or increment change, so the existing
			// slots are rebuilt from what is already loaded.
			if (apptSignal == null || !HasOps)//Not only does this save work and memory, it actually stops the page recreation on idle pages, increasing overall concurrency
			{
				if (recreateTimeSlots)
					RecreateTimeSlotBindables();
				return;//Due to its simplicity, there's no need for all of the remaining logic.
			}
			//This will trigger a refresh off of the last full web refresh without doing a full refresh.
			await SetAppointments(apptSignal);
			if (recreateTimeSlots)
				RecreateTimeSlotBindables();
		}
		#endregion Inherited
	}
}
