/*
 * Holds the list and conversation view models as bindable properties for the combined page. On
 * appearing it runs the list's appearing command to completion before the conversation's.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class SmsCombinedVM : ViewModelBase
    {
        public SmsConversationVM ConversationVM
        {
            // Reads as null until the constructor assigns it.
            get { return GetBindableProperty(() => ConversationVM, (SmsConversationVM)null); }
            set { SetBindableProperty(() => ConversationVM, value); }
        }

        public SmsConversationListVM ConversationListVM
        {
            get { return GetBindableProperty(() => ConversationListVM, (SmsConversationListVM)null); }
            set { SetBindableProperty(() => ConversationListVM, value); }
        }

        public SmsCombinedVM(SmsConversationVM conversationVM, SmsConversationListVM conversationListVM)
        {
            ConversationVM = conversationVM;
            ConversationListVM = conversationListVM;
        }

        public async override Task OnAppearing()
        {
            // The list command is awaited first, so the conversation's appearing command starts
            // only after the list's has finished.
            await ConversationListVM.AppearingCommand.ExecuteAsync();
            await ConversationVM.AppearingCommand.ExecuteAsync();
        }
    }
}
