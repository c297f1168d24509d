/*
 * Declares the bindable properties of a StackLayout-based control, so XAML can bind to them: a
 * per-hour height defaulting to 70 and an async command that takes appointment drag-and-drop data.
 */
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	public partial class BlockoutTimeSlotItem : StackLayout
	{
		/// <summary>
		/// The default is written as 70.0 because a bindable property's default must match its
		/// double return type, and an int literal would be rejected.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
			propertyName:nameof(HourHeight),
			returnType:typeof(double),
			declaringType:typeof(BlockoutTimeSlotItem),
			defaultValue:70.0,
			propertyChanged:HourHeightPropertyChanged);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		/// <summary>
		/// With a null default, the control has no drop command until a binding supplies one.
		/// </summary>
		public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(
			propertyName: nameof(AppointmentDropCommand),
			returnType: typeof(IAsyncCommand<AppointmentDragDropData>),
			declaringType: typeof(BlockoutTimeSlotItem),
			defaultValue: null);

		public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
		{
			get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
			set => SetValue(AppointmentDropCommandProperty, value);
		}

		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
	}
}
