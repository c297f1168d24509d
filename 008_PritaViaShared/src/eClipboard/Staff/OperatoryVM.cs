/*
 * Holds one operatory's time slots and hour labels for binding, and marks which of its appointment
 * slots is the selected one.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System.Collections.Generic;

namespace PritaVia.Shared.eClipboard.Staff {

	public class OperatoryVM : ViewModelBase {

		public RenneRen.OperatoryX Operatory { get; set; }

		/// <summary>
		/// All timeslots available, including those with appts in them, but also the empty ones.
		/// </summary>
		public List<TimeSlotBindable> ListTimeSlots {
			get => GetBindableProperty(() => ListTimeSlots, new List<TimeSlotBindable>());
			set => SetBindableProperty(() => ListTimeSlots, value);
		}

		/// <summary>
		/// Null while Operatory is unset.
		/// </summary>
		public string OpName => Operatory?.OpName;

		/// <summary>
		/// Null clears the selection on every appointment slot. Otherwise only slots whose AptNum
		/// matches the given appointment's are selected.
		/// </summary>
		public void UpdateSelectedAppt(AppointmentTimeSlot selectedAppt) {
			TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(ListTimeSlots).ForEach(x => x.IsSelected = selectedAppt != null && x.ApptCur.AptNum == selectedAppt.ApptCur.AptNum);
		}

		public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();
	}

	public class HoursBindable : ExtendedBindableObject {

		public string HourText { get; set; }

	}
}
