/*
 * Holds the conversation view model and the conversation list view model as bindable properties so
 * one page can bind to both. It forwards the page's appearing call to each of them.
 */
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SmsCombinedVM: Base.ViewModelBase
	{
		public SmsConversationVM ConversationVM
		{
			get => GetBindableProperty(() => ConversationVM, default(SmsConversationVM));
			set => SetBindableProperty(() => ConversationVM, value);
		}

		public SmsConversationListVM ConversationListVM
		{
			get => GetBindableProperty(() => ConversationListVM, default(SmsConversationListVM));
			set => SetBindableProperty(() => ConversationListVM, value);
		}

		public SmsCombinedVM(SmsConversationVM conversationVM, SmsConversationListVM conversationListVM)
		{
			ConversationVM = conversationVM;
			ConversationListVM = conversationListVM;
		}

		public override async Task OnAppearing()
		{
			// The list's appearing command is awaited to completion before the conversation's
			// command starts, so the two never run at the same time.
			await ConversationListVM.AppearingCommand.ExecuteAsync();
			await ConversationVM.AppearingCommand.ExecuteAsync();
		}
	}
}
