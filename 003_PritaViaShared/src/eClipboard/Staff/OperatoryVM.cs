/*
 * Wraps one operatory record with its bindable time slots and hour labels. It can filter the slots
 * to the scheduled ones, flag the appointment slot that matches a chosen appointment, and close
 * the current popup.
 */
using System;
using System.Collections.Generic;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.eClipboard.Staff {
    public class OperatoryVM : ViewModelBase {
        public OperatoryX Operatory { get; set; }
        
        public List<TimeSlotBindable> ListTimeSlots {
            get => GetBindableProperty( () => ListTimeSlots, new List<TimeSlotBindable>() );
            set => SetBindableProperty( () => ListTimeSlots, value );
        }

        public List<TimeSlotBindable> ListScheduledTimeSlots {
            // Builds a new list on each read. It keeps every slot that is not an EmptyTimeSlot,
            // and also keeps BlockoutTimeSlot entries; `is` binds tighter than `==`, which binds
            // tighter than `|`.
            get => ListTimeSlots.FindAll( x => x is EmptyTimeSlot == false | x is BlockoutTimeSlot );
		}
        
        public string OpName => Operatory?.OpName;

		/// <summary>
		/// Falls back to the operatory name when no abbreviation is set.
		/// </summary>
		public string Abbrev => Operatory?.Abbrev ?? Operatory?.OpName;

        public List<HoursBindable> ListHours { get; set; } = new List<HoursBindable>();

		public void UpdateSelectedAppt( AppointmentTimeSlot selectedAppt ) {
			// Matching is by AptNum. Passing null clears the selection on every appointment slot.
			TimeSlotBindable.GetAllAppointmentTimeSlotsFromList( ListTimeSlots )
				.ForEach(x => x.IsSelected = selectedAppt != null && x.ApptCur.AptNum == selectedAppt.ApptCur.AptNum);
		}

        public IAsyncCommand PopAsync
            => SetCommandReentranceBlockAsync( () => PopAsync, async () => {
                await NavigationManager.Inst.PopPopupAsync();
            } );
	}

    public class HoursBindable : ExtendedBindableObject {
        public string HourText { get; set; }
    }
}
