/*
 * Lays out a day schedule whose vertical scale comes from HourHeight, which the constructor binds
 * to the view model's AppointmentTimeIncrement through a converter. Each HourHeight change
 * recomputes TotalHeight. Each size change tells the AppointmentsVM how many op columns fit and
 * splits the spare width among the shown columns. On its first appearance the page scrolls down
 * eight hour heights.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage {

        /// <summary>
        /// Smallest width an op column gets when counting how many fit; a page 1000 wide allows 5.
        /// </summary>
        public const int MIN_OP_WIDTH = 200;

        /// <summary>Identifies the <see cref="OpWidth"/> dependency property.</summary>
        public static readonly BindableProperty OpWidthProperty = BindableProperty.Create("OpWidth", typeof(double), typeof(AppointmentsPage), (double)MIN_OP_WIDTH,
            BindingMode.OneWay);
        /// <summary>Identifies the <see cref="HourHeight"/> dependency property.</summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(AppointmentsPage), 70.0d,
            BindingMode.OneWay, propertyChanged: OnHourHeightChanged);
        /// <summary>Identifies the <see cref="TotalHeight"/> dependency property.</summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create("TotalHeight", typeof(double), typeof(AppointmentsPage), 1750.0d,
            BindingMode.OneWay);

        public double HourHeight { 
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        public double TotalHeight { 
            get { return (double)GetValue(TotalHeightProperty); }
            set { SetValue(TotalHeightProperty, value); }
        }

        public double OpWidth {
            get { return (double)GetValue(OpWidthProperty); }
            set { SetValue(OpWidthProperty, value); }
        }

        /// <summary>
        /// Makes the initial scroll happen only on the first OnAppearing, so returning to the page
        /// keeps the user's position.
        /// </summary>
        private bool _hasScrolledToStartTime = false;

        public AppointmentsPage()
        {
            // The binding resolves against the BindingContext, and each change runs
            // OnHourHeightChanged, which updates TotalHeight.
            SetBinding(HourHeightProperty, new Binding("AppointmentTimeIncrement", converter: new TimeIncrementToHourHeightConverter()));

            InitializeComponent();
            this.SizeChanged += AppointmentsPage_SizeChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //Show 8 AM to start.
            if (!_hasScrolledToStartTime) {
                // Returning false stops the timer after its single run, one second later.
                Device.StartTimer(TimeSpan.FromSeconds(1), () => {
                    scrollView.ScrollToAsync(0, this.HourHeight * 8, true);
                    return false;
                });
                _hasScrolledToStartTime = true;
            }
        }

        private void AppointmentsPage_SizeChanged(object sender, EventArgs e)
        {
            // Integer division drops partial columns, so width 650 gives 3.
            int maxOpCount = (int)this.Width / MIN_OP_WIDTH;
            if (this.Content.BindingContext is AppointmentsVM vm) {
                vm.MaxAllowedOpsToShow = maxOpCount;
                // Math.Max avoids dividing by zero with no columns; width 1000, hour list 100 and
                // 3 columns gives 300 each.
                OpWidth = (Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
            }
        }

        private static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            AppointmentsPage ctrl = bindable as AppointmentsPage;
            if (ctrl != null && newValue is double newDouble) {
                // Twenty-five hour heights; the default 70 gives 1750, the TotalHeight default.
                ctrl.TotalHeight = newDouble * 25;
            }
        }
    }

}
