using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Controls
{
    public class ApptMultiTimeSlot : TimeSlotBindable
    {
        public List<List<TimeSlotBindable>> ListApptsWithEmptyTimeSlots { get; set; }
        /// <summary>
        /// Flattens all columns and drops EmptyTimeSlot fillers, so only real appointments remain,
        /// in column order.
        /// </summary>
        public List<TimeSlotBindable> ListAppts => ListApptsWithEmptyTimeSlots.SelectMany(x => x).ToList().FindAll(x => !(x is EmptyTimeSlot)).ToList();

        public ApptMultiTimeSlot(List<TimeSlotBindable> listAppts, long opNum)
        {
            OpCur = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum);
            // Min and Max throw on an empty list, so at least one appointment is required.
            StartTime = listAppts.Min(x => x.StartTime);
            EndTime = listAppts.Max(x => x.EndTime);
            ListApptsWithEmptyTimeSlots = CreateApptsAndEmptyTimeSlots(listAppts);
        }

        private List<List<TimeSlotBindable>> CreateApptsAndEmptyTimeSlots(List<TimeSlotBindable> listApptTimeSlots)
        {
            var listReturnTimeSlots = new List<List<TimeSlotBindable>>();
            var listIgnoreAppts = new List<TimeSlotBindable>();
            // Sorting by start then AptNum fixes column order; each unused appointment in this
            // order starts a new column, so equal starts keep a stable left-to-right order.
            listApptTimeSlots = listApptTimeSlots.OrderBy(x => x.StartTime).ThenBy(x => x.ApptCur?.AptNum ?? 0).ToList();
            foreach (var timeSlotApptColumn in listApptTimeSlots)
            {
                if (listIgnoreAppts.Contains(timeSlotApptColumn))//If the appointment has already been added we can skip it
                {
                    continue;
                }

                //List of appointments after the current appointment being looked at
                var listApptsLaterThanSelectedApptTimeSlot = listApptTimeSlots.FindAll(x => x.StartTime >= timeSlotApptColumn.EndTime && !listIgnoreAppts.Contains(x));
                //This next peice of logic will collect appointments that cannot be stacked together and need to be removed. 
                //For example if this is a three column view and we chose to stsack three appointments on top of one another that all overlap in time we do not want to add columns on the left and right
                //as this would cut off the appointment...
                //So we will use those appointments to determine that we need to draw out appointments in an "Odd" shape that does not resemble columns
                var listApptsToRemove = new List<TimeSlotBindable>();
                foreach (var apptCur in listApptsLaterThanSelectedApptTimeSlot)
                {
                    if (listApptsToRemove.Contains(apptCur))
                    {
                        continue;
                    }

                    // Any later appointment that overlaps another later one is dropped from this
                    // column; the outer loop still visits it and gives it its own column.
                    var listApptsContainedIn = listApptsLaterThanSelectedApptTimeSlot.FindAll(x => apptCur != x && apptCur.EndTime > x.StartTime && apptCur.StartTime < x.EndTime);
                    listApptsToRemove.AddRange(listApptsContainedIn);
                }

                listApptsLaterThanSelectedApptTimeSlot.RemoveAll(x => listApptsToRemove.Contains(x));
                // Each column is padded from the group's StartTime, so every column spans the same
                // range from earliest start to latest end.
                var lastEndTime = StartTime;
                var listTimeSlotsCur = new List<TimeSlotBindable>();
                listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime, timeSlotApptColumn.StartTime, OpCur.OperatoryNum));
                listTimeSlotsCur.Add(timeSlotApptColumn);
                // Keeps the furthest end seen so far, so a gap is only filled from where the
                // previous appointment actually finished.
                lastEndTime = lastEndTime > timeSlotApptColumn.EndTime ? lastEndTime : timeSlotApptColumn.EndTime;
                listApptsLaterThanSelectedApptTimeSlot.ForEach(x =>
                {
                    listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime, x.StartTime, OpCur.OperatoryNum));
                    listTimeSlotsCur.Add(x);
                    lastEndTime = lastEndTime > x.EndTime ? lastEndTime : x.EndTime;
                    
                    // Appointments placed after the column's first one are recorded so the outer
                    // loop does not start a second column with them.
                    listIgnoreAppts.Add(x);
                });
                // Pads the tail to the group's EndTime, making all columns the same height.
                listTimeSlotsCur.AddRange(CreateEmptyTimeSlots(lastEndTime, EndTime, OpCur.OperatoryNum));

                listReturnTimeSlots.Add(listTimeSlotsCur);
            }

            return listReturnTimeSlots;
        }
    }
}
