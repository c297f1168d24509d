/*
 * Holds one operatory's schedule for display: its time slots, hour labels and name, plus a
 * filtered view of the slots that carry bookings or blockouts. Selection is tracked on the
 * appointment slots themselves, and a command closes the popup showing the operatory.
 */
using System.Collections.Generic;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class OperatoryVM : ViewModelBase
    {
        public OperatoryX Operatory { get; set; }

        public List<TimeSlotBindable> ListTimeSlots
        {
            get => GetBindableProperty(() => ListTimeSlots, new List<TimeSlotBindable>());
            set => SetBindableProperty(() => ListTimeSlots, value);
        }

        /// <summary>
        /// Recomputed on each read; keeps every slot that is not an EmptyTimeSlot, and keeps
        /// BlockoutTimeSlot instances even when they are one.
        /// </summary>
        public List<TimeSlotBindable> ListScheduledTimeSlots => ListTimeSlots
            .FindAll(x => !(x is EmptyTimeSlot) || x is BlockoutTimeSlot);

        public string OpName => Operatory?.OpName;
        
        public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();
        
        public void UpdateSelectedAppt(AppointmentTimeSlot selectedAppt)
        {
            TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(ListTimeSlots).ForEach(x =>
            {
                // Marks only slots whose AptNum matches the selected appointment; passing null
                // clears the selection on every appointment slot.
                x.IsSelected = selectedAppt != null && x.ApptCur.AptNum == selectedAppt.ApptCur.AptNum;
            });
        }

        public IAsyncCommand PopAsync
        {
            get => SetCommandReentranceBlockAsync(() => PopAsync, async () =>
            {
                await NavigationManager.Inst.PopPopupAsync();
            });
        }
    }

    public class HoursBindable : ExtendedBindableObject
    {
        public string HourText { get; set; }
    }
}
