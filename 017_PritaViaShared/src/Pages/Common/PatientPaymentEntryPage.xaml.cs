using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	/// <summary>
	/// A page that is used to enter a payment for a patient with a note, an amount and a credit card.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase
    {
		/// <summary>
		/// Constructs the "pop up" for the view to enter a payment for a patient.
		/// </summary>
		public PatientPaymentEntryPage (PatientPaymentEntryVM vm)
		{
			InitializeComponent();
            // Every XAML binding here, including the Cancel and Make Payment commands and the
            // save-card checkbox visibility, resolves against this view model.
            BindingContext = vm;
        }
	}
}
