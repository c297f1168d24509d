/*
 * Declares the bindable properties of AppointmentListView. A page can bind a list of time slots, a
 * command run for a chosen slot, the selected slot, a refresh command with its refreshing flag, a
 * pull-to-refresh switch and a border color. Each CLR property only wraps GetValue and SetValue on
 * its static BindableProperty. Bindings, styles and change notification therefore go through the
 * Xamarin.Forms property system rather than backing fields.
 */
#region Using Directives

using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Xamarin.Essentials;
using PritaVia.Popups;

#endregion

namespace PritaVia.Shared.Controls {
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class AppointmentListView : ContentViewBase
    {
        /// <summary>
        /// The default list is built once when the type loads, so every control that never gets its
        /// own list shares that same empty instance.
        /// </summary>
        public static BindableProperty ListTimeSlotsScheduleApptsProperty = BindableProperty.Create( nameof(ListTimeSlotsScheduleAppts), typeof( List<TimeSlotBindable> ), typeof( AppointmentListView ), new List<TimeSlotBindable>(), BindingMode.OneWay );
        public static BindableProperty ItemSelectedCommandProperty = BindableProperty.Create( nameof(ItemSelectedCommand), typeof( IAsyncCommand<TimeSlotBindable> ), typeof(AppointmentListView), default, defaultBindingMode: BindingMode.OneWay );
		public static BindableProperty RefreshAppointmentListCommandProperty = BindableProperty.Create( nameof(RefreshAppointmentListCommand), typeof(IAsyncCommand), typeof( AppointmentListView ), default, defaultBindingMode: BindingMode.OneWay );
		/// <summary>
		/// Defaults to null, meaning no slot counts as selected until one is set.
		/// </summary>
		public static BindableProperty ItemSelectedProperty = BindableProperty.Create(nameof(ItemSelected), typeof(TimeSlotBindable), typeof(AppointmentListView), default(TimeSlotBindable), defaultBindingMode: BindingMode.OneWay);
		/// <summary>
		/// The only two-way property, so a value set on the control is written back to the bound
		/// source as well as read from it.
		/// </summary>
		public static BindableProperty IsListRefreshingProperty = BindableProperty.Create( nameof(IsListRefreshing), typeof( bool ), typeof( AppointmentListView ), false, BindingMode.TwoWay );
		public static BindableProperty AllowPullRefreshProperty = BindableProperty.Create( nameof(AllowPullRefresh), typeof( bool ), typeof( AppointmentListView ), false, BindingMode.OneWay );
		/// <summary>
		/// Color.Default leaves the border to the platform's default color until a value is bound.
		/// </summary>
		public static BindableProperty BorderColorProperty = BindableProperty.Create( nameof( BorderColor ), typeof( Color ), typeof( AppointmentListView ), Color.Default, BindingMode.OneWay );

		public List<TimeSlotBindable> ListTimeSlotsScheduleAppts {
            get => (List<TimeSlotBindable>)GetValue( ListTimeSlotsScheduleApptsProperty );
            set => SetValue( ListTimeSlotsScheduleApptsProperty, value );
        }

        public IAsyncCommand<TimeSlotBindable> ItemSelectedCommand {
            get => (IAsyncCommand<TimeSlotBindable>)GetValue( ItemSelectedCommandProperty );
            set => SetValue( ItemSelectedCommandProperty, value );
        }

		public IAsyncCommand RefreshAppointmentListCommand {
			get => (IAsyncCommand) GetValue( RefreshAppointmentListCommandProperty );
			set => SetValue( RefreshAppointmentListCommandProperty, value );
		}

		public bool IsListRefreshing {
			get => (bool)GetValue( IsListRefreshingProperty );
			set => SetValue( IsListRefreshingProperty, value );
		}

		public bool AllowPullRefresh {
			get => (bool)GetValue( AllowPullRefreshProperty );
			set => SetValue( AllowPullRefreshProperty, value );
		}
		public TimeSlotBindable ItemSelected {
			get => (TimeSlotBindable) GetValue( ItemSelectedProperty );
			set => SetValue( ItemSelectedProperty, value );
		}

		public Color BorderColor {
			get => (Color) GetValue( BorderColorProperty );
			set => SetValue( BorderColorProperty, value );
		}
	}
}
