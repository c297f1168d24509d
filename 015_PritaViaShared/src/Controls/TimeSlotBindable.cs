/*
 * Abstract base for schedule time slots that a view binds to: it holds an appointment, an
 * operatory and a start and end time. Its static helpers either split a time range into empty
 * slots that end on the hour, or flatten a slot list into only its appointment or blockout slots,
 * including those nested inside multi-slots.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared.Controls {
	public abstract class TimeSlotBindable : ExtendedBindableObject {
		public AppointmentX ApptCur { get ; set; }
		public virtual OperatoryX OpCur { get ; set; }
		public virtual DateTime StartTime { get ; set; }
		public virtual DateTime EndTime { get ; set; }
		/// <summary>
		/// Length in hours; for example, 9:00 to 10:30 gives 1.5.
		/// </summary>
		public double TimeSlotLengthHours { get {
				return (EndTime - StartTime).TotalHours;
			} }
		public double HourHeight { get {
				return 70.0;
			} }
		public static List<EmptyTimeSlot> CreateEmptyTimeSlots(DateTime dateTimeStart, DateTime dateTimeEnd,long opNum, IAsyncCommand<AppointmentDragDropData> showCommand=null) {
			List<EmptyTimeSlot> timeSlotsRange = new List<EmptyTimeSlot>();
			DateTime newEndDateTime;
			// Each pass starts where the last slot ended; if dateTimeStart is not before
			// dateTimeEnd, the list comes back empty.
			for (;dateTimeStart < dateTimeEnd;dateTimeStart= newEndDateTime) {
				// Rounds down to the next whole hour. For example, 9:20 becomes 10:20, then 10:00,
				// so the first slot is 9:20–10:00.
				newEndDateTime = dateTimeStart.AddMinutes(60.0);
				newEndDateTime = newEndDateTime.AddMinutes(-newEndDateTime.Minute);
				// Rebuilding the value also clears the seconds and smaller parts that subtracting
				// minutes leaves.
				newEndDateTime=new DateTime(newEndDateTime.Year,newEndDateTime.Month,newEndDateTime.Day,newEndDateTime.Hour,0,0);
				timeSlotsRange.Add(new EmptyTimeSlot() {
					ApptCur = new AppointmentX() {
						OperatoryNum = opNum,
						Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum)
					},
					StartTime = dateTimeStart,
					EndTime = (newEndDateTime < dateTimeEnd) ? newEndDateTime : dateTimeEnd,
					TimeIncrementAmt = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement,
					ShowTimeSlotsCommand = showCommand
				});
			}
			return timeSlotsRange;
		}
		public static List<AppointmentTimeSlot> GetAllAppointmentTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots) {
			
			List<AppointmentTimeSlot> listAppointmentTimeSlots = listTimeSlots
				.FindAll(x=> x is AppointmentTimeSlot)
				.Select(x => (AppointmentTimeSlot)x)
				.ToList();
			// Collects appointment slots held directly by multi-slots, plus those inside each
			// ApptMultiTimeSlot's nested lists.
			List<TimeSlotBindable> listAppointmentTimeSlotsMulti=listTimeSlots.FindAll(x=>x is MultiTimeSlot)
				.SelectMany(x=> ((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y=>y is AppointmentTimeSlot).Union(
			((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y=>y is ApptMultiTimeSlot)
			.SelectMany(z=>((ApptMultiTimeSlot)z).ListApptsWithEmptyTimeSlots
			.SelectMany(a=>a))
			.Where(a=>a is AppointmentTimeSlot))).ToList();
			// Union drops items that compare equal, so a slot found both at top level and nested
			// appears once.
			return listAppointmentTimeSlots.Union(listAppointmentTimeSlotsMulti)
				.Where(x => x is AppointmentTimeSlot)
				.Select(x => (AppointmentTimeSlot)x)
				.ToList();
		}
		public static List<BlockoutTimeSlot> GetAllBlockoutTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots) {
			List<BlockoutTimeSlot> listBlockoutTimeSlots = listTimeSlots
			.FindAll(x=> x is BlockoutTimeSlot)
			.Select(x => (BlockoutTimeSlot)x)
			.ToList();
			// Only direct blockout children of multi-slots are gathered here; there is no deeper
			// nesting step as for appointments.
			List<TimeSlotBindable> listBlockoutTimeSlotsMulti=listTimeSlots.FindAll(x=>x is MultiTimeSlot)
				.SelectMany(x=> ((MultiTimeSlot)x).ListTimeSlotBlockoutsWithEmptySpaces.FindAll(y=>y is BlockoutTimeSlot)).ToList();
			return listBlockoutTimeSlots.Union(listBlockoutTimeSlotsMulti)
				.Where(x => x is BlockoutTimeSlot)
				.Select(x => (BlockoutTimeSlot)x)
				.ToList();
		}
	}
}
