using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase
	{
		//InitializeComponent is not declared in this file.
		//Xamarin.Forms generates it from the corresponding xaml page, given that the xaml page supplies certain attributes.
		//In this case the attribute given was x:Class="PritaVia.Shared.eClipboard.Staff.PatientEditPage" which also provides the "namespace", "class", className.
		public PatientEditPage(PatientX patient) 
		{
			// Must run before BindingContext is set so the XAML bindings exist when the view model
			// is attached; the Patient.* entries bind two-way, editing this patient object.
			InitializeComponent();
			BindingContext = new PatientEditVM(patient);
		}
	}
}
