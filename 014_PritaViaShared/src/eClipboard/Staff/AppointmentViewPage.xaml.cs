/*
 * Builds a page for one appointment and patient by binding it to an AppointmentViewVM made from
 * both, and keeps the appointment number on the page as a bindable property.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentViewPage : PageBase
	{
		/// <summary>
		/// Registered without a default, so AptNum reads 0 until the constructor copies the
		/// appointment's number.
		/// </summary>
		public static readonly BindableProperty AptNumProperty =
			BindableProperty.Create(nameof(AptNum), typeof(long), typeof(AppointmentViewPage));
		public long AptNum
		{
			get { return (long)GetValue(AptNumProperty); }
			set { SetValue(AptNumProperty, value); }
		}

		public AppointmentViewPage(AppointmentX appointment, PatientX patient)
		{
			InitializeComponent();
			BindingContext = new AppointmentViewVM(appointment, patient);
			AptNum = appointment.AptNum;
		}
	}
}
