/*
 * Gives both SMS view models this page's alert and action-sheet dialogs, then binds a combined
 * view model holding the two and connects the embedded conversation view to the conversation
 * model's events.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsCombinedPage : PageBase
	{
		public SmsCombinedPage(SmsConversationListVM listVM, SmsConversationVM conversationVM)
		{
			InitializeComponent();
			listVM.SetDisplayActionSheetAction(DisplayActionSheet);
			listVM.SetDisplayAlertFunc(DisplayAlert);
			listVM.SetDisplayAlertAcceptFunc(DisplayAlert);
			conversationVM.SetDisplayActionSheetAction(DisplayActionSheet);
			conversationVM.SetDisplayAlertFunc(DisplayAlert);
			conversationVM.SetDisplayAlertAcceptFunc(DisplayAlert);
			BindingContext = new SmsCombinedVM(conversationVM, listVM);
			// Must follow InitializeComponent, because _smsConversationView is only created from
			// the XAML there.
			_smsConversationView.SetViewModelEvents(conversationVM);
		}
	}
}
