/*
 * Builds a popup page from its compiled XAML and binds its controls to the supplied view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentEntryPage : PopupPageBase
	{
		public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
		{
			InitializeComponent();
			// Bindings declared in the XAML read their values from this view model.
			BindingContext = vm;
		}
	}
}
