/*
 * Builds a compiled-XAML page whose bindings read from an ErxViewVM made for the given patient.
 */
namespace PritaVia.Shared.eClipboard.Staff {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : global::PritaVia.Base.PageBase {
		public ErxViewPage (global::RenneRen.PatientX patient)
		{
			InitializeComponent ();
			// Each page gets its own view model and keeps no reference to the patient itself.
			BindingContext = new ErxViewVM (patient);
		}
	}
}
