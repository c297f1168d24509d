/*
 * Lays out a scrollable day grid whose height follows the hour-row height, and sizes the op
 * columns to fit the page width. HourHeight is bound to the binding context's time increment
 * through a converter. Each change to HourHeight recalculates TotalHeight. On the first appearance
 * the page scrolls down once to a fixed offset. Every size change tells the AppointmentsVM how
 * many op columns fit, then shares the width left beside the hour list among the columns now
 * shown.
 */
using System;
using System.Linq;
using PritaVia.Base;
using PritaVia.Base.ViewModel;
using PritaVia.Shared.Controls;
using PritaVia.Shared.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        #region Properties
        /// <summary>
        /// Width per op column used to work out how many columns fit; it is also the default
        /// OpWidth.
        /// </summary>
        public const int MIN_OP_WIDTH = 200;
        public static readonly BindableProperty OpWidthProperty = BindableProperty.Create(
            nameof(OpWidth),
            typeof(double),
            typeof(AppointmentsPage),
            (double)MIN_OP_WIDTH,
            BindingMode.OneWay);

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            nameof(HourHeight),
            typeof(double),
            typeof(AppointmentsPage),
            70d,
            BindingMode.OneWay,
            null,
            OnHourHeightChanged);

        public double TotalHeight
        {
            get => (double)GetValue(TotalHeightProperty);
            set => SetValue(TotalHeightProperty, value);
        }

        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(
            nameof(TotalHeight),
            typeof(double),
            typeof(AppointmentsPage),
            1750d,
            BindingMode.OneWay);

        public double OpWidth
        {
            get => (double)GetValue(OpWidthProperty);
            set => SetValue(OpWidthProperty, value);
        }
        #endregion Properties
        #region Fields

        /// <summary>
        /// Set on the first OnAppearing so that later appearances keep the user's scroll position.
        /// </summary>
        bool _hasScrolledToStartTime = false;

        #endregion Fields
        #region Constructors

        public AppointmentsPage()
        {
            this.SetBinding(AppointmentsPage.HourHeightProperty, new Binding(nameof(AppointmentTimeSlotsControl.AppointmentTimeIncrement),
                                                                                BindingMode.Default,
                                                                                new TimeIncrementToHourHeightConverter(),
                                                                                source: BindingContext));
            InitializeComponent();
            this.SizeChanged += AppointmentsPage_SizeChanged;
        }
        #endregion Constructors
        #region Event Handler Functions
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_hasScrolledToStartTime)
            {
                // The scroll waits one second, and returning false makes the timer fire only once.
                // The offset is eight hour heights, so with the default of 70 it is 560.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(1), () => {
                                                                                    scrollView.ScrollToAsync(x: 0, y: HourHeight * 8, animated: true);
                                                                                    return false;
                                                                                });
                _hasScrolledToStartTime = true;
            }
        }

        private void AppointmentsPage_SizeChanged(object sender,EventArgs e)
        {
            // Integer division rounds down, so a width of 850 allows 4 columns.
            int maxOpsInView = (int)Width / MIN_OP_WIDTH /*Adjust for how wide each op should be*/;
            if (Content.BindingContext is AppointmentsVM apptvm)
            {
                apptvm.MaxAllowedOpsToShow = maxOpsInView;
                // For example, with Width 850, hour list 50 and 4 columns, each column gets 200.
                // Math.Max prevents a division by zero when no columns exist.
                OpWidth = (Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
            }
        }
        #endregion Event Handler Functions
        #region Static Event Handler Functions

        private static void OnHourHeightChanged(BindableObject bindable,object oldValue,object newValue)
        {
            if (bindable is AppointmentsPage page && newValue is double hourHeight)
            {
                // With the default HourHeight of 70, this gives the default TotalHeight of 1750.
                page.TotalHeight = hourHeight * 25;
            }
        }
        #endregion Static Event Handler Functions
    }
}
