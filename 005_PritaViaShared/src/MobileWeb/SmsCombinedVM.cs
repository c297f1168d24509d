/*
 * Holds the conversation and conversation-list view models as two bindable properties, so one
 * binding context can serve both parts of the combined page. The constructor sets both, and the
 * OnAppearing override starts each one's appearing work.
 */
using System;
using System.Threading.Tasks;

using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
    public class SmsCombinedVM : ViewModelBase
    {
        public SmsConversationVM ConversationVM
        {
            get => GetBindableProperty(() => ConversationVM, null);
            set => SetBindableProperty(() => ConversationVM, value);
        }

        public SmsConversationListVM ConversationListVM
        {
            get => GetBindableProperty(() => ConversationListVM, null);
            set => SetBindableProperty(() => ConversationListVM, value);
        }

        public SmsCombinedVM(SmsConversationVM conversationVM, SmsConversationListVM conversationListVM)
        {
            ConversationVM = conversationVM;

            ConversationListVM = conversationListVM;
        }

        #region Overrides
        public async override Task OnAppearing()
        {
            // The list's command is awaited to completion before the conversation's starts, so the
            // two never run at the same time.
            await ConversationListVM.AppearingCommand.ExecuteAsync();

            await ConversationVM.AppearingCommand.ExecuteAsync();
        }
        #endregion
    }
}
