/*
 * Lays out a staff appointment grid sized from the page and its view model. Hour height is bound
 * to the view model's time increment through a converter, and total height follows hour height.
 * Each resize recomputes how many op columns fit and how wide they are. On first appearance the
 * scroll view moves down eight hours.
 */
using Rg.Plugins.Popup.Contracts;
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage:PageBase {
		/// <summary>
		/// Minimum width per op column; the resize handler divides the page width by it to cap how
		/// many ops the view model shows.
		/// </summary>
		public const int MIN_OP_WIDTH = 200;

		public static readonly BindableProperty OpWidthProperty =
			BindableProperty.Create(nameof(OpWidth),typeof(double),typeof(AppointmentsPage),(double)MIN_OP_WIDTH,BindingMode.OneWay);

		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight),typeof(double),typeof(AppointmentsPage),70d,BindingMode.OneWay,null,OnHourHeightChanged);


		public static readonly BindableProperty TotalHeightProperty =
			BindableProperty.Create(nameof(TotalHeight),typeof(double),typeof(AppointmentsPage),1750d,BindingMode.OneWay);

		bool _hasScrolledToStartTime;

		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty,value);
		}

		public double TotalHeight {
			get => (double)GetValue(TotalHeightProperty);
			set => SetValue(TotalHeightProperty,value);
		}

		public double OpWidth {
			get => (double)GetValue(OpWidthProperty);
			set => SetValue(OpWidthProperty,value);
		}

		public AppointmentsPage() {
			SetBinding(HourHeightProperty,new Binding(nameof(AppointmentsVM.AppointmentTimeIncrement),
				converter: new TimeIncrementToHourHeightConverter(),
				source: BindingContext));
			InitializeComponent();
			SizeChanged += AppointmentsPage_SizeChanged;
		}


		protected override void OnAppearing() {
			base.OnAppearing();
			if(!_hasScrolledToStartTime) {
				// Returning false makes the timer fire once, one second later; the offset is eight
				// hour rows, e.g. 8 × 70 = 560 at the default height.
				Device.StartTimer(TimeSpan.FromSeconds(1),() => {
					scrollView.ScrollToAsync(0,HourHeight * 8,true);
					return false;
				});
				_hasScrolledToStartTime = true;
			}
		}


		private void AppointmentsPage_SizeChanged(object sender,EventArgs e) {
			// Integer division truncates, so a page 650 wide gives 3.
			var maxOpCnt = (int)Width / MIN_OP_WIDTH;
			if(Content.BindingContext is AppointmentsVM avm) {
				avm.MaxAllowedOpsToShow = maxOpCnt;
				// The hour column's width is taken off and the rest is split evenly; Math.Max
				// keeps an empty op list from dividing by zero, e.g. (1000 − 100) / 3 = 300.
				OpWidth = (Width - listHours.Width) / Math.Max(1,listOps.Children.Count);
			}
		}

		private static void OnHourHeightChanged(BindableObject bindable,object oldValue,object newValue) {
			if(bindable is AppointmentsPage p && newValue is double hourHeight) {
				// 25 hour rows, so the default of 70 gives 1750, which is TotalHeight's default.
				p.TotalHeight = hourHeight * 25;
			}
		}


	}//end class
}//end namespace
