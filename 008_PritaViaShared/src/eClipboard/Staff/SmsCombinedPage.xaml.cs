/*
 * Builds a staff SMS page that shows a conversation list and one conversation together. Each view
 * model is handed callbacks to this page's action-sheet and alert dialogs, and both are then
 * wrapped in one combined view model that becomes the binding context.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsCombinedPage : PageBase
    {
        public SmsCombinedPage(SmsConversationListVM listVM, SmsConversationVM conversationVM)
        {
            InitializeComponent();

            //configure dialog hooks
            listVM.SetDisplayActionSheetAction((string title, string cancel, string destruction, string[] buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
            listVM.SetDisplayAlertFunc((string title, string message, string cancel) => DisplayAlert(title, message, cancel));
            listVM.SetDisplayAlertAcceptFunc((string title, string message, string accept, string cancel) => DisplayAlert(title, message, accept, cancel));
            // The conversation view model gets the same three dialog hooks as the list, so both
            // raise dialogs on this page.
            conversationVM.SetDisplayActionSheetAction((string title, string cancel, string destruction, string[] buttons) => DisplayActionSheet(title, cancel, destruction, buttons));
            conversationVM.SetDisplayAlertFunc((string title, string message, string cancel) => DisplayAlert(title, message, cancel));
            conversationVM.SetDisplayAlertAcceptFunc((string title, string message, string accept, string cancel) => DisplayAlert(title, message, accept, cancel));

            // A single context holding both view models lets one page binding reach the list and
            // the conversation.
            BindingContext = new SmsCombinedVM(conversationVM, listVM);

            //bind events
            _smsConversationView.SetViewModelEvents(conversationVM);
        }
    }
}
