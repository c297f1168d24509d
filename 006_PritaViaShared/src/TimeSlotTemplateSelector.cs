/*
 * Picks the template that renders a time slot from the slot's runtime type. Each template is a
 * settable property that starts as a new DataTemplate of a matching item view, so the mapping can
 * be replaced per selector instance.
 */
using PritaVia.Shared.Controls;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class TimeSlotTemplateSelector : DataTemplateSelector
	{
		public DataTemplate BlockoutDataTemplate { get; set; } = new DataTemplate(typeof(BlockoutTimeSlotItem));
		public DataTemplate EmptyDataTemplate { get; set; } = new DataTemplate(typeof(EmptyTimeSlotItem));
		public DataTemplate ApptDataTemplate { get; set; } = new DataTemplate(typeof(AppointmentTimeSlotItem));
		public DataTemplate MultiDataTemplate { get; set; } = new DataTemplate(typeof(MultiTimeSlotItem));
		public DataTemplate MultiApptDataTemplate { get; set; } = new DataTemplate(typeof(ApptMultiTimeSlotItem));

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Only TimeSlotBindable items pass this check. Any other object is rejected with its
			// type name in the message.
			if (!(item is TimeSlotBindable))
			{
				throw new ArgumentException("Unsupported context object type: " + item.GetType()?.ToString() + ".  Expected a TimeSlotBindable context");
			}

			// ApptMultiTimeSlot is tested before MultiTimeSlot, and the multi checks come before
			// the single-slot ones, so an object matching several checks gets the first template
			// listed.
			if (item is ApptMultiTimeSlot)
				return MultiApptDataTemplate;
			if (item is MultiTimeSlot)
				return MultiDataTemplate;

			if (item is BlockoutTimeSlot)
				return BlockoutDataTemplate;
			if (item is EmptyTimeSlot)
				return EmptyDataTemplate;
			if (item is AppointmentTimeSlot)
				return ApptDataTemplate;

			// Reached by a TimeSlotBindable whose type matches none of the checks above.
			throw new ArgumentException("Unsupported Time Slot context object type: " + item.GetType()?.ToString());
		}
	}
}
