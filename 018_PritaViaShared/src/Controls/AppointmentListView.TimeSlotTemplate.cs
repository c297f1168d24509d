/*
 * Builds the list row for a time slot as a ViewCell holding a two-column grid, with times on the
 * left and a blockout item on the right. Tapping a row runs this view's ItemSelectedCommand with
 * the row's item. Colours and the date converter come from FindResource, which checks this view's
 * resources before the application's.
 */
using PritaVia.Base;
using PritaVia.Shared.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentListView : ContentViewBase {
		public AppointmentListView() {
		}

		///<summary>Builds the row template for a time slot: start and end times on the left, a blockout item on the right.</summary>
		private DataTemplate CreateTimeSlotTemplate() {
			// The factory runs once per row the list creates, so each row gets its own grid,
			// labels and tap recognizer.
			return new DataTemplate(() => {
				Grid grid=new Grid {
					HorizontalOptions=LayoutOptions.FillAndExpand,
					ColumnSpacing=1,
					Padding=new Thickness(1,0),
				};
				TapGestureRecognizer tapGestureRecognizer=new TapGestureRecognizer();
				// The source is this view, not the row's item, because the row's binding context
				// is the item and the command lives on the list view.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("ItemSelectedCommand",source:this));
				// Binding "." passes the whole row item as the command parameter.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
				grid.GestureRecognizers.Add(tapGestureRecognizer);
				// A 1:5 star split gives the times one sixth of the width, for example about 60 of
				// 360 units.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(5,GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				StackLayout stackTimes=new StackLayout {
					Orientation=StackOrientation.Vertical,
					HorizontalOptions=LayoutOptions.FillAndExpand,
					BackgroundColor=Color.White,
				};
				Grid.SetColumn(stackTimes,0);
				Label labelStartTime=new Label {
					FontAttributes=FontAttributes.Bold,
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					TextColor=(Color)FindResource("colorPrimary"),
				};
				// The format string is handed to DatetimeConverter as its parameter.
				labelStartTime.SetBinding(Label.TextProperty,new Binding("StartTime",converter:(IValueConverter)FindResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
				stackTimes.Children.Add(labelStartTime);
				Label labelEndTime=new Label {
					TextColor=(Color)FindResource("colorPrimary"),
				};
				labelEndTime.SetBinding(Label.TextProperty,new Binding("EndTime",converter:(IValueConverter)FindResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
				stackTimes.Children.Add(labelEndTime);
				grid.Children.Add(stackTimes);
				StackLayout stackBlockout=new StackLayout {
					HorizontalOptions=LayoutOptions.FillAndExpand,
					BackgroundColor=Color.White,
				};
				Grid.SetColumn(stackBlockout,1);
				// No binding is set, so the item relies on the binding context it inherits from
				// the row.
				stackBlockout.Children.Add(new BlockoutTimeSlotItem { HeightRequest=50 });
				grid.Children.Add(stackBlockout);
				return new ViewCell { View=grid };
			});
		}

		///<summary>Looks up a resource on this view first, then on the application.</summary>
		private object FindResource(string key) {
			// Checking local resources first lets the view override application-wide values with
			// the same key.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Returns null when neither dictionary has the key.
			return null;
		}
	}
}
