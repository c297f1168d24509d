/*
 * Shows a page built from compiled XAML whose bindings read from the view model passed to its
 * constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationListPage : PageBase
	{
		public SmsConversationListPage(SmsConversationListVM viewModel)
		{
			InitializeComponent();
			// XAML bindings on this page resolve against this view model.
			BindingContext = viewModel;
		}
	}
}
