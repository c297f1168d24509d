/*
 * Shows either a tablet or a phone layout, supplied by a subclass through two abstract factory
 * methods. The first read of DisplayView calls only the one matching the device idiom and caches
 * it. Each time the page appears, it passes its binding context to that view and raises a change
 * for DisplayView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class DynamicResPage : PageBase
    {
        public static BindableProperty TabletViewProperty = BindableProperty.Create(nameof(TabletView), typeof(ContentView), typeof(DynamicResPage));
        public static BindableProperty MobileViewProperty = BindableProperty.Create(nameof(MobileView), typeof(ContentView), typeof(DynamicResPage));

        public abstract ContentView GetTabletView();

        public abstract ContentView GetMobileView();

        ContentView _displayView { get; set; }
        /// <summary>
        /// Created once on first read; later reads return the same instance, so the idiom check
        /// runs only that one time.
        /// </summary>
        public ContentView DisplayView => _displayView ?? (_displayView = IsTablet ? GetTabletView() : GetMobileView());

        [ODBindableProperty(nameof(DisplayView))]
        public ContentView TabletView
        {
            get { return (ContentView)GetValue(TabletViewProperty); }
            set { SetValue(TabletViewProperty, value); }
        }

        [ODBindableProperty(nameof(DisplayView))]
        public ContentView MobileView
        {
            get { return (ContentView)GetValue(MobileViewProperty); }
            set { SetValue(MobileViewProperty, value); }
        }

        public bool IsTablet => Device.Idiom == TargetIdiom.Tablet;

        public DynamicResPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Repeated on every appearance, so the view picks up whatever binding context the page
            // holds at that moment.
            DisplayView.BindingContext = BindingContext;
            OnPropertyChanged(nameof(DisplayView));
        }
    }
}
