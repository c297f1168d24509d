/*
 * Builds this page's compiled XAML layout, then binds it to the view model the caller passes in.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationListPage : PageBase {
		public SmsConversationListPage(SmsConversationListVM viewModel) {
			InitializeComponent();
			BindingContext = viewModel;
		}
	}
}
