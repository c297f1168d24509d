/*
 * Builds the appointments screen in code: a date title bar, hour and operatory columns, and
 * date-picker and pinboard panels, all bound to a new AppointmentsVM. The floating buttons nest
 * through ViewBehindProperty, with trash outermost around the main layout.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class AppointmentsPage : global::PritaVia.Base.PageBase
    {
        private void InitializeComponent()
        {
            ContentView contentView = new ContentView();
            ResourceDictionary resources = new ResourceDictionary();
            // Item templates; their content is loaded by the nested template loaders.
            rx opLoader = new rx();
            DataTemplate opTemplate = new DataTemplate(opLoader.LoadDataTemplate);
            opLoader.parentValues = new object[] { opTemplate, resources, contentView, this };
            opLoader.root = this;
            resources.Add("op", opTemplate);
            ry opHeaderLoader = new ry();
            DataTemplate opHeaderTemplate = new DataTemplate(opHeaderLoader.LoadDataTemplate);
            opHeaderLoader.parentValues = new object[] { opHeaderTemplate, resources, contentView, this };
            opHeaderLoader.root = this;
            resources.Add("opHeader", opHeaderTemplate);
            rz pinboardLoader = new rz();
            DataTemplate pinboardTemplate = new DataTemplate(pinboardLoader.LoadDataTemplate);
            pinboardLoader.parentValues = new object[] { pinboardTemplate, resources, contentView, this };
            pinboardLoader.root = this;
            resources.Add("pinboard", pinboardTemplate);
            contentView.Resources = resources;
            Title = "Appointments";
            // Title bar
            StackLayout titleLayout = new StackLayout();
            titleLayout.Orientation = StackOrientation.Horizontal;
            Image imagePrevDay = new Image();
            imagePrevDay.Source = LoadImageResource("PritaVia.Base.Resources.ic_left_arrow_white.png");
            imagePrevDay.HorizontalOptions = LayoutOptions.Start;
            imagePrevDay.WidthRequest = 25d;
            imagePrevDay.VerticalOptions = LayoutOptions.CenterAndExpand;
            TapGestureRecognizer tapPrevDay = new TapGestureRecognizer();
            tapPrevDay.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DecrementDate"));
            imagePrevDay.GestureRecognizers.Add(tapPrevDay);
            titleLayout.Children.Add(imagePrevDay);
            Label labelDate = new Label();
            labelDate.HorizontalOptions = LayoutOptions.Start;
            labelDate.VerticalOptions = LayoutOptions.Center;
            labelDate.TextColor = (Color)FindStaticResource("colorLight1");
            labelDate.FontSize = Device.GetNamedSize(Device.Idiom == TargetIdiom.Phone ? NamedSize.Medium : NamedSize.Large, typeof(Label));
            labelDate.SetBinding(Label.TextProperty, new Binding("DateCur", converter: (IValueConverter)FindStaticResource("DatetimeConverter"), converterParameter: "MM/dd/yyyy"));
            titleLayout.Children.Add(labelDate);
            Image imageNextDay = new Image();
            imageNextDay.Source = LoadImageResource("PritaVia.Base.Resources.ic_right_arrow_white.png");
            imageNextDay.HorizontalOptions = LayoutOptions.StartAndExpand;
            imageNextDay.WidthRequest = 25d;
            imageNextDay.VerticalOptions = LayoutOptions.CenterAndExpand;
            TapGestureRecognizer tapNextDay = new TapGestureRecognizer();
            tapNextDay.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("IncrementDate"));
            imageNextDay.GestureRecognizers.Add(tapNextDay);
            titleLayout.Children.Add(imageNextDay);
            ImageButton buttonSwitchView = new ImageButton();
            buttonSwitchView.HorizontalOptions = LayoutOptions.End;
            buttonSwitchView.VerticalOptions = LayoutOptions.Center;
            buttonSwitchView.BackgroundColor = Color.Transparent;
            buttonSwitchView.WidthRequest = 30d;
            buttonSwitchView.SetBinding(ImageButton.CommandProperty, new Binding("SwitchApptViewCommand"));
            buttonSwitchView.Source = LoadImageResource("PritaVia.Base.Resources.ic_appt_views_white.png");
            titleLayout.Children.Add(buttonSwitchView);
            ImageButton buttonRefresh = new ImageButton();
            buttonRefresh.HorizontalOptions = LayoutOptions.End;
            buttonRefresh.VerticalOptions = LayoutOptions.Center;
            buttonRefresh.BackgroundColor = Color.Transparent;
            buttonRefresh.WidthRequest = 30d;
            buttonRefresh.SetBinding(ImageButton.CommandProperty, new Binding("Refresh"));
            buttonRefresh.Source = LoadImageResource("PritaVia.Base.Resources.ic_sync_white.png");
            titleLayout.Children.Add(buttonRefresh);
            NavigationPage.SetTitleView(this, titleLayout);
            BindingContext = new AppointmentsVM();
            // Floating buttons
            ODFloatingButtonView buttonTrash = new ODFloatingButtonView();
            buttonTrash.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            buttonTrash.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty, new Binding("AppointmentTrashDropCommand"));
            buttonTrash.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding("IsApptDragging"));
            buttonTrash.SetValue(ODFloatingButtonView.HoverColorProperty, Color.Red);
            buttonTrash.ButtonImageSource = LoadImageResource("PritaVia.Base.Resources.ic_trash_black.png");
            buttonTrash.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            ODFloatingButtonView buttonPin = new ODFloatingButtonView();
            buttonPin.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, new Binding("TogglePinboard"));
            buttonPin.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.TopRight);
            buttonPin.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty, new Binding("AppointmentPinDropCommand"));
            buttonPin.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding("IsPinBoardButtonVisible"));
            buttonPin.ButtonImageSource = LoadImageResource("PritaVia.Base.Resources.ic_pin_black.png");
            buttonPin.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            ODFloatingButtonView buttonCalendar = new ODFloatingButtonView();
            buttonCalendar.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, new Binding("ToggleDatePicker"));
            buttonCalendar.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            buttonCalendar.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding("IsDatePickerButtonVisible"));
            buttonCalendar.ButtonImageSource = LoadImageResource("PritaVia.Base.Resources.ic_calendar_black.png");
            buttonCalendar.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            // Main content
            StackLayout layoutMain = new StackLayout();
            layoutMain.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackLayout layoutOps = new StackLayout();
            layoutOps.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasOps"));
            // Appointment grid, hour column and operatory columns
            StackLayout layoutOpList = new StackLayout();
            layoutOpList.Spacing = 0d;
            layoutOpList.Orientation = StackOrientation.Horizontal;
            layoutOpList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListOperatories"));
            BindableLayout.SetItemTemplate(layoutOpList, opTemplate);
            ScrollView rootScrollView = new ScrollView();
            rootScrollView.SetValue(Grid.ColumnProperty, 2);
            rootScrollView.SetValue(Grid.RowProperty, 0);
            rootScrollView.SetValue(Grid.ColumnSpanProperty, 55);
            rootScrollView.Orientation = ScrollOrientation.Horizontal;
            rootScrollView.WidthRequest = 1000000d;
            rootScrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            rootScrollView.Content = layoutOpList;
            // Operatory names header
            ScrollView opNameScrollView = new ScrollView();
            opNameScrollView.Orientation = ScrollOrientation.Horizontal;
            opNameScrollView.Margin = new Thickness(44d, 0d, 0d, 0d);
            opNameScrollView.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: rootScrollView));
            opNameScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            StackLayout layoutOpHeaders = new StackLayout();
            layoutOpHeaders.HorizontalOptions = LayoutOptions.CenterAndExpand;
            layoutOpHeaders.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListOperatories"));
            BindableLayout.SetItemTemplate(layoutOpHeaders, opHeaderTemplate);
            layoutOpHeaders.Orientation = StackOrientation.Horizontal;
            layoutOpHeaders.Spacing = 0d;
            opNameScrollView.Content = layoutOpHeaders;
            layoutOps.Children.Add(opNameScrollView);
            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            absoluteLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackLayout layoutOverlay = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(layoutOverlay, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(layoutOverlay, AbsoluteLayoutFlags.All);
            ScrollView scrollViewMain = new ScrollView();
            Grid gridAppts = new Grid();
            gridAppts.ColumnSpacing = 0d;
            gridAppts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(43d) });
            gridAppts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d) });
            gridAppts.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            StackLayout layoutHours = new StackLayout();
            layoutHours.Margin = new Thickness(0d, 5d);
            Grid.SetRow(layoutHours, 0);
            Grid.SetColumn(layoutHours, 0);
            layoutHours.Spacing = 0d;
            layoutHours.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListHours"));
            AbsoluteLayout.SetLayoutBounds(layoutHours, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(layoutHours, AbsoluteLayoutFlags.All);
            sa hourLoader = new sa();
            DataTemplate hourTemplate = new DataTemplate(hourLoader.LoadDataTemplate);
            hourLoader.parentValues = new object[] { hourTemplate, layoutHours, gridAppts, scrollViewMain, layoutOverlay, absoluteLayout, layoutOps, layoutMain, buttonCalendar, buttonPin, buttonTrash, contentView, this };
            hourLoader.root = this;
            BindableLayout.SetItemTemplate(layoutHours, hourTemplate);
            gridAppts.Children.Add(layoutHours);
            BoxView boxHourDivider = new BoxView();
            Grid.SetColumn(boxHourDivider, 1);
            boxHourDivider.WidthRequest = 3d;
            boxHourDivider.Margin = new Thickness(0d, 15d, 0d, 0d);
            boxHourDivider.BackgroundColor = Color.Black;
            gridAppts.Children.Add(boxHourDivider);
            gridAppts.Children.Add(rootScrollView);
            scrollViewMain.Content = gridAppts;
            layoutOverlay.Children.Add(scrollViewMain);
            // Date picker panel
            Frame frameDatePicker = new Frame();
            frameDatePicker.BorderColor = Color.Black;
            frameDatePicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDatePickerShowing"));
            Grid gridDatePicker = new Grid();
            gridDatePicker.RowSpacing = 0d;
            gridDatePicker.ColumnSpacing = 0d;
            gridDatePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90d, GridUnitType.Star) });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45d) });
            gridDatePicker.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ODDatePicker datePicker = new ODDatePicker();
            datePicker.SetBinding(ODDatePicker.DateProperty, new Binding("DateCur", BindingMode.TwoWay));
            datePicker.SetBinding(ODDatePicker.DateSelectedCommandProperty, new Binding("DateChangedCommand"));
            Grid.SetColumn(datePicker, 0);
            gridDatePicker.Children.Add(datePicker);
            Button buttonToday = new Button();
            Grid.SetColumn(buttonToday, 1);
            buttonToday.Text = "Today";
            buttonToday.Margin = new Thickness(0d, 0d, 5d, 0d);
            buttonToday.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            buttonToday.SetBinding(Button.CommandProperty, new Binding("GoToToday"));
            buttonToday.WidthRequest = 65d;
            gridDatePicker.Children.Add(buttonToday);
            Grid gridDatePickerClose = new Grid();
            gridDatePickerClose.RowSpacing = 0d;
            gridDatePickerClose.ColumnSpacing = 0d;
            gridDatePickerClose.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridDatePickerClose.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(gridDatePickerClose, 2);
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d) });
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridDatePickerClose.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView boxDatePickerDivider = new BoxView();
            boxDatePickerDivider.BackgroundColor = Color.Black;
            Grid.SetColumn(boxDatePickerDivider, 0);
            gridDatePickerClose.Children.Add(boxDatePickerDivider);
            CachedImage imageDatePickerClose = new CachedImage();
            imageDatePickerClose.DownsampleToViewSize = true;
            Grid.SetColumn(imageDatePickerClose, 1);
            imageDatePickerClose.HeightRequest = 30d;
            imageDatePickerClose.WidthRequest = 30d;
            imageDatePickerClose.HorizontalOptions = LayoutOptions.End;
            imageDatePickerClose.Source = LoadImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapDatePickerClose = new TapGestureRecognizer();
            tapDatePickerClose.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ToggleDatePicker"));
            tapDatePickerClose.NumberOfTapsRequired = 1;
            imageDatePickerClose.GestureRecognizers.Add(tapDatePickerClose);
            gridDatePickerClose.Children.Add(imageDatePickerClose);
            gridDatePicker.Children.Add(gridDatePickerClose);
            frameDatePicker.Content = gridDatePicker;
            layoutOverlay.Children.Add(frameDatePicker);
            // Pinboard panel
            Frame framePinboard = new Frame();
            framePinboard.BorderColor = Color.Black;
            framePinboard.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPinboardVisable"));
            Grid gridPinboard = new Grid();
            gridPinboard.RowSpacing = 0d;
            gridPinboard.ColumnSpacing = 0d;
            gridPinboard.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70d, GridUnitType.Star) });
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
            gridPinboard.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            StackLayout layoutPinboardAppts = new StackLayout();
            Grid.SetColumn(layoutPinboardAppts, 0);
            layoutPinboardAppts.Spacing = 0d;
            layoutPinboardAppts.HorizontalOptions = LayoutOptions.FillAndExpand;
            layoutPinboardAppts.Orientation = StackOrientation.Horizontal;
            BindableLayout.SetItemTemplate(layoutPinboardAppts, pinboardTemplate);
            layoutPinboardAppts.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("PinboardAppointments"));
            gridPinboard.Children.Add(layoutPinboardAppts);
            Grid gridPinboardButtons = new Grid();
            gridPinboardButtons.RowSpacing = 0d;
            gridPinboardButtons.ColumnSpacing = 0d;
            gridPinboardButtons.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridPinboardButtons.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(gridPinboardButtons, 1);
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridPinboardButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView boxPinboardDivider = new BoxView();
            boxPinboardDivider.BackgroundColor = Color.Black;
            Grid.SetColumn(boxPinboardDivider, 0);
            gridPinboardButtons.Children.Add(boxPinboardDivider);
            Button buttonClear = new Button();
            buttonClear.Text = "Clear";
            Grid.SetColumn(buttonClear, 1);
            buttonClear.SetBinding(Button.CommandProperty, new Binding("ClearPinboard"));
            buttonClear.WidthRequest = 50d;
            buttonClear.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            buttonClear.Margin = new Thickness(5d, 0d, 5d, 0d);
            gridPinboardButtons.Children.Add(buttonClear);
            CachedImage imagePinboardClose = new CachedImage();
            imagePinboardClose.DownsampleToViewSize = true;
            Grid.SetColumn(imagePinboardClose, 2);
            imagePinboardClose.HeightRequest = 30d;
            imagePinboardClose.WidthRequest = 30d;
            imagePinboardClose.HorizontalOptions = LayoutOptions.End;
            imagePinboardClose.Source = LoadImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapPinboardClose = new TapGestureRecognizer();
            tapPinboardClose.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TogglePinboard"));
            tapPinboardClose.NumberOfTapsRequired = 1;
            imagePinboardClose.GestureRecognizers.Add(tapPinboardClose);
            gridPinboardButtons.Children.Add(imagePinboardClose);
            gridPinboard.Children.Add(gridPinboardButtons);
            framePinboard.Content = gridPinboard;
            layoutOverlay.Children.Add(framePinboard);
            absoluteLayout.Children.Add(layoutOverlay);
            layoutOps.Children.Add(absoluteLayout);
            layoutMain.Children.Add(layoutOps);
            // Shown when there are no operatories
            StackLayout layoutNoOps = new StackLayout();
            layoutNoOps.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasOps", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            Label labelNoOps = new Label();
            labelNoOps.Text = "No Operatories were found.  Setup operatories and try again.";
            labelNoOps.Margin = new Thickness(10d);
            layoutNoOps.Children.Add(labelNoOps);
            layoutMain.Children.Add(layoutNoOps);
            buttonCalendar.SetValue(ODFloatingButtonView.ViewBehindProperty, layoutMain);
            buttonPin.SetValue(ODFloatingButtonView.ViewBehindProperty, buttonCalendar);
            buttonTrash.SetValue(ODFloatingButtonView.ViewBehindProperty, buttonPin);
            contentView.Content = buttonTrash;
            Content = contentView;
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "apptPage", this);
            RegisterElementName(nameScope, "_opNameScrollView", opNameScrollView);
            RegisterElementName(nameScope, "scrollView", scrollViewMain);
            RegisterElementName(nameScope, "_rootScrollView", rootScrollView);
            RegisterElementName(nameScope, "listOps", layoutOpList);
            RegisterElementName(nameScope, "_datePicker", datePicker);
            apptPage = this;
            _opNameScrollView = opNameScrollView;
            scrollView = scrollViewMain;
            _rootScrollView = rootScrollView;
            listOps = layoutOpList;
            _datePicker = datePicker;
        }

        private static ImageSource LoadImageResource(string resourceName)
        {
            ImageResourceExtension imageResource = new ImageResourceExtension();
            imageResource.Source = resourceName;
            return (ImageSource)((IMarkupExtension)imageResource).ProvideValue(null);
        }

        private static object FindStaticResource(string key)
        {
            object value = null;
            // Yields null when there is no current application, no resource dictionary or no such
            // key.
            Application.Current?.Resources?.TryGetValue(key, out value);
            return value;
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
