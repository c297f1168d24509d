/*
 * Holds XAML value converters and a template selector for a time-slot schedule column. The
 * converters turn a time increment into a row height and scale a value by that height. They also
 * test an increment against a parameter and wrap an empty slot as drag-drop data. The selector
 * picks a view per slot type.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class AppointmentHeightConverter : ODConverterAbs {
		/// <summary>
		/// Bindable, so XAML can bind the hour height; it defaults to 70.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(AppointmentHeightConverter), (double)70);
		public double HourHeight { 
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}

		/// <summary>
		/// Parses the value's text as a double and scales it by HourHeight minus 0.5. For example,
		/// 2 with the default 70 gives 2 * 69.5 = 139. Unparseable text throws.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!double.TryParse(value.ToString(), out double doubleValue)) {
				throw new Exception("Value is not double in AppointmentHeightConverter.");
			}
			return doubleValue * (HourHeight - 0.5);
		}
	}

	public class EmptyDragDropDataConverter : ODConverterAbs {
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// Anything that is not an EmptyTimeSlot converts to null.
			if(!(value is EmptyTimeSlot timeSlot)) {
				return null;
			}
			// Builds drop data with no appointment, so only the empty slot is the drop target.
			return new AppointmentDragDropData {
				Appt = null,
				TargetTimeSlot = timeSlot,
			};
		}
	}

	public class TimeIncrementToHourHeightConverter : ODConverterAbs {
		/// <summary>
		/// Maps increments to heights: 5 gives 140, 10 gives 70 and 15 gives 50. Any other parsed
		/// number falls back to 70, and unparseable text throws.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(double.TryParse(value.ToString(), out double timeIncrement))) {
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}
				if(timeIncrement == 5) {
					return 140;
				}
				if(timeIncrement == 10) {
					return 70;
				}
				if(timeIncrement == 15) {
					return 50;
				}
			return 70;
		}
	}

	/// <summary> Returns true if the value is equal to the parameter, otherwise returns false./// </summary>
	public class TimeIncrementIsValueConverter : ODConverterAbs {
		/// <summary>
		/// Both the value and the converter parameter must parse as doubles or an exception is
		/// thrown. A null parameter fails parsing.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(double.TryParse(value.ToString(), out double timeIncrement))) {
				throw new ApplicationException("Value is not double in TimeIncrementToHourHeightConverter.");
			}
			if(!(double.TryParse(parameter?.ToString(), out double paramTimeIncrement))) {
				throw new ApplicationException("parameter is not double in TimeIncrementToHourHeightConverter.");
			}
			return timeIncrement == paramTimeIncrement;	
		}
	}

	public class TimeSlotTemplateSelector : DataTemplateSelector {
		public DataTemplate BlockoutDataTemplate { get; set; } = new DataTemplate(typeof(BlockoutTimeSlotItem));
		public DataTemplate EmptyDataTemplate { get; set; } = new DataTemplate(typeof(EmptyTimeSlotItem));
		public DataTemplate ApptDataTemplate { get; set; } = new DataTemplate(typeof(AppointmentTimeSlotItem));
		public DataTemplate MultiDataTemplate { get; set; } = new DataTemplate(typeof(MultiTimeSlotItem));
		public DataTemplate MultiApptDataTemplate { get; set; } = new DataTemplate(typeof(ApptMultiTimeSlotItem));
		/// <summary>
		/// Items that are not TimeSlotBindable throw. The checks run in this order, so an item
		/// matching several types gets the template of the first match, ApptMultiTimeSlot before
		/// MultiTimeSlot.
		/// </summary>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
			if(!(item is TimeSlotBindable)) {
				throw new ArgumentException("Unsupported context object type: " + item.GetType()?.ToString() + ".  Expected a TimeSlotBindable context");
			}
			if(item is ApptMultiTimeSlot) {
				return MultiApptDataTemplate;
			}
			if(item is MultiTimeSlot) {
				return MultiDataTemplate;
			}
			if(item is BlockoutTimeSlot) {
				return BlockoutDataTemplate;
			}
			if(item is EmptyTimeSlot) {
				return EmptyDataTemplate;
			}
			if(item is AppointmentTimeSlot) {
				return ApptDataTemplate;
			}
			throw new ArgumentException("Unsupported Time Slot context object type: " + item.GetType()?.ToString());
		}
	}
}
