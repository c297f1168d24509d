/*
 * Builds the staff appointments screen in code: a date title bar, the operatory schedule grid,
 * date-picker and pinboard overlays, and floating buttons, all bound by property name to an
 * AppointmentsVM.
 */
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms;
using ODMobileVitals;
using PritaVia.Base;
using PritaVia.Base.Templates;
using PritaVia.Shared.Clipboard;
using PritaVia.Shared.Clipboard.Staff;
using PritaVia.Shared.Controls;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {

        public AppointmentsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The floating buttons nest through ViewBehind (trash over pinboard over date picker over
        /// the main stack), so only the trash button becomes the body content.
        /// </summary>
        private void InitializeComponent()
        {
            apptPage = this;
            DataTemplate templateOp = new DataTemplate(CreateOpView);
            DataTemplate templateOpHeader = new DataTemplate(CreateOpHeaderView);
            DataTemplate templatePinboard = new DataTemplate(CreatePinboardView);
            ResourceDictionary resources = new ResourceDictionary();
            resources.Add("op", templateOp);
            resources.Add("opHeader", templateOpHeader);
            resources.Add("pinboard", templatePinboard);
            Title = "Appointments";
            //Title bar
            StackLayout titleView = new StackLayout();
            titleView.Orientation = StackOrientation.Horizontal;
            Image imageDecrement = new Image();
            imageDecrement.Source = GetImageResource("PritaVia.Base.Resources.ic_left_arrow_white.png");
            imageDecrement.HorizontalOptions = LayoutOptions.Start;
            imageDecrement.WidthRequest = 25;
            imageDecrement.VerticalOptions = LayoutOptions.CenterAndExpand;
            TapGestureRecognizer tapDecrement = new TapGestureRecognizer();
            tapDecrement.SetBinding(TapGestureRecognizer.CommandProperty, "DecrementDate");
            imageDecrement.GestureRecognizers.Add(tapDecrement);
            titleView.Children.Add(imageDecrement);
            Label labelDate = new Label();
            labelDate.HorizontalOptions = LayoutOptions.Start;
            labelDate.VerticalOptions = LayoutOptions.Center;
            labelDate.TextColor = (Color)Application.Current.Resources["colorLight1"];
            if(Device.Idiom == TargetIdiom.Phone) {
                labelDate.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
            else {
                labelDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
            labelDate.SetBinding(Label.TextProperty, new Binding("DateCur", converter: (IValueConverter)Application.Current.Resources["DatetimeConverter"], converterParameter: "MM/dd/yyyy"));
            titleView.Children.Add(labelDate);
            Image imageIncrement = new Image();
            imageIncrement.Source = GetImageResource("PritaVia.Base.Resources.ic_right_arrow_white.png");
            imageIncrement.HorizontalOptions = LayoutOptions.StartAndExpand;
            imageIncrement.WidthRequest = 25;
            imageIncrement.VerticalOptions = LayoutOptions.CenterAndExpand;
            TapGestureRecognizer tapIncrement = new TapGestureRecognizer();
            tapIncrement.SetBinding(TapGestureRecognizer.CommandProperty, "IncrementDate");
            imageIncrement.GestureRecognizers.Add(tapIncrement);
            titleView.Children.Add(imageIncrement);
            ImageButton buttonSwitchView = new ImageButton();
            buttonSwitchView.HorizontalOptions = LayoutOptions.End;
            buttonSwitchView.VerticalOptions = LayoutOptions.Center;
            buttonSwitchView.BackgroundColor = Color.Transparent;
            buttonSwitchView.WidthRequest = 30;
            buttonSwitchView.SetBinding(ImageButton.CommandProperty, "SwitchApptViewCommand");
            buttonSwitchView.Source = GetImageResource("PritaVia.Base.Resources.ic_appt_views_white.png");
            titleView.Children.Add(buttonSwitchView);
            ImageButton buttonRefresh = new ImageButton();
            buttonRefresh.HorizontalOptions = LayoutOptions.End;
            buttonRefresh.VerticalOptions = LayoutOptions.Center;
            buttonRefresh.BackgroundColor = Color.Transparent;
            buttonRefresh.WidthRequest = 30;
            buttonRefresh.SetBinding(ImageButton.CommandProperty, "Refresh");
            buttonRefresh.Source = GetImageResource("PritaVia.Base.Resources.ic_sync_white.png");
            titleView.Children.Add(buttonRefresh);
            NavigationPage.SetTitleView(this, titleView);
            BindingContext = new AppointmentsVM();
            //Body
            ContentView contentView = new ContentView();
            contentView.Resources = resources;
            ODFloatingButtonView buttonTrash = new ODFloatingButtonView();
            buttonTrash.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            buttonTrash.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty, "AppointmentTrashDropCommand");
            buttonTrash.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, "IsApptDragging");
            buttonTrash.SetValue(ODFloatingButtonView.HoverColorProperty, Color.Red);
            buttonTrash.ButtonImageSource = GetImageResource("PritaVia.Base.Resources.ic_trash_black.png");
            buttonTrash.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            ODFloatingButtonView buttonPinboard = new ODFloatingButtonView();
            buttonPinboard.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, "TogglePinboard");
            buttonPinboard.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomLeft);
            buttonPinboard.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty, "AppointmentPinDropCommand");
            buttonPinboard.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, "IsPinBoardButtonVisible");
            buttonPinboard.ButtonImageSource = GetImageResource("PritaVia.Base.Resources.ic_pin_black.png");
            buttonPinboard.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            ODFloatingButtonView buttonDatePicker = new ODFloatingButtonView();
            buttonDatePicker.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, "ToggleDatePicker");
            buttonDatePicker.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            buttonDatePicker.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, "IsDatePickerButtonVisible");
            buttonDatePicker.ButtonImageSource = GetImageResource("PritaVia.Base.Resources.ic_calendar_black.png");
            buttonDatePicker.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            StackLayout stackMain = new StackLayout();
            stackMain.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackLayout stackOps = new StackLayout();
            stackOps.SetBinding(VisualElement.IsVisibleProperty, "HasOps");
            //Operatory headers
            _opNameScrollView = new ScrollView();
            _opNameScrollView.Orientation = ScrollOrientation.Horizontal;
            _opNameScrollView.Margin = new Thickness(44, 0, 0, 0);
            _opNameScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            StackLayout stackOpHeaders = new StackLayout();
            stackOpHeaders.HorizontalOptions = LayoutOptions.CenterAndExpand;
            stackOpHeaders.SetBinding(BindableLayout.ItemsSourceProperty, "ListOperatories");
            BindableLayout.SetItemTemplate(stackOpHeaders, templateOpHeader);
            stackOpHeaders.Orientation = StackOrientation.Horizontal;
            stackOpHeaders.Spacing = 0;
            _opNameScrollView.Content = stackOpHeaders;
            stackOps.Children.Add(_opNameScrollView);
            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            absoluteLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackLayout stackAbsolute = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(stackAbsolute, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackAbsolute, AbsoluteLayoutFlags.All);
            //Schedule grid
            scrollView = new ScrollView();
            Grid gridSchedule = new Grid();
            gridSchedule.ColumnSpacing = 0;
            gridSchedule.RowSpacing = 0;
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(43) });
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            StackLayout stackHours = new StackLayout();
            stackHours.Margin = new Thickness(0, 5);
            Grid.SetRow(stackHours, 0);
            Grid.SetColumn(stackHours, 0);
            stackHours.Spacing = 0;
            stackHours.SetBinding(BindableLayout.ItemsSourceProperty, "ListHours");
            AbsoluteLayout.SetLayoutBounds(stackHours, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackHours, AbsoluteLayoutFlags.All);
            BindableLayout.SetItemTemplate(stackHours, new DataTemplate(CreateHourView));
            gridSchedule.Children.Add(stackHours);
            BoxView boxDivider = new BoxView();
            Grid.SetColumn(boxDivider, 1);
            boxDivider.WidthRequest = 3;
            boxDivider.Margin = new Thickness(0, 15, 0, 0);
            boxDivider.BackgroundColor = Color.Black;
            gridSchedule.Children.Add(boxDivider);
            _rootScrollView = new ScrollView();
            Grid.SetColumn(_rootScrollView, 2);
            Grid.SetRow(_rootScrollView, 0);
            Grid.SetColumnSpan(_rootScrollView, 55);
            _rootScrollView.Orientation = ScrollOrientation.Horizontal;
            _rootScrollView.WidthRequest = 1e+06;
            _rootScrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            listOps = new StackLayout();
            listOps.Spacing = 0;
            listOps.Orientation = StackOrientation.Horizontal;
            listOps.SetBinding(BindableLayout.ItemsSourceProperty, "ListOperatories");
            BindableLayout.SetItemTemplate(listOps, templateOp);
            _rootScrollView.Content = listOps;
            gridSchedule.Children.Add(_rootScrollView);
            scrollView.Content = gridSchedule;
            stackAbsolute.Children.Add(scrollView);
            _opNameScrollView.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: _rootScrollView));
            //Date picker
            Frame frameDatePicker = new Frame();
            frameDatePicker.BorderColor = Color.Black;
            frameDatePicker.SetBinding(VisualElement.IsVisibleProperty, "IsDatePickerShowing");
            Grid gridDatePicker = new Grid();
            gridDatePicker.RowSpacing = 0;
            gridDatePicker.ColumnSpacing = 0;
            gridDatePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            gridDatePicker.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            _datePicker = new ODDatePicker();
            _datePicker.SetBinding(ODDatePicker.DateProperty, "DateCur", BindingMode.TwoWay);
            _datePicker.SetBinding(ODDatePicker.DateSelectedCommandProperty, "DateChangedCommand");
            Grid.SetColumn(_datePicker, 0);
            gridDatePicker.Children.Add(_datePicker);
            Button buttonToday = new Button();
            Grid.SetColumn(buttonToday, 1);
            buttonToday.Text = "Today";
            buttonToday.Margin = new Thickness(0, 0, 5, 0);
            buttonToday.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            buttonToday.SetBinding(Button.CommandProperty, "GoToToday");
            buttonToday.WidthRequest = 65;
            gridDatePicker.Children.Add(buttonToday);
            Grid gridDatePickerClose = new Grid();
            gridDatePickerClose.RowSpacing = 0;
            gridDatePickerClose.ColumnSpacing = 0;
            gridDatePickerClose.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridDatePickerClose.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(gridDatePickerClose, 2);
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridDatePickerClose.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView boxDatePickerDivider = new BoxView();
            boxDatePickerDivider.BackgroundColor = Color.Black;
            Grid.SetColumn(boxDatePickerDivider, 0);
            gridDatePickerClose.Children.Add(boxDatePickerDivider);
            CachedImage imageDatePickerClose = new CachedImage();
            imageDatePickerClose.DownsampleToViewSize = true;
            Grid.SetColumn(imageDatePickerClose, 1);
            imageDatePickerClose.HeightRequest = 30;
            imageDatePickerClose.WidthRequest = 30;
            imageDatePickerClose.HorizontalOptions = LayoutOptions.End;
            imageDatePickerClose.Source = GetImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapDatePickerClose = new TapGestureRecognizer();
            tapDatePickerClose.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleDatePicker");
            tapDatePickerClose.NumberOfTapsRequired = 1;
            imageDatePickerClose.GestureRecognizers.Add(tapDatePickerClose);
            gridDatePickerClose.Children.Add(imageDatePickerClose);
            gridDatePicker.Children.Add(gridDatePickerClose);
            frameDatePicker.Content = gridDatePicker;
            stackAbsolute.Children.Add(frameDatePicker);
            //Pinboard
            Frame framePinboard = new Frame();
            framePinboard.BorderColor = Color.Black;
            framePinboard.SetBinding(VisualElement.IsVisibleProperty, "IsPinboardVisable");
            Grid gridPinboard = new Grid();
            gridPinboard.RowSpacing = 0;
            gridPinboard.ColumnSpacing = 0;
            gridPinboard.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            gridPinboard.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            StackLayout stackPinboard = new StackLayout();
            Grid.SetColumn(stackPinboard, 0);
            stackPinboard.Spacing = 0;
            stackPinboard.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackPinboard.Orientation = StackOrientation.Horizontal;
            BindableLayout.SetItemTemplate(stackPinboard, templatePinboard);
            stackPinboard.SetBinding(BindableLayout.ItemsSourceProperty, "PinboardAppointments");
            gridPinboard.Children.Add(stackPinboard);
            Grid gridPinboardButtons = new Grid();
            gridPinboardButtons.RowSpacing = 0;
            gridPinboardButtons.ColumnSpacing = 0;
            gridPinboardButtons.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridPinboardButtons.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(gridPinboardButtons, 1);
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridPinboardButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView boxPinboardDivider = new BoxView();
            boxPinboardDivider.BackgroundColor = Color.Black;
            Grid.SetColumn(boxPinboardDivider, 0);
            gridPinboardButtons.Children.Add(boxPinboardDivider);
            Button buttonClear = new Button();
            buttonClear.Text = "Clear";
            Grid.SetColumn(buttonClear, 1);
            buttonClear.SetBinding(Button.CommandProperty, "ClearPinboard");
            buttonClear.WidthRequest = 50;
            buttonClear.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            buttonClear.Margin = new Thickness(5, 0, 5, 0);
            gridPinboardButtons.Children.Add(buttonClear);
            CachedImage imagePinboardClose = new CachedImage();
            imagePinboardClose.DownsampleToViewSize = true;
            Grid.SetColumn(imagePinboardClose, 2);
            imagePinboardClose.HeightRequest = 30;
            imagePinboardClose.WidthRequest = 30;
            imagePinboardClose.HorizontalOptions = LayoutOptions.End;
            imagePinboardClose.Source = GetImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapPinboardClose = new TapGestureRecognizer();
            tapPinboardClose.SetBinding(TapGestureRecognizer.CommandProperty, "TogglePinboard");
            tapPinboardClose.NumberOfTapsRequired = 1;
            imagePinboardClose.GestureRecognizers.Add(tapPinboardClose);
            gridPinboardButtons.Children.Add(imagePinboardClose);
            gridPinboard.Children.Add(gridPinboardButtons);
            framePinboard.Content = gridPinboard;
            stackAbsolute.Children.Add(framePinboard);
            absoluteLayout.Children.Add(stackAbsolute);
            stackOps.Children.Add(absoluteLayout);
            stackMain.Children.Add(stackOps);
            //Shown when there are no operatories
            StackLayout stackNoOps = new StackLayout();
            stackNoOps.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasOps", converter: (IValueConverter)Application.Current.Resources["InverseBoolConverter"]));
            Label labelNoOps = new Label();
            labelNoOps.Text = "No Operatories were found.  Setup operatories and try again.";
            labelNoOps.Margin = new Thickness(10);
            stackNoOps.Children.Add(labelNoOps);
            stackMain.Children.Add(stackNoOps);
            buttonDatePicker.SetValue(ODFloatingButtonView.ViewBehindProperty, stackMain);
            buttonPinboard.SetValue(ODFloatingButtonView.ViewBehindProperty, buttonDatePicker);
            buttonTrash.SetValue(ODFloatingButtonView.ViewBehindProperty, buttonPinboard);
            contentView.Content = buttonTrash;
            SetValue(PageBase.BodyProperty, contentView);
        }

        private static ImageSource GetImageResource(string source)
        {
            ImageResourceExtension imageResource = new ImageResourceExtension();
            imageResource.Source = source;
            // Passes a null service provider to ProvideValue.
            return (ImageSource)((IMarkupExtension)imageResource).ProvideValue(null);
        }
    }
}
