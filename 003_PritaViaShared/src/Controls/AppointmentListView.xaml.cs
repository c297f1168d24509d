/*
 * Wraps an appointment list in a reusable view that keeps all its state in bindable properties. A
 * page can bind the time slots, the selected slot, the selection and refresh commands, the
 * refreshing flag, the pull-to-refresh switch and the border color. Each CLR property only
 * forwards to GetValue or SetValue on its matching BindableProperty, so bindings and code share
 * one stored value. The constructor builds the XAML layout first and then gives the inner list its
 * row template.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentListView : ContentViewBase {
		/// <summary>
		/// Typed as a plain List, which raises no collection change events, so the view only
		/// updates when a different list instance is assigned. Adding to or removing from the same
		/// list does not update it.
		/// </summary>
		public static BindableProperty ListTimeSlotsScheduleApptsProperty=BindableProperty.Create(nameof(ListTimeSlotsScheduleAppts),typeof(List<TimeSlotBindable>),typeof(AppointmentListView),null);
		public static BindableProperty ItemSelectedCommandProperty=BindableProperty.Create(nameof(ItemSelectedCommand),typeof(IAsyncCommand<TimeSlotBindable>),typeof(AppointmentListView),null);
		public static BindableProperty RefreshAppointmentListCommandProperty=BindableProperty.Create(nameof(RefreshAppointmentListCommand),typeof(IAsyncCommand),typeof(AppointmentListView),null);
		/// <summary>
		/// This property uses the default OneWay mode, so a selection made in the view reaches a
		/// bound view model only if that binding asks for TwoWay.
		/// </summary>
		public static BindableProperty ItemSelectedProperty=BindableProperty.Create(nameof(ItemSelected),typeof(TimeSlotBindable),typeof(AppointmentListView),null);
		/// <summary>
		/// Two-way, so the list's pull-to-refresh reaches the bound view model and its end of the refresh reaches the list.
		/// </summary>
		public static BindableProperty IsListRefreshingProperty=BindableProperty.Create(nameof(IsListRefreshing),typeof(bool),typeof(AppointmentListView),false,BindingMode.TwoWay);
		/// <summary>
		/// Defaults to true, so pull-to-refresh stays on unless a page sets it to false.
		/// </summary>
		public static BindableProperty AllowPullRefreshProperty=BindableProperty.Create(nameof(AllowPullRefresh),typeof(bool),typeof(AppointmentListView),true);
		public static BindableProperty BorderColorProperty=BindableProperty.Create(nameof(BorderColor),typeof(Color),typeof(AppointmentListView),null);
		public List<TimeSlotBindable> ListTimeSlotsScheduleAppts {
			get { return (List<TimeSlotBindable>)GetValue(ListTimeSlotsScheduleApptsProperty); }
			set { SetValue(ListTimeSlotsScheduleApptsProperty, value); }
		}
		public IAsyncCommand<TimeSlotBindable> ItemSelectedCommand {
			get { return (IAsyncCommand<TimeSlotBindable>)GetValue(ItemSelectedCommandProperty); }
			set { SetValue(ItemSelectedCommandProperty, value); }
		}
		public IAsyncCommand RefreshAppointmentListCommand {
			get { return (IAsyncCommand)GetValue(RefreshAppointmentListCommandProperty); }
			set { SetValue(RefreshAppointmentListCommandProperty, value); }
		}
		public bool IsListRefreshing {
			get { return (bool)GetValue(IsListRefreshingProperty); }
			set { SetValue(IsListRefreshingProperty, value); }
		}
		public bool AllowPullRefresh {
			get { return (bool)GetValue(AllowPullRefreshProperty); }
			set { SetValue(AllowPullRefreshProperty, value); }
		}
		public TimeSlotBindable ItemSelected {
			get { return (TimeSlotBindable)GetValue(ItemSelectedProperty); }
			set { SetValue(ItemSelectedProperty, value); }
		}
		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}
		public AppointmentListView() {
			// This call must come first, because it creates the named ApptList element. Touching
			// ApptList before it would throw a NullReferenceException.
			InitializeComponent();
			//A list's rows are cells: each row is the one that LoadDataTemplate builds.
			ApptList.ItemTemplate=new DataTemplate(LoadDataTemplate);
		}
	}
}
