using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.Controls
{
    public abstract class TimeSlotBindable : ExtendedBindableObject
    {
        public AppointmentX ApptCur { get; set; } = null;
        public virtual OperatoryX OpCur { get; set; } = null;
        public virtual DateTime StartTime { get; set; }
        public virtual DateTime EndTime { get; set; }

        /// <summary> Get the HourLength of the TimeSlot. Hours will always be length of 60 minutes </summary>
        public double TimeSlotLengthHours => (this.EndTime - this.StartTime).TotalHours;
        
        /// <summary> Height of TimeSlot for one hour. Hours will always be height of 70 pixels </summary>
        public double HourHeight => 70;
        
        /// <summary> Date of the StartTime. Used to set the Date of the Header for the TimeSlot </summary>
        public string DateHeader => StartTime.ToLongDateString() ?? "";
        
        public int TimeIncrementAmt { get; set; } = 5;
        
        /// <summary> Create a List of EmptyTimeSlots. Create one for each hour in a 24 hour range. </summary>
        public static List<EmptyTimeSlot>
            CreateEmptyTimeSlots(DateTime dateTimeStart, DateTime dateTimeEnd, long opNum, IAsyncCommand<AppointmentDragDropData> showCommand = null)
        {
            
            List<EmptyTimeSlot> listEmptyTimeSlots = new List<EmptyTimeSlot>();
            // Each pass emits one slot from the current start up to the next top of the hour, so a
            // range that starts or ends mid-hour yields short first and last slots. For example,
            // 9:20 to 11:45 gives 9:20-10:00, 10:00-11:00 and 11:00-11:45. An empty or reversed
            // range returns an empty list.
            while (dateTimeStart < dateTimeEnd)
            {
                DateTime nextHour = dateTimeStart.AddMinutes(60);
                nextHour = nextHour.AddMinutes(-nextHour.Minute);
                // Seconds and sub-second ticks are dropped here, so the next boundary is an exact
                // whole hour even when the start time carries seconds.
                nextHour = new DateTime(nextHour.Year, nextHour.Month, nextHour.Day, nextHour.Hour, 0, 0);
                
                listEmptyTimeSlots.Add(new EmptyTimeSlot
                {
                    ApptCur = new AppointmentX(){OperatoryNum=opNum, Operatory=Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum, true, null)},
                    StartTime = dateTimeStart,
                    EndTime = nextHour < dateTimeEnd ? nextHour : dateTimeEnd, // check for when the next hour is past the end time
                    TimeIncrementAmt = Injection.ResolveCache<MobileCacheX>().AppointmentTimeIncrement,
                    ShowTimeSlotsCommand = showCommand
                });
                
                // The next pass starts on the hour boundary, not the clamped end time. The loop
                // still stops because a boundary at or past the end fails the while test.
                dateTimeStart = nextHour;
            }

            return listEmptyTimeSlots;
        }

        /// <summary>
        /// Finds a list of all nested AppointmentTimeSlots in a List of TimeSlotBindables and returns a newly allocated list
        /// Handles finding an AppointmentTimeSlot inside of the following: (i) MultiTimeSlots, (ii) ApptMultiTimeSlots, or (iii) AppointmentTimeSlots
        /// </summary>
        public static List<AppointmentTimeSlot> GetAllAppointmentTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots)
        {
            // Top-level appointment slots come first. Nested ones are gathered below from the
            // appointment list of each MultiTimeSlot, including one more level through each
            // ApptMultiTimeSlot.
            List<AppointmentTimeSlot> listApptTimeSlot = listTimeSlots.FindAll(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();

            List<TimeSlotBindable> listApptTimeSlotAllocatedFromMultis =
                listTimeSlots.FindAll(x => x is MultiTimeSlot).SelectMany(x => ((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is AppointmentTimeSlot)
                    .Union(((MultiTimeSlot)x).ListTimeSlotApptsWithEmptySpaces.FindAll(y => y is ApptMultiTimeSlot)
                        .SelectMany(z => ((ApptMultiTimeSlot)z).ListApptsWithEmptyTimeSlots.SelectMany(a => a))
                        .Where(a => a is AppointmentTimeSlot))).ToList();

             // Union drops an entry that appears both at top level and nested, so each slot object
             // is returned once. It compares by the default equality of the slot type, and the
             // top-level order comes first.
             listApptTimeSlot = listApptTimeSlot.Union<TimeSlotBindable>(listApptTimeSlotAllocatedFromMultis).Where(x => x is AppointmentTimeSlot).Select(x => (AppointmentTimeSlot)x).ToList();

             return listApptTimeSlot;
        }

        /// <summary>
        ///  Finds a list of all nested BlockoutTimeSlots in a List of TimeSlotBindables and returns a newly allocated list
        /// </summary>
        public static List<BlockoutTimeSlot> GetAllBlockoutTimeSlotsFromList(List<TimeSlotBindable> listTimeSlots)
        {
            // Unlike the appointment search, blockouts are looked for only one level deep inside a
            // MultiTimeSlot's blockout list.
            List<BlockoutTimeSlot> listBlockoutTimeSlot = listTimeSlots.FindAll(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot) x).ToList();

            List<TimeSlotBindable> listBlockoutTimeSlotAllocatedFromMultis =
                listTimeSlots.FindAll(x => x is MultiTimeSlot).SelectMany(x => ((MultiTimeSlot)x).ListTimeSlotBlockoutsWithEmptySpaces.FindAll(y => y is BlockoutTimeSlot)).ToList();

            // Combine the lists together
            listBlockoutTimeSlot = listBlockoutTimeSlot.Union<TimeSlotBindable>(listBlockoutTimeSlotAllocatedFromMultis).Where(x => x is BlockoutTimeSlot).Select(x => (BlockoutTimeSlot) x).ToList();

            return listBlockoutTimeSlot;
        }
    }

  
}
