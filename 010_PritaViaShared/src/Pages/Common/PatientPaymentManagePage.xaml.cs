/*
 * Builds the compiled XAML layout of a PopupPageBase page and binds it to the caller's
 * PatientPaymentManageVM.
 */
using System.Runtime.CompilerServices;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {

	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class PatientPaymentManagePage : PopupPageBase {

		public PatientPaymentManagePage( PatientPaymentManageVM vm ) {
			this.InitializeComponent();
			// XAML bindings on this page and its child elements resolve against vm.
			this.BindingContext = vm;
		}

	}

}
