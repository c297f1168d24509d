/*
 * Builds the popup's compiled XAML layout, then binds it to the passed view model, which supplies
 * its data.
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
			BindingContext = vm;
		}
	}
}
