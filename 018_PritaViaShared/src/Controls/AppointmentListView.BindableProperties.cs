/*
 * Registers the bindable properties of the appointment list control once per type, in its static
 * constructor, before any instance exists. Each registration gives a property its name, value
 * type, owner, default value and binding mode.
 */
using PritaVia.Base;
using Plugin.Media;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	public partial class AppointmentListView : ContentViewBase {

		#region BindableProperties
		static AppointmentListView() {
			// The default list is created once here, so every view with no bound value starts from
			// this same list object.
			ListTimeSlotsScheduleApptsProperty=BindableProperty.Create("ListTimeSlotsScheduleAppts",typeof(List<TimeSlotBindable>),typeof(AppointmentListView),new List<TimeSlotBindable>(),BindingMode.OneWay);//Const

			ItemSelectedCommandProperty=BindableProperty.Create("ItemSelectedCommand",typeof(IAsyncCommand<TimeSlotBindable>),typeof(AppointmentListView),null,BindingMode.OneWay);//Binding

			RefreshAppointmentListCommandProperty=BindableProperty.Create("RefreshAppointmentListCommand",typeof(IAsyncCommand),typeof(AppointmentListView),null,BindingMode.OneWay);//Binding

			ItemSelectedProperty=BindableProperty.Create("ItemSelected",typeof(TimeSlotBindable),typeof(AppointmentListView),null,BindingMode.OneWay);//Binding

			// This is the only two-way property here, so a refresh state the control sets is
			// written back to the bound source.
			IsListRefreshingProperty=BindableProperty.Create("IsListRefreshing",typeof(bool),typeof(AppointmentListView),defaultValue:false,BindingMode.TwoWay);//Binding

			AllowPullRefreshProperty=BindableProperty.Create("AllowPullRefresh",typeof(bool),typeof(AppointmentListView),false,BindingMode.OneWay);

			// Color.Default leaves the border colour to the platform's default until one is bound
			// or set.
			BorderColorProperty=BindableProperty.Create("BorderColor",typeof(Color),typeof(AppointmentListView),Color.Default,BindingMode.OneWay);
		}
		#endregion

	}
}
