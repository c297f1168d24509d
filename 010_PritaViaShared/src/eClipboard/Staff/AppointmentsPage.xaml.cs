/*
 * Sizes and positions a staff appointments grid. The hour-row height comes from the view model's
 * time increment through a converter, and its change handler sets the grid's total height. Page
 * width decides how many operator columns the view model may show and how wide each column is. On
 * first appearance the grid scrolls down past the early hours once.
 */
using CodeBase;
using FFImageLoading.Forms;
using WeldaNex;
using PritaVia.Base;
using PritaVia.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase {

		/// <summary>
		/// Also the divisor for how many columns fit: a page 850 wide gives 850 / 200 = 4.
		/// </summary>
		public const int MIN_OP_WIDTH = 200;

		public static readonly BindableProperty OpWidthProperty =
			BindableProperty.Create(nameof(OpWidth), typeof(double), typeof(AppointmentsPage), (double)MIN_OP_WIDTH);

		public double HourHeight
		{
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}

		//Default 200 is 10 min intervals(50 slots in a day).I want a MAX height of 80 for each hour to allow for 20 min increments
		//and still have the same 1750(50*35) vertical space.Choose 70 as default for now
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(AppointmentsPage), 70.0,
				propertyChanged: OnHourHeightChanged);

		public double TotalHeight
		{
			get => (double)GetValue(TotalHeightProperty);
			set => SetValue(TotalHeightProperty, value);
		}

		public static readonly BindableProperty TotalHeightProperty =
			BindableProperty.Create(nameof(TotalHeight), typeof(double), typeof(AppointmentsPage), 1750.0);

		public double OpWidth
		{
			get => (double)GetValue(OpWidthProperty);
			set => SetValue(OpWidthProperty, value);
		}

		bool _hasScrolledToStartTime = false;

		public AppointmentsPage() {

			this.SetBinding(HourHeightProperty, new Binding(nameof(AppointmentsVM.AppointmentTimeIncrement), converter: new TimeIncrementToHourHeightConverter(), source: BindingContext));

			InitializeComponent();
			SizeChanged += AppointmentsPage_SizeChanged;
		}

		protected override void OnAppearing() {
			base.OnAppearing();

			if(!_hasScrolledToStartTime) {
				// Returning false makes the timer fire only once, after the delay lets the rows
				// lay out.
				Device.StartTimer(TimeSpan.FromSeconds(1), () => {//Give it time to draw height of items
					//Scroll to slightly before the earliest timeslot.
					scrollView.ScrollToAsync(0, HourHeight * 8, true);
					return false;
				});

				// Set at once, so later appearances never scroll again, even before the timer
				// fires.
				_hasScrolledToStartTime = true;
			}
		}

		void AppointmentsPage_SizeChanged(object sender, EventArgs e) {
			var newOps = (int)Width / MIN_OP_WIDTH;
			if(Content.BindingContext is AppointmentsVM vm) {
				vm.MaxAllowedOpsToShow = newOps;
				// The hour column's width is excluded, and Math.Max avoids dividing by zero when
				// no operator columns exist.
				OpWidth = (Width - listHours.Width) / Math.Max(1, listOps.Children.Count);
			}
		}

		static void OnHourHeightChanged(BindableObject bindable, object oldValue, object newValue) {
			if(bindable is AppointmentsPage page && newValue is double newHeight) {
				// With the default of 70, this gives 70 * 25 = 1750, which matches TotalHeight's
				// default.
				page.TotalHeight = newHeight * 25;//25 hour rows
			}
		}
	}
}
