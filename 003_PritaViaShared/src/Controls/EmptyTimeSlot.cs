/*
 * Models an unbooked span in an operatory whose operatory is read from and written to its
 * appointment, and lists the start times that fit within it.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared.Controls {
	public class EmptyTimeSlot : TimeSlotBindable {
		public override RenneRen.OperatoryX OpCur {
			get => ApptCur.Operatory;
			set => ApptCur.Operatory = value;
		}

		public List<DateTime> ListAvailableTimes {
			get {
				var retVal = new List<DateTime>();
				// Partial intervals are dropped: 50 minutes at a 15-minute increment gives 3 start
				// times.
				int numberOfTimeSlots = (int)(EndTime - StartTime).TotalMinutes / TimeIncrementAmt;
				for (int i = 0; i < numberOfTimeSlots; i++) {
					DateTime newDateToAdd = StartTime.AddMinutes(TimeIncrementAmt * i);
					retVal.Add(newDateToAdd);
				}
				return retVal;
			}
		}

		public IAsyncCommand<AppointmentDragDropData> ShowTimeSlotsCommand { get; set; }

	}
}
