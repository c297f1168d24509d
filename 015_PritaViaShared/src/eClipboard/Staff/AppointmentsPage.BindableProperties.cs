/*
 * Registers three bindable double sizes for the appointments page so layout values can be bound or
 * styled instead of being fixed.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase {

		#region BindableProperties

		public static readonly BindableProperty OpWidthProperty = BindableProperty.Create(
		  nameof(OpWidth),
		  typeof(double),
		  typeof(AppointmentsPage),
		  200.0);

		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
		  nameof(HourHeight),
		  typeof(double),
		  typeof(AppointmentsPage),
		  70.0);

		/// <summary>
		/// The default 1680 is 24 × 70, a full day at the HourHeight default; it is a literal, so
		/// changing the HourHeight default does not update it.
		/// </summary>
		public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(
		  nameof(TotalHeight),
		  typeof(double),
		  typeof(AppointmentsPage),
		  24.0 * 70.0);

		#endregion BindableProperties
	}
}
