/*
 * Blockout block for the timeline, carrying its own HourHeight (default 70) that binding code can
 * read when sizing it.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class BlockoutTimeSlotItem : ContentView
	{
		/// <summary>
		/// The default of 70 matches the other time-slot item types.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(
				propertyName: nameof(HourHeight),
				returnType: typeof(double),
				declaringType: typeof(BlockoutTimeSlotItem),
				defaultValue: (double)70);
		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public BlockoutTimeSlotItem() : base()
		{
			this.SetBinding(HourHeightProperty, new Binding(nameof(HourHeight), source: this));
		}
	}
}
