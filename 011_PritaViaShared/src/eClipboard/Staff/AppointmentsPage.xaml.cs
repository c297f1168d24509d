/*
 * A Xamarin.Forms staff appointments page that sizes its schedule grid through bindable
 * properties. HourHeight is bound to the view model's time increment through a converter, and each
 * change to it recomputes TotalHeight. Resizing the page tells the view model how many op columns
 * fit and splits the spare width among the shown columns. The first time the page appears, it
 * scrolls once to the eighth hour.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using WeldaNex;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage:PageBase {
		/// <summary>
		/// Each op column gets at least this width, so a 650-wide page fits 650/200 = 3 columns.
		/// </summary>
		public const int MIN_OP_WIDTH=200;
		/// <summary>
		/// Set once the scroll is scheduled, so later appearances do not scroll again.
		/// </summary>
		private bool _hasScrolledToStartTime;

		#region Dependency Properties

		public static readonly BindableProperty OpWidthProperty =
			BindableProperty.Create(
				"OpWidth",
				typeof(double),
				typeof(AppointmentsPage),
				200.0,
				BindingMode.OneWay);
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty,value); }
		}
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(
				"HourHeight",
				typeof(double),
				typeof(AppointmentsPage),
				70.0,
				BindingMode.OneWay,
				null,
				OnHourHeightChanged);
		public double TotalHeight {
			get { return (double)GetValue(TotalHeightProperty); }
			set { SetValue(TotalHeightProperty,value); }
		}
		public static readonly BindableProperty TotalHeightProperty =
			BindableProperty.Create(
				"TotalHeight",
				typeof(double),
				typeof(AppointmentsPage),
				1750.0,
				BindingMode.OneWay);
		public double OpWidth {
			get { return (double)GetValue(OpWidthProperty); }
			set { SetValue(OpWidthProperty,value); }
		}
		#endregion
		public AppointmentsPage() {
			SetBinding(HourHeightProperty,new Binding(nameof(AppointmentsVM.AppointmentTimeIncrement),converter:new TimeIncrementToHourHeightConverter(),
				source:BindingContext));
			InitializeComponent();
			SizeChanged+=AppointmentsPage_SizeChanged;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			if(_hasScrolledToStartTime) {
				return;
			}
			// Returning false stops the timer after one run, and HourHeight*8 is the offset of the
			// eighth hour row.
			Device.StartTimer(TimeSpan.FromSeconds(1),() => {
				scrollView.ScrollToAsync(0,HourHeight*8,animated:true);
				return false;
			});
			_hasScrolledToStartTime=true;
		}

		#region Events
		private void AppointmentsPage_SizeChanged(object sender,EventArgs e) {
			int opsToShow = (int)Width/MIN_OP_WIDTH;	
			if(Content.BindingContext is AppointmentsVM viewModel) {
				// The width left after the hour list is shared evenly by the current op children,
				// and Math.Max avoids dividing by zero when there are none.
				viewModel.MaxAllowedOpsToShow=opsToShow;
				//If the list changes, OpWidth will have to change
				OpWidth=(Width-listHours.Width)/Math.Max(1,listOps.Children.Count);
			}
		}
		private static void OnHourHeightChanged(BindableObject bindable,object oldValue,object newValue) {
			if(!(bindable is AppointmentsPage self) || !(newValue is double newHourHeight)) {
				return;
			}
			// Twenty-five hour rows: the default 70 gives 1750, matching TotalHeight's default.
			self.TotalHeight=newHourHeight*25;
		}
		#endregion Events

	}
}
