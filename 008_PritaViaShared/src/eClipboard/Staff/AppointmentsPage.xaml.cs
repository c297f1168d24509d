/*
 * Lays out a day view of hour rows and Op columns whose sizes are exposed as bindable properties
 * for the XAML. HourHeight follows the view model's AppointmentTimeIncrement through a converter,
 * and each change recomputes TotalHeight. Page size changes set how many Ops the view model may
 * show and how wide each column is. On first appearance the scroll view jumps down to the eighth
 * hour.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage :PageBase
    {
        /// <summary>
        /// Narrowest column width allowed; it caps how many Ops fit across the page.
        /// </summary>
        public const int MIN_OP_WIDTH = 200;
        // Binding
        public static readonly BindableProperty OpWidthProperty = 
            BindableProperty.Create("OpWidth", typeof(double), typeof(AppointmentsPage), (double)MIN_OP_WIDTH);
        public static readonly BindableProperty HourHeightProperty = 
            BindableProperty.Create("HourHeight", typeof(double), typeof(AppointmentsPage), 70d, propertyChanged: OnHourHeightChanged);
        /// <summary>
        /// The default equals the default HourHeight times 25, the same factor OnHourHeightChanged
        /// applies.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = 
            BindableProperty.Create("TotalHeight", typeof(double), typeof(AppointmentsPage), (70d * 25d));
        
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
            // The binding source is whatever BindingContext holds when the constructor runs.
            SetBinding(HourHeightProperty, new Binding("AppointmentTimeIncrement", BindingMode.Default, new TimeIncrementToHourHeightConverter(), null, null, BindingContext));
            InitializeComponent();
            SizeChanged += AppointmentsPage_SizeChanged;
        }

        private bool _hasScrolledToStartTime;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // The flag keeps the scroll to a single time per page instance, so later appearances
            // leave the position alone.
            if(!_hasScrolledToStartTime){
                // Returning false stops the timer after one run. With HourHeight 70 the target
                // offset is 560.
                Device.StartTimer(TimeSpan.FromSeconds(1), ()=>{
                    scrollView.ScrollToAsync(0, (HourHeight * 8), true);
                    return false;
                });
                    
                _hasScrolledToStartTime = true;
            }
        }

        private void AppointmentsPage_SizeChanged(object sender, System.EventArgs e)
        {
            // Integer division: a width of 650 gives 3.
            var maxMax = (int)Width / MIN_OP_WIDTH; // how many Ops do we really think we can show?
            if(Content.BindingContext is AppointmentsVM vm)
            {
                vm.MaxAllowedOpsToShow = maxMax; 
                // Math.Max avoids dividing by zero when there are no columns. For example, (650 -
                // 50) / 3 = 200.
                OpWidth = (Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
            }
        }
        static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(bindable is AppointmentsPage page && newValue is double hH)
            {
                // An hour height of 60 gives a total of 1500.
                page.TotalHeight = hH * 25d;
            }
        }
        
    }
}
