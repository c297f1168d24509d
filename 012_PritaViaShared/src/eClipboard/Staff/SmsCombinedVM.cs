/*
 * Holds the conversation list and the single conversation as bindable properties, so one page can
 * show both, and forwards the page's appearing event to each of them.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SmsCombinedVM : ViewModelBase
	{
		public SmsConversationVM ConversationVM
		{
			get { return GetBindableProperty(() => ConversationVM, null); }
			set { SetBindableProperty(() => ConversationVM, value); }
		}

		public SmsConversationListVM ConversationListVM
		{
			get { return GetBindableProperty(() => ConversationListVM, null); }
			set { SetBindableProperty(() => ConversationListVM, value); }
		}

		public SmsCombinedVM(SmsConversationVM conversationVM, SmsConversationListVM conversationListVM)
		{
			ConversationVM = conversationVM;
			ConversationListVM = conversationListVM;
		}

		/// <summary>
		/// Awaits the list's appearing command before starting the conversation's, so the two never
		/// run at the same time and the list always finishes loading first.
		/// </summary>
		public override async Task OnAppearing()
		{
			await ConversationListVM.AppearingCommand.ExecuteAsync();
			await ConversationVM.AppearingCommand.ExecuteAsync();
		}
	}
}
