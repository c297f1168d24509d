/*
 * Chooses the view template for each time slot item by its runtime type. Each template can be
 * replaced from XAML and defaults to a matching item view. Items that are not TimeSlotBindable, or
 * are of no listed kind, throw ArgumentException.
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
			if (!(item is TimeSlotBindable))
			{
				throw new ArgumentException("Unsupported context object type: " + item.GetType()?.ToString() + ".  Expected a TimeSlotBindable context");
			}
			// The first matching test wins, so an item that passes several of these type checks
			// gets the template of the earliest one.
			if (item is ApptMultiTimeSlot)
			{
				return MultiApptDataTemplate;
			}
			if (item is MultiTimeSlot)
			{
				return MultiDataTemplate;
			}
			if (item is BlockoutTimeSlot)
			{
				return BlockoutDataTemplate;
			}
			if (item is EmptyTimeSlot)
			{
				return EmptyDataTemplate;
			}
			if (item is AppointmentTimeSlot)
			{
        return ApptDataTemplate;
      }
			// Reached only by a TimeSlotBindable of a type not tested above.
			throw new ArgumentException("Unsupported Time Slot context object type: " + item.GetType()?.ToString());
		}
	}
}
