/*
 * Models an open schedule span whose operatory is stored on its appointment, and lists the start
 * times that fit in it at a fixed step, five minutes by default.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class EmptyTimeSlot : TimeSlotBindable
	{
		public override OperatoryX OpCur
		{
			get
			{
				return ApptCur.Operatory;
			}
			set
			{
				ApptCur.Operatory = value;
			}
		}

		public List<DateTime> ListAvailableTimes
		{
			get
			{
				List<DateTime> retVal = new List<DateTime>();
				// Only whole steps count: 9:00 to 9:32 at 5 minutes gives 32/5 = 6 starts, 9:00
				// through 9:25.
				int totalTimeSlots = (int)(EndTime - StartTime).TotalMinutes / TimeIncrementAmt;
				for (int i = 0; i < totalTimeSlots; i++)
				{
					DateTime newStart = StartTime.AddMinutes(TimeIncrementAmt*i);
					retVal.Add(newStart);
				}
				return retVal;
			}
		}

		public IAsyncCommand<EmptyTimeSlot> ShowTimeSlotsCommand { get; set; }
		public string DateHeader => StartTime.ToLongDateString();

		public int TimeIncrementAmt { get; set; } = 5;
	}
}
