/*
 * Builds, in code, the Xamarin.Forms ViewCell for one appointment row. It is a two-column grid
 * with the row's bound start and end times on the left and its appointments laid side by side on
 * the right. Tapping the grid sends the row's binding context to this view's ItemSelectedCommand.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Controls
{
	public partial class AppointmentListView : ContentViewBase
	{
		///<summary>Builds the cell for one row: the start and end times on the left and the row's appointments on the right.</summary>
		private object CreateAppointmentRowCell() {
			ViewCell viewCell=new ViewCell();
			Grid grid=new Grid();
			grid.HorizontalOptions=LayoutOptions.FillAndExpand;
			grid.ColumnSpacing=1;
			grid.Padding=new Thickness(1,0);
			TapGestureRecognizer tapGestureRecognizer=new TapGestureRecognizer();
			// The binding source is this view, not the row item, so the command resolves on
			// AppointmentListView.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("ItemSelectedCommand",source:this));
			// Path "." passes the whole row object as the command parameter.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
			grid.GestureRecognizers.Add(tapGestureRecognizer);
			// Star widths split the width 1:5, so with 600 units free the times column gets 100
			// and the appointments 500.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			StackLayout stackLayoutTimes=new StackLayout();
			Grid.SetColumn(stackLayoutTimes,0);
			stackLayoutTimes.Orientation=StackOrientation.Vertical;
			stackLayoutTimes.HorizontalOptions=LayoutOptions.FillAndExpand;
			stackLayoutTimes.BackgroundColor=Color.White;
			Label labelStartTime=new Label();
			labelStartTime.FontAttributes=FontAttributes.Bold;
			labelStartTime.FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label));
			labelStartTime.TextColor=(Color)GetStaticResource("colorPrimary");
			// The format string reaches DatetimeConverter as its converter parameter.
			labelStartTime.SetBinding(Label.TextProperty,new Binding("StartTime",converter:(IValueConverter)GetStaticResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
			stackLayoutTimes.Children.Add(labelStartTime);
			Label labelEndTime=new Label();
			labelEndTime.TextColor=(Color)GetStaticResource("colorPrimary");
			labelEndTime.SetBinding(Label.TextProperty,new Binding("EndTime",converter:(IValueConverter)GetStaticResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
			stackLayoutTimes.Children.Add(labelEndTime);
			grid.Children.Add(stackLayoutTimes);
			StackLayout stackLayoutAppts=new StackLayout();
			Grid.SetColumn(stackLayoutAppts,1);
			stackLayoutAppts.Orientation=StackOrientation.Horizontal;
			stackLayoutAppts.HorizontalOptions=LayoutOptions.FillAndExpand;
			stackLayoutAppts.SetBinding(BindableLayout.ItemsSourceProperty,new Binding("ListAppts"));
			// Each item in the row's ListAppts is rendered with the appointmentCellTemplate
			// resource. The cast throws if that resource is not a DataTemplate.
			BindableLayout.SetItemTemplate(stackLayoutAppts,(DataTemplate)GetStaticResource("appointmentCellTemplate"));
			grid.Children.Add(stackLayoutAppts);
			viewCell.View=grid;
			return viewCell;
		}
	}
}
