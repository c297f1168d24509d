/*
 * Chooses one of four templates for each time-slot entry by reading its TimeSlotType. Each
 * template is set from outside, typically in XAML.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class TimeSlotTemplateSelector : DataTemplateSelector
	{

		public DataTemplate ApptDataTemplate { get; set; }
		public DataTemplate BlockoutDataTemplate { get; set; }
		public DataTemplate EmptyDataTemplate { get; set; }
		public DataTemplate MultiApptDataTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// A direct cast, so an item that is not a TimeSlotItem throws here.
			TimeSlotItem timeSlotItem = (TimeSlotItem)item;
			switch (timeSlotItem.TimeSlotType)
			{
				case TimeSlotEnum.Appt:
					return ApptDataTemplate;
				case TimeSlotEnum.Blockout:
					return BlockoutDataTemplate;
				case TimeSlotEnum.Empty:
					return EmptyDataTemplate;
				case TimeSlotEnum.MultipleAppt:
					return MultiApptDataTemplate;
			}
			// Reached for any other TimeSlotType value, which yields no template.
			return null;
		}
	}
}
