/*
 * Chooses the Xamarin.Forms row template for a time-slot item. An EmptyTimeSlot gets the
 * EmptyTimeSlotItem view and an AppointmentTimeSlot gets the AppointmentTimeSlotItem view. Both
 * templates are made once per selector and reused for every row.
 */
using PritaVia.Shared.Controls;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class TimeSlotTemplateSelector : DataTemplateSelector {
		private DataTemplate _emptyDataTemplate=new DataTemplate(typeof(EmptyTimeSlotItem));
		private DataTemplate _apptDataTemplate=new DataTemplate(typeof(AppointmentTimeSlotItem));
		protected override DataTemplate OnSelectTemplate(object item,BindableObject container) {
			if(!(item is TimeSlotBindable)) {
				throw new System.ArgumentException("Unsupported context object type: "+item?.GetType()?.ToString()+".  Expected a TimeSlotBindable context");
			}
			if(item is EmptyTimeSlot) {
				return _emptyDataTemplate;
			}
			if(item is AppointmentTimeSlot) {
				return _apptDataTemplate;
			}
			// Reached for a TimeSlotBindable that is neither of the two handled subtypes.
			throw new System.ArgumentException("Unsupported Time Slot context object type: "+item.GetType()?.ToString());
		}
	}
}
