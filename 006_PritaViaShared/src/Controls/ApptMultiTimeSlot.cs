using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Shared.MobileWeb;
using RenneRen;
namespace PritaVia.Shared.Controls {
	///<summary>For a given patient, a collection of appointments and TimeSlots that DO NOT overlap in a single operatory.</summary>
	public class ApptMultiTimeSlot:TimeSlotBindable {
		public List<List<TimeSlotBindable>> ListApptsWithEmptyTimeSlots { get; set; }		
		public ApptMultiTimeSlot(List<TimeSlotBindable> listAppts,long opNum) {
			OpCur = CacheManager.Inst.OperatoryCache.GetOneByPK(opNum);
			//This method is responsible for setting the StartTime and EndTime of the object
			this.StartTime = listAppts.Min(x => x.StartTime);
			this.EndTime = listAppts.Max(x => x.EndTime);
			//Main method that adds the TimeSlots object
			ListApptsWithEmptyTimeSlots = CreateApptsAndEmptyTimeSlots(listAppts);
		}
		///<summary>Takes a list of non-conflicting appointments and inserts TimeSlots representing the blocked out space in the operatory that is not assigned to an appt.</summary>
		private List<List<TimeSlotBindable>> CreateApptsAndEmptyTimeSlots(List<TimeSlotBindable> listApptTimeSlots) {
			List<List<TimeSlotBindable>> retVal=new List<List<TimeSlotBindable>>();
			List<TimeSlotBindable> listIgnoreAppts=new List<TimeSlotBindable>();
			// Sorting by StartTime, then AptNum (0 when ApptCur is null), gives each column a
			// repeatable lead appointment.
			listApptTimeSlots=listApptTimeSlots.OrderBy(x => x.StartTime).ThenBy(x => x.ApptCur?.AptNum??0).ToList();//order by StartTime, then AptNum
			foreach(TimeSlotBindable timeSlotApptColumn in listApptTimeSlots) {
				if(listIgnoreAppts.Contains(timeSlotApptColumn)) {//these appts were added as part of listOverlappingAppts for another appt
					continue;
				}
				// Only slots starting at or after this column's lead ends can follow it, and slots
				// already placed in an earlier column are excluded.
				List<TimeSlotBindable> listApptsLocal=listApptTimeSlots.FindAll(x => x.StartTime>=timeSlotApptColumn.EndTime && !listIgnoreAppts.Contains(x));
				//Get appointments that overlap each other and separate them into columnsso that they don't overlap on the actual chart
				List<TimeSlotBindable> listApptsToRemove=new List<TimeSlotBindable>();
				foreach(TimeSlotBindable apptCur in listApptsLocal) {
					if(listApptsToRemove.Contains(apptCur)) {
						continue;
					}
					// Both members of any overlapping pair are dropped from this column; they stay
					// unplaced and later lead or join other columns.
					List<TimeSlotBindable> listOverlappingApptsInPair=listApptsLocal.FindAll(x => apptCur!=x && apptCur.EndTime>x.StartTime && apptCur.StartTime<x.EndTime);
					listApptsToRemove.AddRange(listOverlappingApptsInPair);
				}
				listApptsLocal.RemoveAll(x => listApptsToRemove.Contains(x));//Remove all overlapping appts
				// Every column starts padding from the overall StartTime, so all columns cover the
				// same range.
				DateTime lastEndTime=this.StartTime;//used to keep track of the time up to which blocked out time has been added (therefore filling the gap)
				List<TimeSlotBindable> listTimeSlotsCur=new List<TimeSlotBindable>();
				listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime,timeSlotApptColumn.StartTime,OpCur.OperatoryNum));
				listTimeSlotsCur.Add(timeSlotApptColumn);
				// lastEndTime only ever moves forward, so gap slots never run backwards.
				lastEndTime=lastEndTime>timeSlotApptColumn.EndTime?lastEndTime:timeSlotApptColumn.EndTime;
				//Add appointments that overlap each other in a single operatory
				listApptsLocal.ForEach(x => {
					//Add empty time slots between last time slot and start of this one.
					listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime,x.StartTime,OpCur.OperatoryNum));
					listTimeSlotsCur.Add(x);
					lastEndTime=lastEndTime>x.EndTime?lastEndTime:x.EndTime;
					// Slots placed here are skipped as leads in the outer loop, so each appears in
					// at most one column as a follower.
					listIgnoreAppts.Add(x);//these appts were added as part of listOverlappingAppts for another appt
				} );
				//Add empty timeslots in remaining blocked out space in operatory (space not assigned to appointment) after the last appt
				listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime,this.EndTime,OpCur.OperatoryNum));
				retVal.Add(listTimeSlotsCur);
			}
			return retVal;
		}
	}
}
