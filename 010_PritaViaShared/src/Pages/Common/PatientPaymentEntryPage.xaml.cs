/*
 * Builds a compiled-XAML popup page whose bindings read from the PatientPaymentEntryVM the caller
 * passes in.
 */
using PritaVia.Base;
using WeldaNex;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentEntryPage : PopupPageBase
	{
		public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
		{
			InitializeComponent();
			// Assigned after InitializeComponent, so the child controls built from XAML exist and
			// inherit this view model.
			BindingContext = vm;
		}
	}
}
