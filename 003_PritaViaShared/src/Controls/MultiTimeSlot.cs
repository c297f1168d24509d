/*
 * Merges an operatory's appointments and blockouts into one slot running from the earliest start
 * to the latest end. Appointments and blockouts are laid out as two separate sequences, with empty
 * slots filling the gaps. Runs of overlapping appointments collapse into one ApptMultiTimeSlot.
 * ListAppts flattens these back into blockouts and individual appointments.
 */
using PritaVia.Base;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared.Controls {
	public class MultiTimeSlot : TimeSlotBindable {
		public List<TimeSlotBindable> ListTimeSlotBlockoutsWithEmptySpaces { get; set; }

		public List<TimeSlotBindable> ListTimeSlotApptsWithEmptySpaces { get; set; }

		public List<TimeSlotBindable> ListAppts {
			get {
				List<TimeSlotBindable> retVal = ListTimeSlotBlockoutsWithEmptySpaces.FindAll(x => x is BlockoutTimeSlot).ToList();
				// Grouped appointments are expanded, so callers see each appointment rather than
				// its group.
				retVal.AddRange(ListTimeSlotApptsWithEmptySpaces.FindAll(x => x is ApptMultiTimeSlot).SelectMany(x => ((ApptMultiTimeSlot)x).ListAppts).ToList());
				retVal.AddRange(ListTimeSlotApptsWithEmptySpaces.FindAll(x => x is AppointmentTimeSlot).ToList());
				return retVal;
			}
		}

		public MultiTimeSlot(List<TimeSlotBindable> listApptsAndBlockouts, long opNum) {
			OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum, true, null);
			// Min and Max require a non-empty list.
			StartTime = listApptsAndBlockouts.Min(x => x.StartTime);
			EndTime = listApptsAndBlockouts.Max(x => x.EndTime);
			ListTimeSlotApptsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x => x is AppointmentTimeSlot).ToList());
			ListTimeSlotBlockoutsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x => x is BlockoutTimeSlot).ToList());
		}

		List<TimeSlotBindable> MakeBlockoutOrApptsAndEmptyTimeSlots(List<TimeSlotBindable> listTimeSlots) {
			var retVal = new List<TimeSlotBindable>();
			var lastEndTime = StartTime;
			var listOverlappingAppts = new List<TimeSlotBindable>();
			// Ties on start time are broken by AptNum, so grouping of same-start appointments
			// follows a fixed order.
			foreach (TimeSlotBindable timeSlotCur in listTimeSlots.OrderBy(x => x.StartTime).ThenBy(x => (x is AppointmentTimeSlot) ? (x.ApptCur?.AptNum ?? 0) : 0)) {
				// Only appointments join an overlap run; a blockout always takes the else branch.
				if (timeSlotCur is AppointmentTimeSlot apptTimeSlotCur && lastEndTime > apptTimeSlotCur.StartTime) {
					listOverlappingAppts.Add(timeSlotCur);
					lastEndTime = lastEndTime > apptTimeSlotCur.EndTime ? lastEndTime : apptTimeSlotCur.EndTime;
				}
				else {
					if (!listOverlappingAppts.IsNullOrEmpty()) {
						// Example: A 9:00-10:00 goes into retVal, B 9:30-10:30 overlaps and pushes
						// lastEndTime to 10:30; at C 11:00, A and B become one group and the
						// 10:30-11:00 gap is filled.
						MakeNewApptMultiTimeSlotFromOverlappingList();
					}
					retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, timeSlotCur.StartTime, OpCur.OperatoryNum, null));
					retVal.Add(timeSlotCur);
					lastEndTime = lastEndTime > timeSlotCur.EndTime ? lastEndTime : timeSlotCur.EndTime;
				}
			}
			// This closes a run that reaches the last slot.
			if (!listOverlappingAppts.IsNullOrEmpty()) {
				MakeNewApptMultiTimeSlotFromOverlappingList();
			}
			retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, EndTime, OpCur.OperatoryNum, null));
			return retVal;



			void MakeNewApptMultiTimeSlotFromOverlappingList() {
				// Overlapping appointments never reach retVal, so its last item is the run's first
				// appointment.
				listOverlappingAppts.Add(retVal[retVal.Count - 1]);
				retVal.RemoveAt(retVal.Count - 1);
				var newApptMultiTimeSlot = new ApptMultiTimeSlot(listOverlappingAppts, OpCur.OperatoryNum);
				retVal.Add(newApptMultiTimeSlot);
				lastEndTime = lastEndTime > newApptMultiTimeSlot.EndTime ? lastEndTime : newApptMultiTimeSlot.EndTime;
				listOverlappingAppts = new List<TimeSlotBindable>();
			}
		}
	}
}
