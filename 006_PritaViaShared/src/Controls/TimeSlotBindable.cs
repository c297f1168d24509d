/*
 * Base for bindable schedule slots, each holding an appointment, an operatory and a start and end
 * time, plus static helpers that build and filter lists of slots. CreateEmptyTimeSlots splits a
 * span into EmptyTimeSlot pieces that end on hour boundaries, taking the operatory and time
 * increment from the shared CacheManager.Inst cache. The two filter methods flatten a mixed list,
 * reaching into MultiTimeSlot children, and keep only appointment slots or only blockout slots.
 */
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared.Controls
{
	public abstract class TimeSlotBindable : PritaVia.Base.ExtendedBindableObject
	{
		public AppointmentX ApptCur {get;set;}
		public virtual OperatoryX OpCur {get;set;}
		
		public virtual DateTime StartTime {get;set;}
		public virtual DateTime EndTime {get;set;}

		/// <summary>
		/// Fractional hours, for example 9:30 to 11:00 gives 1.5.
		/// </summary>
		public double TimeSlotLengthHours { get { return (this.EndTime-this.StartTime).TotalHours; } }

		public double HourHeight { get { return 70.0;} }

		public static List<EmptyTimeSlot> CreateEmptyTimeSlots(DateTime dateTimeStart,DateTime dateTimeEnd,long opNum, PritaVia.Base.IAsyncCommand<EmptyTimeSlot> showCommand=null) {
			List<EmptyTimeSlot> retVal=new List<EmptyTimeSlot>();
			// Returns an empty list when dateTimeStart is not before dateTimeEnd.
			while(dateTimeStart < dateTimeEnd) { 
				// Adding an hour and then subtracting the minutes lands on the next top of the
				// hour, for example 9:20 gives 10:20 and then 10:00. A start already on the hour,
				// such as 10:00, gets a full piece ending at 11:00.
				DateTime nextClosedTimeSpanTime=dateTimeStart.AddMinutes(60);
				nextClosedTimeSpanTime=nextClosedTimeSpanTime.AddMinutes(-nextClosedTimeSpanTime.Minute);
				// Rebuilding the value drops the seconds and ticks that AddMinutes leaves in
				// place, so every piece boundary falls exactly on the hour.
				nextClosedTimeSpanTime=new DateTime(nextClosedTimeSpanTime.Year,nextClosedTimeSpanTime.Month,nextClosedTimeSpanTime.Day,nextClosedTimeSpanTime.Hour,0,0);
				retVal.Add(new EmptyTimeSlot() { 
					ApptCur=new AppointmentX() { OperatoryNum=opNum, Operatory= PritaVia.Shared.MobileWeb.CacheManager.Inst.OperatoryCache.GetOneByPK(opNum) },
					StartTime=dateTimeStart,
					EndTime=nextClosedTimeSpanTime < dateTimeEnd ? nextClosedTimeSpanTime : dateTimeEnd,
					TimeIncrementAmt=PritaVia.Shared.MobileWeb.CacheManager.Inst.MobileCacheX.AppointmentTimeIncrement,
					ShowTimeSlotsCommand=showCommand
				});
				// Start moves to the hour boundary even when the piece was clipped to dateTimeEnd,
				// so the loop ends once that boundary reaches or passes the end.
				dateTimeStart=nextClosedTimeSpanTime;
			}
			return retVal;
		}

		#region Filtering SubList of TimeSlotBindable
		/// <summary>Returns a list of AppointmentTimeSlots from a single list of TimeSlotBindable.</summary>
		public static List<AppointmentTimeSlot> GetAllAppointmentTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots) {
			List<AppointmentTimeSlot> listTimeSlotsApptsOnly=listTimeSlots.FindAll(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();
			// Collects appointment slots held directly in MultiTimeSlot children and slots nested
			// one level deeper in the sub-lists of ApptMultiTimeSlot children.
			List<TimeSlotBindable> listTimeSlotsMultiApptOnly=listTimeSlots.FindAll(x => x is MultiTimeSlot)
				.SelectMany(x => ((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is AppointmentTimeSlot).Union(
				((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is ApptMultiTimeSlot).SelectMany(z => ((ApptMultiTimeSlot)z).ListApptsWithEmptyTimeSlots.SelectMany(a => a)).Where(a => a is AppointmentTimeSlot))).ToList();
			// Union drops repeats by the default equality comparer, so a slot found both at top
			// level and inside a multi slot appears once.
			return listTimeSlotsApptsOnly.Union(listTimeSlotsMultiApptOnly).Where(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();
		}

		/// <summary>Returns a list of BlockoutTimeSlots from a single list of TimeSlotBindable.</summary>
		public static List<BlockoutTimeSlot> GetAllBlockoutTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots) {
			List<BlockoutTimeSlot> listTimeSlotsBlockoutsOnly=listTimeSlots.FindAll(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot)x).ToList();
			// For blockouts, only the direct children of a MultiTimeSlot are searched; there are
			// no nested sub-lists.
			List<TimeSlotBindable> listTimeSlotsMultiBlockoutOnly=listTimeSlots.FindAll(x => x is MultiTimeSlot).SelectMany(x => 
				((MultiTimeSlot)x).ListTimeSlotBlockoutsWithEmptySpaces.FindAll(y => y is BlockoutTimeSlot)).ToList();
			return listTimeSlotsBlockoutsOnly.Union(listTimeSlotsMultiBlockoutOnly).Where(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot)x).ToList();
		}
		#endregion
	}
}
