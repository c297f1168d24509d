/*
 * Builds, in the constructor of this list view, a factory that creates one ViewCell per
 * appointment row. Each row is a two-column Grid: the left column shows the bound StartTime and
 * EndTime, and the right column holds a BlockoutTimeSlotItem. A tap anywhere on the row sends the
 * row's item to ItemSelectedCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentListView: PritaVia.Base.ContentViewBase
	{
        public AppointmentListView()
		{
            // The lambda is handed to LoadDataTemplate rather than run here, so each call builds a
            // fresh set of views and a fresh gesture for one cell.
            this.LoadDataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The command is looked up on _AppointmentListView rather than on the row's own
                // binding context, which is the list item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand", source: _AppointmentListView));
                // Binding to "." passes the cell's BindingContext, the item itself, as the command
                // parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var startTimeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = (Color)App.Current.Resources["colorPrimary"]
                };
                // If the resource is not an IValueConverter, the as cast gives null and the
                // binding runs without a converter.
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartTime",converter: (App.Current.Resources["DatetimeConverter"] as IValueConverter),converterParameter:"hh:mm tt" ));

                var endTimeLabel = new Label
                {
                    TextColor = (Color)App.Current.Resources["colorPrimary"]
                };
                endTimeLabel.SetBinding(Label.TextProperty, new Binding("EndTime",converter: (App.Current.Resources["DatetimeConverter"] as IValueConverter),converterParameter:"hh:mm tt" ));

                var timeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Children =
                    {
                        startTimeLabel,
                        endTimeLabel
                    }
                };
                // Column 0 is the 1* column. On a 360-unit-wide grid, minus 2 for padding and 1
                // for spacing, it gets 357/6 = 59.5 units.
                Grid.SetColumn(timeLayout, 0);

                var blockoutLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Children =
                    {
                        new BlockoutTimeSlotItem
                        {
                            HeightRequest = 50
                        },
                    }
                };
                // Column 1 is the 5* column, so it gets the other 297.5 units of that example.
                Grid.SetColumn(blockoutLayout, 1);

                return new ViewCell
                {
                    View = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 1,
                        Padding = new Thickness(1, 0),
                        GestureRecognizers =
                        {
                            tapGesture,
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star)}
                        },
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }
                        },
                        Children =
                        {
                            timeLayout,
                            blockoutLayout
                        }
                    }
                };
            });
        }
    }
}
