/*
 * Declares the calendar's bindable properties: a two-way Date whose changes run OnDateChanged, and
 * a one-way async command for day buttons.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base.Controls
{
    public partial class ODCalendar : ContentViewBase
    {
        /// <summary>
        /// Date starts at DateTime.MinValue until a binding or setter supplies one.
        /// </summary>
        public static BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime),
                typeof(ODCalendar), DateTime.MinValue, BindingMode.TwoWay, null, OnDateChanged);
        public static BindableProperty DayButtonClickProperty = BindableProperty.Create(nameof(DayButtonClick),
                typeof(IAsyncCommand<DateTime>), typeof(ODCalendar), null, BindingMode.OneWay);
    }
}
