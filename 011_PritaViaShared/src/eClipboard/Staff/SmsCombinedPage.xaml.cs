/*
 * Builds a staff SMS screen that shows the conversation list and a single conversation together.
 * Both view models are first wired to this page's dialogs, then bound through one combined view
 * model. The conversation view also gets the conversation view model's events directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsCombinedPage : Base.PageBase
	{
		public SmsCombinedPage(SmsConversationListVM listVM, SmsConversationVM conversationVM)
		{
			InitializeComponent();
			// Each view model gets lambdas that forward to this page's DisplayActionSheet and
			// DisplayAlert overloads, so any dialog it raises appears on this page.
			listVM.SetDisplayActionSheetAction((title, cancel, destruction, buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
			listVM.SetDisplayAlertFunc((title, message, cancel) => DisplayAlert(title, message, cancel));
			listVM.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => DisplayAlert(title, message, accept, cancel));
			conversationVM.SetDisplayActionSheetAction((title, cancel, destruction, buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
			conversationVM.SetDisplayAlertFunc((title, message, cancel) => DisplayAlert(title, message, cancel));
			conversationVM.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => DisplayAlert(title, message, accept, cancel));
			// Binding happens after both view models have their dialog delegates set.
			this.BindingContext = new SmsCombinedVM(conversationVM, listVM);
			//Because I haven't figured out bindings to properly handle scrolling to the last message yet;
			_smsConversationView.SetViewModelEvents(conversationVM);
		}
	}
}
