/*
 * Models timeline slots in a schedule view. Each slot holds an appointment, an operatory and start
 * and end times, and reports its length in hours and a fixed hour height of 70. Static helpers
 * split a time range into hourly empty slots for one operatory. Other helpers collect the
 * appointment or blockout slots from a mixed slot list, including those nested inside multi-slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    public abstract class TimeSlotBindable : ExtendedBindableObject
    {
        public AppointmentX ApptCur { get; set; }
        public virtual OperatoryX OpCur { get; set; }
        public virtual DateTime StartTime { get; set; }
        public virtual DateTime EndTime { get; set; }
        /// <summary>
        /// Fractional hours, e.g. 9:00 to 9:45 gives 0.75; negative if EndTime is before StartTime.
        /// </summary>
        public double TimeSlotLengthHours { get { return (EndTime - StartTime).TotalHours; } }
        public double HourHeight { get => 70; }

        // Returns list of EmptySlots from dateTimeStart to dateTimeEnd.
        public static List<EmptyTimeSlot> CreateEmptyTimeSlots(DateTime dateTimeStart, DateTime dateTimeEnd, long opNum, IAsyncCommand<AppointmentDragDropData> showCommand = null)
        {
            List<EmptyTimeSlot> retVal = new List<EmptyTimeSlot>();
            // Returns an empty list when dateTimeStart is not before dateTimeEnd.
            while (dateTimeStart < dateTimeEnd)
            {
                // Each slot ends at the start of the next hour.
                DateTime nextTimeSlotStartTime = dateTimeStart.AddMinutes(60);
                // Subtracting the minutes moves to the next hour, e.g. 9:20 becomes 10:20 and then
                // 10:00.
                nextTimeSlotStartTime = nextTimeSlotStartTime.AddMinutes(-nextTimeSlotStartTime.Minute);
                // Drops the seconds and smaller parts that the minute step leaves, so 9:20:30
                // yields 10:00:00.
                nextTimeSlotStartTime = new DateTime(nextTimeSlotStartTime.Year, nextTimeSlotStartTime.Month, nextTimeSlotStartTime.Day, nextTimeSlotStartTime.Hour, 0, 0);
                // The last slot is clipped to dateTimeEnd, e.g. 9:20 to 11:30 gives 9:20–10:00,
                // 10:00–11:00 and 11:00–11:30.
                retVal.Add(new EmptyTimeSlot
                {
                    ApptCur = new AppointmentX()
                    {
                        OperatoryNum = opNum,
                        Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum),
                    },
                    StartTime = dateTimeStart,
                    EndTime = nextTimeSlotStartTime < dateTimeEnd ? nextTimeSlotStartTime : dateTimeEnd,
                    TimeIncrementAmt = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement,
                    ShowTimeSlotsCommand = showCommand
                });
                // The next start is always later than the current one, so the loop ends.
                dateTimeStart = nextTimeSlotStartTime;
            }
            return retVal;
        }

        public static List<AppointmentTimeSlot> GetAllAppointmentTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots)
        {
            List<AppointmentTimeSlot> retVal = listTimeSlots.FindAll(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();
            // Looks inside each MultiTimeSlot both directly and one level deeper, through
            // ApptMultiTimeSlot's list of lists.
            List<TimeSlotBindable> aptsWithinMultiSlots = listTimeSlots.FindAll(x => x is MultiTimeSlot).SelectMany(x => ((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is AppointmentTimeSlot).Union(
                           ((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is ApptMultiTimeSlot)
                                .SelectMany(z => ((ApptMultiTimeSlot)z).ListApptsWithEmptyTimeSlots.SelectMany(a => a)).Where(a => a is AppointmentTimeSlot)
                       )).ToList();
            // Union drops duplicates under the items' equality while keeping first-seen order.
            return retVal.Union<TimeSlotBindable>(aptsWithinMultiSlots).Where(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();
        }

        public static List<BlockoutTimeSlot> GetAllBlockoutTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots)
        {
            List<BlockoutTimeSlot> retVal = listTimeSlots.FindAll(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot)x).ToList();
            // Searches only one level into each MultiTimeSlot.
            List<TimeSlotBindable> blockoutsWithinMultiSlots = listTimeSlots.FindAll(x => x is MultiTimeSlot).SelectMany(x => ((MultiTimeSlot)x).ListTimeSlotBlockoutsWithEmptySpaces.FindAll(y => y is BlockoutTimeSlot)).ToList();
            return retVal.Union<TimeSlotBindable>(blockoutsWithinMultiSlots).Where(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot)x).ToList();
        }
    }
}
