/*
 * Merges one operatory's appointments and blockouts into a single slot running from the earliest
 * start to the latest end. The constructor splits the input by type and builds two independent
 * ordered rows. Each row fills gaps with empty slots and collapses overlapping appointments into
 * one ApptMultiTimeSlot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	public class MultiTimeSlot : TimeSlotBindable
	{
		public List<TimeSlotBindable> ListTimeSlotBlockoutsWithEmptySpaces { get; set; }
		public List<TimeSlotBindable> ListTimeSlotApptsWithEmptySpaces { get; set; }

		public MultiTimeSlot(List<TimeSlotBindable> listApptsAndBlockouts,long opNum) : base()
		{
			OpCur = PritaVia.Shared.MobileWeb.CacheManager.Inst.OperatoryCache.GetOneByPK(opNum);
			// Min and Max need at least one slot; an empty list throws here.
			StartTime=listApptsAndBlockouts.Min(x => x.StartTime);
			EndTime = listApptsAndBlockouts.Max(x => x.EndTime);

			ListTimeSlotApptsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x=>x is AppointmentTimeSlot).ToList());
			ListTimeSlotBlockoutsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x => x is BlockoutTimeSlot).ToList());
		}

		private List<TimeSlotBindable> MakeBlockoutOrApptsAndEmptyTimeSlots(List<TimeSlotBindable> listTimeSlots)
		{
			List<TimeSlotBindable> retVal = new List<TimeSlotBindable>();
			DateTime lastEndTime = StartTime;

			List<TimeSlotBindable> listOverlappingAppts = new List<TimeSlotBindable>();
			// The first appointment of an overlap run is already the last item in retVal, so it is
			// moved into the group before the group becomes one merged slot and lastEndTime is
			// extended.
			void CreateApptMultiTimeSlot()
			{
				listOverlappingAppts.Add(retVal[retVal.Count - 1]);
				retVal.RemoveAt(retVal.Count - 1);
				ApptMultiTimeSlot newAppt = new ApptMultiTimeSlot(listOverlappingAppts,OpCur.OperatoryNum);
				retVal.Add(newAppt);
				lastEndTime = (lastEndTime > newAppt.EndTime) ? lastEndTime : newAppt.EndTime;
				listOverlappingAppts = new List<TimeSlotBindable>();
			}

			//Order by start time then by AptNum, a blockout has AptNum of null, null gets put last, we need to sort null first with a 0
			foreach (TimeSlotBindable timeSlotCur in listTimeSlots.OrderBy(x=>x.StartTime).ThenBy(x => (x is AppointmentTimeSlot) ? (x.ApptCur?.AptNum ?? 0) : 0))
			{
				// Only appointments merge; an overlapping blockout is added as is. E.g. 9:00–10:00
				// then 9:30–9:45: the second is grouped, lastEndTime stays 10:00, and the run is
				// flushed at the next non-overlapping slot.
				if (timeSlotCur is AppointmentTimeSlot newApptTimeSlot && lastEndTime > newApptTimeSlot.StartTime)
				{
					listOverlappingAppts.Add(timeSlotCur);
					lastEndTime = (lastEndTime > newApptTimeSlot.EndTime) ? lastEndTime : newApptTimeSlot.EndTime;
					continue;
				}
				else
				{
					if (!listOverlappingAppts.IsNullOrEmpty())
					{
						CreateApptMultiTimeSlot();
					}
				}
				
				retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, timeSlotCur.StartTime, OpCur.OperatoryNum, null));
				retVal.Add(timeSlotCur);
				lastEndTime = (lastEndTime > timeSlotCur.EndTime) ? lastEndTime : timeSlotCur.EndTime;
			}
			
			// Flushes a run still open after the last slot so it is merged before the trailing
			// empty span is added.
			if (!listOverlappingAppts.IsNullOrEmpty())
			{
				CreateApptMultiTimeSlot();
			}
			//Add last empty time slot if needed
			retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, EndTime, OpCur.OperatoryNum, null));
			return retVal;
		}
	}
}
