/*
 * Shows a staff SMS conversation list and one conversation together on a single page. The page
 * constructor gives both view models delegates that route their prompts through this page's
 * action-sheet and alert dialogs. It then binds the page to a combined view model that holds both.
 * When the page appears, the combined view model runs the list's appearing command and then the
 * conversation's, awaiting each in turn.
 */
using System;
using Xamarin.Forms;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsCombinedPage : PageBase
	{
        public SmsCombinedPage (SmsConversationListVM listVM, SmsConversationVM conversationVM)
		{
			InitializeComponent ();
            // These delegates let the view models ask the user questions without holding a page
            // reference.
            listVM.SetDisplayActionSheetAction((title, cancel, destruction, buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
            listVM.SetDisplayAlertFunc((title, message, cancel) => DisplayAlert(title, message, cancel));
            listVM.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => DisplayAlert(title, message, accept, cancel));
            conversationVM.SetDisplayActionSheetAction((title, cancel, destruction, buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
            conversationVM.SetDisplayAlertFunc((title, message, cancel) => DisplayAlert(title, message, cancel));
            conversationVM.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => DisplayAlert(title, message, accept, cancel));
            BindingContext = new SmsCombinedVM(conversationVM, listVM);
            // The embedded view gets the same conversation view-model instance as the binding, so
            // its events and the bound state stay in step.
            _smsConversationView.SetViewModelEvents(conversationVM);
        }
	}

    public class SmsCombinedVM : ViewModelBase
    {
        public SmsConversationVM ConversationVM
        {
            get => GetBindableProperty<SmsConversationVM>(() => ConversationVM);
            set => SetBindableProperty<SmsConversationVM>(() => ConversationVM, value);
        }

        public SmsConversationListVM ConversationListVM
        {
            get => GetBindableProperty<SmsConversationListVM>(() => ConversationListVM);
            set => SetBindableProperty<SmsConversationListVM>(() => ConversationListVM, value);
        }

        public SmsCombinedVM(SmsConversationVM conversationVM, SmsConversationListVM conversationListVM)
        {
            ConversationVM = conversationVM;
            ConversationListVM = conversationListVM;
        }

        public async override Task OnAppearing()
        {
            // The second command starts only after the first completes, and it is skipped if the
            // first throws.
            await ConversationListVM.AppearingCommand.ExecuteAsync();
            await ConversationVM.AppearingCommand.ExecuteAsync();
        }
    }

}
