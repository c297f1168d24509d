/*
 * Models an empty gap in a schedule and lists the start times it can offer, stepped by the time
 * increment.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    public class EmptyTimeSlot : TimeSlotBindable
    {
        /// <summary>
        /// The operatory lives on the slot's appointment object, not on the slot itself.
        /// </summary>
        public override OperatoryX OpCur 
        { 
            get => ApptCur.Operatory; 
            set => ApptCur.Operatory = value; 
        }

        public List<DateTime> ListAvailableTimes
        {
            get
            {
                List<DateTime> retVal = new List<DateTime>();
                // Whole minutes are divided by the increment and truncated: 9:00 to 9:50 at 15
                // minutes gives 3 times (9:00, 9:15, 9:30), so a partial last step and the end
                // time are left out.
                int cntTimes = (int)(EndTime - StartTime).TotalMinutes / TimeIncrementAmt;

                for (int i = 0; i < cntTimes; i++)
                {
                    DateTime startTimeAvailable = StartTime.AddMinutes(TimeIncrementAmt * i);
                    retVal.Add(startTimeAvailable);
                }

                return retVal;
            }
        }

        public IAsyncCommand<AppointmentDragDropData> ShowTimeSlotsCommand { get; set; }

        public string DateHeader => StartTime.ToLongDateString();

        public EmptyTimeSlot()
        {
        }
    }
}
