/*
 * Lays out a day view of appointments whose vertical scale and column widths follow bindable
 * properties. The view model's time increment is converted into HourHeight, and each change of
 * HourHeight sets TotalHeight to 25 hours' worth of rows. When the page is resized, it tells the
 * view model how many operatory columns fit and splits the remaining width among the columns
 * shown. On its first appearance the page scrolls down to 8:00 am.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppointmentsVM = PritaVia.Shared.eClipboard.Staff.AppointmentsVM;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        public AppointmentsPage()
        {
            // This binding is set before InitializeComponent, and its source is the BindingContext
            // as read at construction.
            this.SetBinding(AppointmentsPage.HourHeightProperty, new Binding(nameof(AppointmentsVM.AppointmentTimeIncrement), converter: new TimeIncrementToHourHeightConverter(), source: this.BindingContext));
            InitializeComponent ();
            this.SizeChanged += AppointmentsPage_SizeChanged;
        }

        // Ensure ScrollView starts at business hours
        private bool _hasScrolledToStartTime;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(!_hasScrolledToStartTime)
            {
                // The scroll waits one second. Returning false stops the timer after a single run.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // Business Hours start at 8:00 am
                    scrollView.ScrollToAsync(0,this.HourHeight*8,true);
                    return false;
                });
                // The flag is set right away rather than inside the timer, so later appearances
                // never schedule another scroll.
                _hasScrolledToStartTime = true;
            }
        }

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }
        /// <summary>
        /// The default of 70 agrees with TotalHeight's default of 70 × 25 = 1750 until the binding
        /// delivers a value.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(AppointmentsPage), 70.0, BindingMode.OneWay, propertyChanged: OnHourHeightChanged);

        public double TotalHeight
        {
            get => (double)GetValue(TotalHeightProperty);
            set => SetValue(TotalHeightProperty, value);
        }
        public static readonly BindableProperty TotalHeightProperty =
          BindableProperty.Create(nameof(TotalHeight), typeof(double), typeof(AppointmentsPage), 70.0 * 25.0, BindingMode.OneWay);

        public double OpWidth
        {
            get => (double)GetValue(OpWidthProperty);
            set => SetValue(OpWidthProperty, value);
        }
        public static readonly BindableProperty OpWidthProperty =
       BindableProperty.Create(nameof(OpWidth), typeof(double), typeof(AppointmentsPage), 200.0, BindingMode.OneWay, propertyChanged: null);


        // The smallest an Operatory column can be in pixels
        public const int MIN_OP_WIDTH = 200;

        private void AppointmentsPage_SizeChanged(object sender, EventArgs e)
        {
            // Check that AppointmentsVM is created
            if (this.Content.BindingContext is AppointmentsVM apptVM)
            {
                // Only show enough Operatories on screen at a time so that they never
                // get too small to see appointments
                var maxOps = (int)this.Width / AppointmentsPage.MIN_OP_WIDTH;
                // update VM to use this number of ops
                apptVM.MaxAllowedOpsToShow = maxOps;
                // Use remaining width available to distribute Op width on screen
                var totalWidth = this.Width - this.listHours.Width;
                // Math.Max avoids dividing by zero when listOps is empty. For example, a width of
                // 650 minus a 50-wide hour list, spread over 3 columns, gives 200 each.
                this.OpWidth = totalWidth / Math.Max(1, listOps.Children.Count);
            }
        }

        private static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is AppointmentsPage page)
            {
                if(newValue is double hourHeight)
                {
                    // For example, an hourHeight of 70 gives a TotalHeight of 1750.
                    page.TotalHeight = hourHeight * 25;
                }
            }
        }
    }
}
