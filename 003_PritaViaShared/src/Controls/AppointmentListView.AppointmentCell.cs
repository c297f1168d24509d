/*
 * Builds the row template for the appointment list and resolves the resources that row needs.
 * CreateAppointmentCell lays out a two-column grid, binds its labels and inner stack to the row's
 * item, and fetches colors, converters and a template selector through FindResource. A tap on a
 * row sends that row's item to this view's ItemSelectedCommand.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    public partial class AppointmentListView : ContentViewBase
    {
		///<summary>Builds one row of the appointment list: the time range on the left and the appointments in that slot on the right.</summary>
		private ViewCell CreateAppointmentCell()
		{
			Grid grid=new Grid
			{
				HorizontalOptions=LayoutOptions.FillAndExpand,
				ColumnSpacing=1,
				Padding=new Thickness(1,0),
			};
			TapGestureRecognizer tapGesture=new TapGestureRecognizer();
			// The command comes from this control via source:this, while the parameter on the next
			// line binds to the cell's own context, so the handler receives the tapped row's item.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("ItemSelectedCommand",source:this));
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
			grid.GestureRecognizers.Add(tapGesture);
			// Star widths of 1 and 5 give the times column one sixth of the row; in a 600-unit row
			// that is roughly 100 for times and 500 for appointments.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
			StackLayout stackTimes=new StackLayout
			{
				Orientation=StackOrientation.Vertical,
				HorizontalOptions=LayoutOptions.FillAndExpand,
			};
			Grid.SetColumn(stackTimes,0);
			Label labelStart=new Label
			{
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
				TextColor=(Color)FindResource("colorPrimary"),
			};
			labelStart.SetBinding(Label.TextProperty,new Binding("StartTime",
				converter:(IValueConverter)FindResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
			stackTimes.Children.Add(labelStart);
			Label labelEnd=new Label
			{
				TextColor=(Color)FindResource("colorPrimary"),
			};
			labelEnd.SetBinding(Label.TextProperty,new Binding("EndTime",
				converter:(IValueConverter)FindResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
			stackTimes.Children.Add(labelEnd);
			grid.Children.Add(stackTimes);
			StackLayout stackAppts=new StackLayout
			{
				Orientation=StackOrientation.Horizontal,
			};
			Grid.SetColumn(stackAppts,1);
			// Each entry in ListAppts becomes one child of this horizontal stack, with its
			// template picked per item by the selector set next.
			stackAppts.SetBinding(BindableLayout.ItemsSourceProperty,new Binding("ListAppts"));
			stackAppts.SetValue(BindableLayout.ItemTemplateSelectorProperty,FindResource("multiTimeSlotTemplateSelector"));
			grid.Children.Add(stackAppts);
			return new ViewCell { View=grid };
		}

		///<summary>Looks up a resource on this view first, then on the application.</summary>
		private object FindResource(string key)
		{
			// This view's own dictionary is checked first, so a key defined here overrides the
			// application-wide one.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Null means neither dictionary has the key.
			return null;
		}
    }
}
