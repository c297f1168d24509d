using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared.Controls
{
    /// <summary>
    /// One block covering overlapping appointments and blockouts, split into an appointment lane
    /// and a blockout lane, each padded with empty slots.
    /// </summary>
    public class MultiTimeSlot : TimeSlotBindable
    {
        public List<TimeSlotBindable> ListTimeSlotBlockoutsWithEmptySpaces { get; set; }
        public List<TimeSlotBindable> ListTimeSlotApptsWithEmptySpaces { get; set; }

        public List<TimeSlotBindable> ListAppts => ListTimeSlotBlockoutsWithEmptySpaces.FindAll(x => x is BlockoutTimeSlot).ToList().Concat(ListTimeSlotApptsWithEmptySpaces.FindAll(x => x is ApptMultiTimeSlot).SelectMany(x => ((ApptMultiTimeSlot)x).ListAppts).ToList()).Concat(ListTimeSlotApptsWithEmptySpaces.FindAll(x => x is AppointmentTimeSlot).ToList()).ToList();


        /// <summary>
        /// Throws on an empty list, since Min and Max need at least one element.
        /// </summary>
        public MultiTimeSlot(List<TimeSlotBindable> listApptsAndBlockouts, long opNum)
        {
            OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum);
            StartTime = listApptsAndBlockouts.Min(x => x.StartTime);
            EndTime = listApptsAndBlockouts.Max(x => x.EndTime);
            ListTimeSlotApptsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x => x is AppointmentTimeSlot).ToList());
            ListTimeSlotBlockoutsWithEmptySpaces = MakeBlockoutOrApptsAndEmptyTimeSlots(listApptsAndBlockouts.FindAll(x => x is BlockoutTimeSlot).ToList());
        }

        /// <summary>
        /// Returns items in time order with empty slots in every gap from StartTime to EndTime;
        /// overlapping appointments collapse into one ApptMultiTimeSlot.
        /// </summary>
        private List<TimeSlotBindable> MakeBlockoutOrApptsAndEmptyTimeSlots(List<TimeSlotBindable> listTimeSlots)
        {
            List<TimeSlotBindable> retVal = new List<TimeSlotBindable>();
            DateTime lastEndTime = StartTime;//will always be start time the first time through the loop
            List<TimeSlotBindable> listOverlappingAppts = new List<TimeSlotBindable>();

            void CreateApptMultiTimeSlot()//creates a multi appt time slot representing two+ overlapping appts
            {
                // The tape added just before the overlap started is the first member of the group,
                // so it is moved from retVal into the group.
                listOverlappingAppts.Add(retVal[retVal.Count - 1]); //puts latest tape appt in overlapping list
                retVal.RemoveAt(retVal.Count - 1);//then we remove it from the list
                ApptMultiTimeSlot apptMultiTape = new ApptMultiTimeSlot(listOverlappingAppts, OpCur.OperatoryNum);
                retVal.Add(apptMultiTape);//add new multi appt tape
                // The group may end earlier than a tape already counted, so the later end is kept.
                lastEndTime = lastEndTime > apptMultiTape.EndTime ? lastEndTime : apptMultiTape.EndTime;//set the new end time                
                listOverlappingAppts = new List<TimeSlotBindable>();//reset the overlapping appt list, should all be added to the multi appt tape
            }

            // Sorting by start then AptNum keeps grouping the same on every rebuild when starts
            // tie.
            foreach (TimeSlotBindable tape in listTimeSlots.OrderBy(x => x.StartTime).ThenBy(x => x is AppointmentTimeSlot ? x.ApptCur?.AptNum ?? 0 : 0))//need consistent ordering of lstTapes.
            {
                AppointmentTimeSlot apptTape = tape as AppointmentTimeSlot;

                // Only appointments merge; a blockout starting inside a previous tape falls to the
                // else branch and is added as is, so blockouts can overlap each other.
                if (apptTape != null && lastEndTime > apptTape.StartTime)//there is an overlap when start time < last end time. apptTapes overlap
                {
                    listOverlappingAppts.Add(tape);
                    // Example: 9:00-10:00 then 9:30-9:40 keeps 10:00, so a 9:50 start still
                    // overlaps.
                    lastEndTime = lastEndTime > apptTape.EndTime ? lastEndTime : apptTape.EndTime;
                }
                else
                {
                    // The group must be closed before the gap slots so they start after its end.
                    if (!listOverlappingAppts.IsNullOrEmpty())//there are overlapping appts: EX: start: 9am end 10am with 9:30 start 9:40, 9:50, 9:35,9:40
                    {                        
                        CreateApptMultiTimeSlot();//creates the multi appt time slot
                    }

                    // When the tape starts at or before lastEndTime, the range is empty or
                    // reversed.
                    retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, tape.StartTime, OpCur.OperatoryNum));//create empty slots 
                    retVal.Add(tape);//add the appt                                                                                                                 
                    lastEndTime = lastEndTime > tape.EndTime ? lastEndTime : tape.EndTime;//make last end time bigger if longer than that endtime
                }

            }
            if (!listOverlappingAppts.IsNullOrEmpty())//get the last multi appt
            {
                CreateApptMultiTimeSlot();
            }
            retVal.AddRange(CreateEmptyTimeSlots(lastEndTime, EndTime, OpCur.OperatoryNum));
            return retVal;
        }
    }
}
