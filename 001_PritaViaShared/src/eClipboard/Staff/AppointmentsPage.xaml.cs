/*
 * Lays out a staff appointments schedule whose vertical scale is a pixel height per hour.
 * HourHeight is bound to the view model's AppointmentTimeIncrement through a converter, and each
 * change recomputes TotalHeight. Size changes tell the view model how many op columns fit and
 * split the remaining width among the shown columns. The first appearance scrolls to the eighth
 * hour after a one-second delay.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        #region Bindable Properties

        public static readonly BindableProperty OpWidthProperty = BindableProperty.Create(
            nameof(OpWidth),
            typeof(double),
            typeof(AppointmentsPage),
            200d);

        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            nameof(HourHeight),
            typeof(double),
            typeof(AppointmentsPage),
            70d,
            propertyChanged: OnHourHeightChanged);

        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(
            nameof(TotalHeight), 
            typeof(double), 
            typeof(AppointmentsPage),
            1750d);

        #endregion

        #region Properties

        /// <summary>
        /// Measure in pixels that 1 hour should take
        /// </summary>
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        /// <summary>
        /// Total height for the hour list
        /// </summary>
        public double TotalHeight
        {
            get => (double)GetValue(TotalHeightProperty);
            set => SetValue(TotalHeightProperty, value);
        }

        /// <summary>
        /// The minimum width the Ops column should take up
        /// </summary>
        public double OpWidth
        {
            get => (double)GetValue(OpWidthProperty);
            set => SetValue(OpWidthProperty, value);
        }

        #endregion

        public const int MIN_OP_WIDTH = 200;

        private bool _hasScrolledToStartTime;

        public AppointmentsPage()
        {
            SetBinding(HourHeightProperty, new Binding("AppointmentTimeIncrement", converter: new TimeIncrementToHourHeightConverter(), source: BindingContext));

            InitializeComponent();

            SizeChanged += AppointmentsPage_SizeChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_hasScrolledToStartTime)
            {
                // Don't want initial set of appointments to be 0 of 0, but since the page doesn't tell the vm when its appeared
                // set a timer to wait a sec then scroll
                Device.StartTimer(TimeSpan.FromSeconds(1d), () =>
                {
                    // With the default HourHeight of 70 this scrolls to y = 560. Returning false
                    // stops the timer, so it fires once.
                    scrollView.ScrollToAsync(0d, HourHeight * 8, true);
                    return false;
                });

                // The flag is set at once, not in the callback, so later appearances never
                // schedule another scroll.
                _hasScrolledToStartTime = true;
            }
        }

        private void AppointmentsPage_SizeChanged(object sender, EventArgs e)
        {
            // The cast applies to Width before the integer division, so a width of 650 gives 650 /
            // 200 = 3 columns.
            var maxOps = (int) Width / MIN_OP_WIDTH;

            // Without an AppointmentsVM as context the method returns early, and OpWidth keeps its
            // previous value.
            if (!(Content.BindingContext is AppointmentsVM vm))
                return;

            vm.MaxAllowedOpsToShow = maxOps;

            // Math.Max avoids dividing by zero when no op columns exist. For example, width 900,
            // hour list 100 and 4 ops give 200 each.
            OpWidth = (Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
        }

        private static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is AppointmentsPage appointmentsPage) || !(newValue is double))
                return;

            // The default height of 70 gives 1750, the same as TotalHeight's default.
            appointmentsPage.TotalHeight = (double)newValue * 25; // Turn height per hour into height for 25 hours
        }
    }
}
