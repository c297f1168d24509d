/*
 * Chooses the view template for a time-slot item by its runtime type, so one list can show
 * appointments, blockouts, empty slots and multi-slots side by side.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class TimeSlotTemplateSelector : DataTemplateSelector {
		protected override DataTemplate OnSelectTemplate (object item, BindableObject container) {
			// Any item that is not a TimeSlotBindable, and any subtype not tested below, throws
			// ArgumentException instead of falling back to a default template.
			var timeSlotDto = item as TimeSlotBindable;
			if(timeSlotDto==null) {
				throw new ArgumentException("Unsupported context object type: " + item.GetType()?.ToString() + ".  Expected a TimeSlotBindable context");
			}
			// The type tests run in this order and the first match wins, so an item that passes
			// more than one is test gets the earlier template; reordering them changes which view
			// such an item gets.
			if(timeSlotDto is ApptMultiTimeSlot) {
				return MultiApptDataTemplate;
			}
			if(timeSlotDto is MultiTimeSlot) {
				return MultiDataTemplate;
			}
			if(timeSlotDto is BlockoutTimeSlot) {
				return BlockoutDataTemplate;
			}
			if(timeSlotDto is EmptyTimeSlot) {
				return EmptyDataTemplate;
			}
			if(timeSlotDto is AppointmentTimeSlot) {
				return ApptDataTemplate;
			}
			throw new ArgumentException("Unsupported Time Slot context object type: " + item.GetType()?.ToString());
		}

		/// <summary>
		/// Each default template builds its matching item view, and any of them can be replaced
		/// through its setter, for example from XAML.
		/// </summary>
		public DataTemplate BlockoutDataTemplate { get; set; } = new DataTemplate(typeof(BlockoutTimeSlotItem));
		public DataTemplate EmptyDataTemplate { get; set; } = new DataTemplate(typeof(EmptyTimeSlotItem));
		public DataTemplate ApptDataTemplate { get; set; } = new DataTemplate(typeof(AppointmentTimeSlotItem));
		public DataTemplate MultiDataTemplate { get; set; } = new DataTemplate(typeof(MultiTimeSlotItem));
		public DataTemplate MultiApptDataTemplate { get; set; } = new DataTemplate(typeof(ApptMultiTimeSlotItem));
	}
}
