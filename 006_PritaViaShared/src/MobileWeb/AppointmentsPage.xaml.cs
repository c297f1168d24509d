/*
 * Lays out an appointments grid whose hour rows and operator columns are sized from bindable
 * properties. The hour height comes from the view model's time increment through a converter, and
 * each change of it resizes the total grid height. Each size change works out how many operator
 * columns fit and how wide each should be. On first appearance the scroll view moves down to the
 * eighth hour after a one-second delay.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Controls;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PritaVia.Base.PageBase
    {
        /// <summary>
        /// Smallest width one op column may take, so a page 850 wide fits 4 columns.
        /// </summary>
        public const int MIN_OP_WIDTH = 200;

        public static readonly BindableProperty OpWidthProperty = BindableProperty.Create(nameof(OpWidth),
            typeof(double),
            typeof(AppointmentsPage),
            (double)MIN_OP_WIDTH,
            BindingMode.OneWay,
            null,
            null,
            null,
            null,
            null);

        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight),
            typeof(double),
            typeof(AppointmentsPage),
            70d,
            BindingMode.OneWay,
            null,
            OnHourHeightChanged,
            null,
            null,
            null);

        /// <summary>
        /// The default 1750 equals the default hour height of 70 times the 25 rows set in
        /// OnHourHeightChanged.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(nameof(TotalHeight),
            typeof(double),
            typeof(AppointmentsPage),
            1750d,
            BindingMode.OneWay,
            null,
            null,
            null,
            null,
            null);

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public double TotalHeight
        {
            get => (double)GetValue(TotalHeightProperty);
            set => SetValue(TotalHeightProperty, value);
        }
        public double OpWidth
        {
            get => (double)GetValue(OpWidthProperty);
            set => SetValue(OpWidthProperty, value);
        }

        public AppointmentsPage()
        {
            // The binding uses BindingContext as it stands when the constructor runs, before
            // InitializeComponent builds the XAML content.
            this.SetBinding(HourHeightProperty,
                new Binding(nameof(AppointmentsVM.AppointmentTimeIncrement),
                BindingMode.Default,
                new TimeIncrementToHourHeightConverter(),
                source: BindingContext));

            InitializeComponent();
            this.SizeChanged += AppointmentsPage_SizeChanged;

        }

        private bool _hasScrolledToStartTime;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag makes the initial scroll happen once per page instance, not on every
            // reappearance.
            if(!_hasScrolledToStartTime)
            {
                //Due to how the appt tray is animated, No better way to wait until its actually shown 
                //and the app actually has height and width than waiting for a second
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // Scrolls eight hour rows down, e.g. 70 * 8 = 560; returning false stops the
                    // timer from repeating.
                    scrollView.ScrollToAsync(0, HourHeight * 8, true);
                    return false;
                });

                _hasScrolledToStartTime = true;
            }
        }

        void AppointmentsPage_SizeChanged(object sender, EventArgs e)
        {
            //Each op requires MIN_OP_WIDTH width. add it up
            int opsToShow = (int)Width / MIN_OP_WIDTH;
            // The view model is read from Content's BindingContext, not the page's; if it is not
            // an AppointmentsVM, nothing is updated.
            var vm = (Content.BindingContext as AppointmentsVM);

            if (vm != null)
            {
                vm.MaxAllowedOpsToShow = opsToShow;
                // Width left after the hour column is split across rendered op columns, e.g. (850
                // - 50) / 4 = 200; Math.Max avoids dividing by zero when no column exists.
                this.OpWidth = (this.Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
            }

        }

        static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is AppointmentsPage page && newValue is double val)
            {
                // Grid height covers 25 hour rows, so 70 gives 1750.
                page.TotalHeight = val * 25;
            }
        }
    }
}
