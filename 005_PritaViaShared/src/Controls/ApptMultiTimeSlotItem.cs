/*
 * Multi-appointment row that stretches across the available width and lets taps on its own area
 * reach the enclosing layout.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class ApptMultiTimeSlotItem : MultiTimeSlotItem
	{
		public ApptMultiTimeSlotItem() : base()
		{
			this.SetBinding(HourHeightProperty, new Binding(nameof(HourHeight), source: this));
			this.SetValue(HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			this.SetValue(InputTransparentProperty, true);//tap pass through to layout
			// With cascading off, children still receive their own taps.
			this.SetValue(CascadeInputTransparentProperty, false);
		}
	}
}
