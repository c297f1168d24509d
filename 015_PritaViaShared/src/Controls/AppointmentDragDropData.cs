/*
 * Pairs a dragged appointment slot with the empty slot it targets, stored under a fixed key.
 */
namespace PritaVia.Shared.Controls {
	public class AppointmentDragDropData {
		public const string DataKey = "DragDropAppointment";
		public AppointmentTimeSlot Appt { get; set; }
		public EmptyTimeSlot EmptyTimeSlotTarget { get; set; }
	}
}
