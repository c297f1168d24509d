/*
 * Builds the two DataTemplates that the appointment list uses for its rows: one creates an
 * appointment slot item, the other a blockout slot item. Each template gives its item a 50-unit
 * height request, fills horizontally, and adds a 2-unit bottom margin as a gap between rows. Only
 * the appointment item binds to row data, taking its accent and background colors from it.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	public partial class AppointmentListView : ContentViewBase {

		///<summary>Template for a single appointment slot in the list.</summary>
		private DataTemplate CreateAppointmentTimeSlotTemplate() {
			// The factory lambda runs for each realized row, so every row gets its own item
			// instance.
			return new DataTemplate(() => {
				AppointmentTimeSlotItem appointmentTimeSlotItem=new AppointmentTimeSlotItem();
				appointmentTimeSlotItem.SetValue(View.MarginProperty,new Thickness(0,0,0,2));
				appointmentTimeSlotItem.SetValue(Frame.HasShadowProperty,false);
				appointmentTimeSlotItem.SetValue(View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
				// Grid columns are zero-based, so this places the item in a parent Grid's second
				// column.
				Grid.SetColumn(appointmentTimeSlotItem,1);
				appointmentTimeSlotItem.SetValue(VisualElement.IsEnabledProperty,false);
				appointmentTimeSlotItem.SetValue(AppointmentTimeSlotItem.HourHeightProperty,50d);
				// Both binding paths resolve against each row's BindingContext.
				appointmentTimeSlotItem.SetBinding(AppointmentTimeSlotItem.AppointmentAccentColorProperty,new Binding("ApptCur.HygienistColor"));
				appointmentTimeSlotItem.SetBinding(VisualElement.BackgroundColorProperty,new Binding("ApptColorWithSelection"));
				appointmentTimeSlotItem.SetValue(VisualElement.HeightRequestProperty,50d);
				return appointmentTimeSlotItem;
			});
		}

		///<summary>Template for a single blockout slot in the list.</summary>
		private DataTemplate CreateBlockoutTimeSlotTemplate() {
			return new DataTemplate(() => {
				BlockoutTimeSlotItem blockoutTimeSlotItem=new BlockoutTimeSlotItem();
				blockoutTimeSlotItem.SetValue(View.MarginProperty,new Thickness(0,0,0,2));
				blockoutTimeSlotItem.SetValue(View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
				blockoutTimeSlotItem.SetValue(VisualElement.HeightRequestProperty,50d);
				return blockoutTimeSlotItem;
			});
		}
	}
}
