/*
 * Builds, in code, the list cell for one time slot and resolves the styles, converter and template
 * it needs by key. The cell's bindings read from the slot that becomes its binding context, except
 * the tap command, which is read from this view. Resources come through FindResource, which checks
 * this view's dictionary before the application's.
 */
using PritaVia.Base;
using PritaVia.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentListView : ContentViewBase
    {
        public AppointmentListView()
        {
            // Loads the XAML half of this class, which fills any resources declared there;
            // FindResource reads them later.
            InitializeComponent();
        }

        ///<summary>Builds the cell for one time slot: the start and end time on the left, the slot's appointments on the right.
        ///Tapping the cell runs ItemSelectedCommand with the slot as parameter.</summary>
        private ViewCell CreateTimeSlotCell()
        {
            ViewCell viewCell = new ViewCell();
            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 1,
                Padding = new Thickness(1, 0),
            };
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // With source set to this, the command comes from the list view rather than from the
            // slot, so all cells share one command.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand", source: this));
            // The "." path binds the parameter to the cell's own binding context, which is the
            // slot item itself.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGestureRecognizer);
            // Star widths 1 and 5 split the space one sixth to five sixths; at 360 wide, less 2 of
            // padding and 1 of spacing, that is 59.5 for the times and 297.5 for the appointments.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            StackLayout stackTimes = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };
            Grid.SetColumn(stackTimes, 0);
            Label labelStartTime = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = (Color)FindResource("colorPrimary"),
            };
            // The pattern string goes to the converter as its parameter; how it is applied depends
            // on that converter.
            labelStartTime.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindResource("DatetimeConverter"), converterParameter: "hh:mm tt"));
            stackTimes.Children.Add(labelStartTime);
            Label labelEndTime = new Label
            {
                TextColor = (Color)FindResource("colorPrimary"),
            };
            labelEndTime.SetBinding(Label.TextProperty, new Binding("EndTime", converter: (IValueConverter)FindResource("DatetimeConverter"), converterParameter: "hh:mm tt"));
            stackTimes.Children.Add(labelEndTime);
            grid.Children.Add(stackTimes);
            StackLayout stackAppts = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetColumn(stackAppts, 1);
            // BindableLayout adds one child per item of ListAppts and lays the appointments out
            // side by side.
            stackAppts.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListAppts"));
            BindableLayout.SetItemTemplate(stackAppts, (DataTemplate)FindResource("appointmentCellTemplate"));
            grid.Children.Add(stackAppts);
            viewCell.View = grid;
            return viewCell;
        }

        ///<summary>Looks a resource up in this view's resources first, then in the application's.</summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // Application.Current can be null, so it is checked before its dictionary is read.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A missing key yields null, and each caller's cast then decides what happens.
            return null;
        }
    }
}
