/*
 * Builds the appointments schedule screen in code, bound to a new AppointmentsVM: a date-stepping
 * title bar, an hour column beside scrolling operatory columns, a date picker and pinboard that
 * can be shown or hidden, and floating buttons chained through ViewBehind.
 */
using System.Linq;
using FFImageLoading.Forms;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        private AppointmentsPage apptPage;
        private ScrollView _opNameScrollView;
        private ScrollView scrollView;
        private ScrollView _rootScrollView;
        private StackLayout listOps;
        private ODDatePicker _datePicker;

        public AppointmentsPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ContentView contentView=new ContentView();
            ResourceDictionary resources=new ResourceDictionary();
            ODFloatingButtonView trashButton=new ODFloatingButtonView();
            ODFloatingButtonView pinButton=new ODFloatingButtonView();
            ODFloatingButtonView calendarButton=new ODFloatingButtonView();
            StackLayout stackContent=new StackLayout();
            StackLayout stackOps=new StackLayout();
            AbsoluteLayout absoluteLayout=new AbsoluteLayout();
            StackLayout stackMain=new StackLayout();
            StackLayout listHours=new StackLayout();
            Grid gridSchedule=new Grid();
            apptPage=this;
            _opNameScrollView=new ScrollView();
            scrollView=new ScrollView();
            _rootScrollView=new ScrollView();
            listOps=new StackLayout();
            _datePicker=new ODDatePicker();
            INameScope nameScope=NameScope.GetNameScope(this)??new NameScope();
            NameScope.SetNameScope(this,nameScope);
            RegisterName(nameScope,"apptPage",apptPage);
            RegisterName(nameScope,"_opNameScrollView",_opNameScrollView);
            RegisterName(nameScope,"scrollView",scrollView);
            RegisterName(nameScope,"_rootScrollView",_rootScrollView);
            RegisterName(nameScope,"listOps",listOps);
            RegisterName(nameScope,"_datePicker",_datePicker);
            //Templates
            OpTemplateLoader opLoader=new OpTemplateLoader { root=this };
            DataTemplate opTemplate=new DataTemplate(opLoader.LoadDataTemplate);
            opLoader.parentValues=new object[] { opTemplate,resources,contentView,this };
            resources.Add("op",opTemplate);
            OpHeaderTemplateLoader opHeaderLoader=new OpHeaderTemplateLoader { root=this };
            DataTemplate opHeaderTemplate=new DataTemplate(opHeaderLoader.LoadDataTemplate);
            opHeaderLoader.parentValues=new object[] { opHeaderTemplate,resources,contentView,this };
            resources.Add("opHeader",opHeaderTemplate);
            PinboardTemplateLoader pinboardLoader=new PinboardTemplateLoader { root=this };
            DataTemplate pinboardTemplate=new DataTemplate(pinboardLoader.LoadDataTemplate);
            pinboardLoader.parentValues=new object[] { pinboardTemplate,resources,contentView,this };
            resources.Add("pinboard",pinboardTemplate);
            contentView.Resources=resources;
            Title="Appointments";
            //Title bar
            StackLayout titleView=new StackLayout { Orientation=StackOrientation.Horizontal };
            Image imagePrevDay=new Image
            {
                Source=GetImageResource("PritaVia.Base.Resources.ic_left_arrow_white.png"),
                HorizontalOptions=LayoutOptions.Start,
                WidthRequest=25,
                VerticalOptions=LayoutOptions.CenterAndExpand
            };
            TapGestureRecognizer tapPrevDay=new TapGestureRecognizer();
            tapPrevDay.SetBinding(TapGestureRecognizer.CommandProperty,"DecrementDate");
            imagePrevDay.GestureRecognizers.Add(tapPrevDay);
            titleView.Children.Add(imagePrevDay);
            Label labelDate=new Label
            {
                HorizontalOptions=LayoutOptions.Start,
                VerticalOptions=LayoutOptions.Center,
                TextColor=(Color)GetAppResource("colorLight1"),
                FontSize=Device.GetNamedSize(Device.Idiom==TargetIdiom.Phone ? NamedSize.Medium : NamedSize.Large,typeof(Label))
            };
            labelDate.SetBinding(Label.TextProperty,new Binding("DateCur",converter:(IValueConverter)GetAppResource("DatetimeConverter"),converterParameter:"MM/dd/yyyy"));
            titleView.Children.Add(labelDate);
            Image imageNextDay=new Image
            {
                Source=GetImageResource("PritaVia.Base.Resources.ic_right_arrow_white.png"),
                HorizontalOptions=LayoutOptions.StartAndExpand,
                WidthRequest=25,
                VerticalOptions=LayoutOptions.CenterAndExpand
            };
            TapGestureRecognizer tapNextDay=new TapGestureRecognizer();
            tapNextDay.SetBinding(TapGestureRecognizer.CommandProperty,"IncrementDate");
            imageNextDay.GestureRecognizers.Add(tapNextDay);
            titleView.Children.Add(imageNextDay);
            ImageButton buttonApptViews=new ImageButton
            {
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.Center,
                BackgroundColor=Color.Transparent,
                WidthRequest=30
            };
            buttonApptViews.SetBinding(ImageButton.CommandProperty,"SwitchApptViewCommand");
            buttonApptViews.Source=GetImageResource("PritaVia.Base.Resources.ic_appt_views_white.png");
            titleView.Children.Add(buttonApptViews);
            ImageButton buttonRefresh=new ImageButton
            {
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.Center,
                BackgroundColor=Color.Transparent,
                WidthRequest=30
            };
            buttonRefresh.SetBinding(ImageButton.CommandProperty,"Refresh");
            buttonRefresh.Source=GetImageResource("PritaVia.Base.Resources.ic_sync_white.png");
            titleView.Children.Add(buttonRefresh);
            NavigationPage.SetTitleView(this,titleView);
            BindingContext=new AppointmentsVM();
            //Floating buttons
            trashButton.SetValue(ODFloatingButtonView.LocationProperty,ButtonLocation.BottomRight);
            trashButton.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty,"AppointmentTrashDropCommand");
            trashButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty,"IsApptDragging");
            trashButton.SetValue(ODFloatingButtonView.HoverColorProperty,Color.Red);
            trashButton.ButtonImageSource=GetImageResource("PritaVia.Base.Resources.ic_trash_black.png");
            trashButton.SetValue(ODFloatingButtonView.ButtonSizeProperty,50);
            pinButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty,"TogglePinboard");
            pinButton.SetValue(ODFloatingButtonView.LocationProperty,ButtonLocation.BottomLeft);
            pinButton.SetBinding(ODFloatingButtonView.ObjectDropCommandProperty,"AppointmentPinDropCommand");
            pinButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty,"IsPinBoardButtonVisible");
            pinButton.ButtonImageSource=GetImageResource("PritaVia.Base.Resources.ic_pin_black.png");
            pinButton.SetValue(ODFloatingButtonView.ButtonSizeProperty,50);
            calendarButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty,"ToggleDatePicker");
            calendarButton.SetValue(ODFloatingButtonView.LocationProperty,ButtonLocation.BottomRight);
            calendarButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty,"IsDatePickerButtonVisible");
            calendarButton.ButtonImageSource=GetImageResource("PritaVia.Base.Resources.ic_calendar_black.png");
            calendarButton.SetValue(ODFloatingButtonView.ButtonSizeProperty,50);
            //Operatories
            stackContent.HorizontalOptions=LayoutOptions.FillAndExpand;
            stackOps.SetBinding(VisualElement.IsVisibleProperty,"HasOps");
            _opNameScrollView.Orientation=ScrollOrientation.Horizontal;
            _opNameScrollView.Margin=new Thickness(44,0,0,0);
            _opNameScrollView.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:_rootScrollView));
            _opNameScrollView.HorizontalScrollBarVisibility=ScrollBarVisibility.Never;
            StackLayout stackOpHeaders=new StackLayout { HorizontalOptions=LayoutOptions.CenterAndExpand };
            stackOpHeaders.SetBinding(BindableLayout.ItemsSourceProperty,"ListOperatories");
            BindableLayout.SetItemTemplate(stackOpHeaders,opHeaderTemplate);
            stackOpHeaders.Orientation=StackOrientation.Horizontal;
            stackOpHeaders.Spacing=0;
            _opNameScrollView.Content=stackOpHeaders;
            stackOps.Children.Add(_opNameScrollView);
            absoluteLayout.HorizontalOptions=LayoutOptions.FillAndExpand;
            AbsoluteLayout.SetLayoutBounds(stackMain,new Rectangle(0,0,1,1));
            AbsoluteLayout.SetLayoutFlags(stackMain,AbsoluteLayoutFlags.All);
            //Schedule grid
            gridSchedule.ColumnSpacing=0;
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(43) });
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1) });
            gridSchedule.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            listHours.Margin=new Thickness(0,5);
            Grid.SetRow(listHours,0);
            Grid.SetColumn(listHours,0);
            listHours.Spacing=0;
            listHours.SetBinding(BindableLayout.ItemsSourceProperty,"ListHours");
            AbsoluteLayout.SetLayoutBounds(listHours,new Rectangle(0,0,1,1));
            AbsoluteLayout.SetLayoutFlags(listHours,AbsoluteLayoutFlags.All);
            HourTemplateLoader hourLoader=new HourTemplateLoader { root=this };
            DataTemplate hourTemplate=new DataTemplate(hourLoader.LoadDataTemplate);
            hourLoader.parentValues=new object[] { hourTemplate,listHours,gridSchedule,scrollView,stackMain,absoluteLayout,stackOps,stackContent,
                calendarButton,pinButton,trashButton,contentView,this };
            BindableLayout.SetItemTemplate(listHours,hourTemplate);
            gridSchedule.Children.Add(listHours);
            BoxView boxHourDivider=new BoxView
            {
                WidthRequest=3,
                Margin=new Thickness(0,15,0,0),
                BackgroundColor=Color.Black
            };
            Grid.SetColumn(boxHourDivider,1);
            gridSchedule.Children.Add(boxHourDivider);
            Grid.SetColumn(_rootScrollView,2);
            Grid.SetRow(_rootScrollView,0);
            Grid.SetColumnSpan(_rootScrollView,55);
            _rootScrollView.Orientation=ScrollOrientation.Horizontal;
            _rootScrollView.WidthRequest=1000000;
            _rootScrollView.HorizontalOptions=LayoutOptions.FillAndExpand;
            listOps.Spacing=0;
            listOps.Orientation=StackOrientation.Horizontal;
            listOps.SetBinding(BindableLayout.ItemsSourceProperty,"ListOperatories");
            BindableLayout.SetItemTemplate(listOps,opTemplate);
            _rootScrollView.Content=listOps;
            gridSchedule.Children.Add(_rootScrollView);
            scrollView.Content=gridSchedule;
            stackMain.Children.Add(scrollView);
            //Date picker
            Frame frameDatePicker=new Frame { BorderColor=Color.Black };
            frameDatePicker.SetBinding(VisualElement.IsVisibleProperty,"IsDatePickerShowing");
            Grid gridDatePicker=new Grid
            {
                RowSpacing=0,
                ColumnSpacing=0,
                HorizontalOptions=LayoutOptions.FillAndExpand
            };
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(90,GridUnitType.Star) });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
            gridDatePicker.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(45) });
            gridDatePicker.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            _datePicker.SetBinding(ODDatePicker.DateProperty,"DateCur",BindingMode.TwoWay);
            _datePicker.SetBinding(ODDatePicker.DateSelectedCommandProperty,"DateChangedCommand");
            Grid.SetColumn(_datePicker,0);
            gridDatePicker.Children.Add(_datePicker);
            Button buttonToday=new Button
            {
                Text="Today",
                Margin=new Thickness(0,0,5,0),
                FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Button))
            };
            Grid.SetColumn(buttonToday,1);
            buttonToday.SetBinding(Button.CommandProperty,"GoToToday");
            buttonToday.WidthRequest=65;
            gridDatePicker.Children.Add(buttonToday);
            Grid gridDatePickerClose=new Grid
            {
                RowSpacing=0,
                ColumnSpacing=0,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(gridDatePickerClose,2);
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1) });
            gridDatePickerClose.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridDatePickerClose.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            BoxView boxDatePickerDivider=new BoxView { BackgroundColor=Color.Black };
            Grid.SetColumn(boxDatePickerDivider,0);
            gridDatePickerClose.Children.Add(boxDatePickerDivider);
            CachedImage imageCloseDatePicker=new CachedImage
            {
                DownsampleToViewSize=true,
                HeightRequest=30,
                WidthRequest=30,
                HorizontalOptions=LayoutOptions.End
            };
            Grid.SetColumn(imageCloseDatePicker,1);
            imageCloseDatePicker.Source=GetImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapCloseDatePicker=new TapGestureRecognizer { NumberOfTapsRequired=1 };
            tapCloseDatePicker.SetBinding(TapGestureRecognizer.CommandProperty,"ToggleDatePicker");
            imageCloseDatePicker.GestureRecognizers.Add(tapCloseDatePicker);
            gridDatePickerClose.Children.Add(imageCloseDatePicker);
            gridDatePicker.Children.Add(gridDatePickerClose);
            frameDatePicker.Content=gridDatePicker;
            stackMain.Children.Add(frameDatePicker);
            //Pinboard
            Frame framePinboard=new Frame { BorderColor=Color.Black };
            framePinboard.SetBinding(VisualElement.IsVisibleProperty,"IsPinboardVisable");
            Grid gridPinboard=new Grid
            {
                RowSpacing=0,
                ColumnSpacing=0,
                HorizontalOptions=LayoutOptions.FillAndExpand
            };
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(70,GridUnitType.Star) });
            gridPinboard.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(25,GridUnitType.Star) });
            gridPinboard.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout stackPinboardAppts=new StackLayout
            {
                Spacing=0,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                Orientation=StackOrientation.Horizontal
            };
            Grid.SetColumn(stackPinboardAppts,0);
            BindableLayout.SetItemTemplate(stackPinboardAppts,pinboardTemplate);
            stackPinboardAppts.SetBinding(BindableLayout.ItemsSourceProperty,"PinboardAppointments");
            gridPinboard.Children.Add(stackPinboardAppts);
            Grid gridPinboardButtons=new Grid
            {
                RowSpacing=0,
                ColumnSpacing=0,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(gridPinboardButtons,1);
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(2,GridUnitType.Star) });
            gridPinboardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridPinboardButtons.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            BoxView boxPinboardDivider=new BoxView { BackgroundColor=Color.Black };
            Grid.SetColumn(boxPinboardDivider,0);
            gridPinboardButtons.Children.Add(boxPinboardDivider);
            Button buttonClear=new Button { Text="Clear" };
            Grid.SetColumn(buttonClear,1);
            buttonClear.SetBinding(Button.CommandProperty,"ClearPinboard");
            buttonClear.WidthRequest=50;
            buttonClear.FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Button));
            buttonClear.Margin=new Thickness(5,0,5,0);
            gridPinboardButtons.Children.Add(buttonClear);
            CachedImage imageClosePinboard=new CachedImage
            {
                DownsampleToViewSize=true,
                HeightRequest=30,
                WidthRequest=30,
                HorizontalOptions=LayoutOptions.End
            };
            Grid.SetColumn(imageClosePinboard,2);
            imageClosePinboard.Source=GetImageResource("PritaVia.Base.Resources.ic_close_red_36pt.png");
            TapGestureRecognizer tapClosePinboard=new TapGestureRecognizer { NumberOfTapsRequired=1 };
            tapClosePinboard.SetBinding(TapGestureRecognizer.CommandProperty,"TogglePinboard");
            imageClosePinboard.GestureRecognizers.Add(tapClosePinboard);
            gridPinboardButtons.Children.Add(imageClosePinboard);
            gridPinboard.Children.Add(gridPinboardButtons);
            framePinboard.Content=gridPinboard;
            stackMain.Children.Add(framePinboard);
            absoluteLayout.Children.Add(stackMain);
            stackOps.Children.Add(absoluteLayout);
            stackContent.Children.Add(stackOps);
            //Shown when there are no operatories
            StackLayout stackNoOps=new StackLayout();
            stackNoOps.SetBinding(VisualElement.IsVisibleProperty,new Binding("HasOps",converter:(IValueConverter)GetAppResource("InverseBoolConverter")));
            Label labelNoOps=new Label
            {
                Text="No Operatories were found.  Setup operatories and try again.",
                Margin=new Thickness(10)
            };
            stackNoOps.Children.Add(labelNoOps);
            stackContent.Children.Add(stackNoOps);
            calendarButton.SetValue(ODFloatingButtonView.ViewBehindProperty,stackContent);
            pinButton.SetValue(ODFloatingButtonView.ViewBehindProperty,calendarButton);
            trashButton.SetValue(ODFloatingButtonView.ViewBehindProperty,pinButton);
            contentView.Content=trashButton;
            Content=contentView;
        }

        private static void RegisterName(INameScope nameScope,string name,Element element)
        {
            nameScope.RegisterName(name,element);
            // Keeps any StyleId already set; otherwise the registered name becomes the StyleId.
            if(element.StyleId==null)
            {
                element.StyleId=name;
            }
        }

        private static ImageSource GetImageResource(string resourceName)
        {
            // Resolves the embedded image with no service provider passed.
            IMarkupExtension imageResource=new ImageResourceExtension { Source=resourceName };
            return (ImageSource)imageResource.ProvideValue(null);
        }

        private static object GetAppResource(string key)
        {
            // A key absent from the application resources is not caught here.
            return Application.Current.Resources[key];
        }
    }
}
