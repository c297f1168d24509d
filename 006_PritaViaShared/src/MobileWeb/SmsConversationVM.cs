/*
 * A view model for one SMS conversation exposes bindable properties for the view and hands
 * sending, paging and failed-message handling to the shared SmsManager instance. SetConversation
 * loads a message list and its conversation, and it clears the draft and raises OnConversationSet
 * only when the conversation number changes. OnAppearing marks the current conversation read and
 * saves that change through DataInterfaceAbs. SendCommand does nothing while IsConversationLoaded
 * is false, and SetConversation sets that flag to true once the data is assigned.
 */
using WeldaNex;
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.MobileWeb
{
	public class SmsConversationVM: ViewModelBase
	{
		#region Action

		public Action OnItemSent;
		public Action OnConversationSet;

		#endregion

        #region Boilerplate
        public bool IsConversationFullyVisible
		{
			get { return GetBindableProperty(() => IsConversationFullyVisible, false); }
			set { SetBindableProperty(() => IsConversationFullyVisible, value); }
		}
		/// <summary>
		/// Read from the shared manager on every access, so this property holds no page size of its
		/// own.
		/// </summary>
		public int ItemsInPage => SmsManager.Inst.NumberItemsInConversationPage;
		public ConversationItem ConversationItem
        {
			get { return GetBindableProperty(() => ConversationItem, null); }
			set { SetBindableProperty(() => ConversationItem, value); }
		}
		public string ComposeText
		{
			get { return GetBindableProperty(() => ComposeText, null); }
			set { SetBindableProperty(() => ComposeText, value); }
		}
		public CustomObservableCollection<SmsX> ListMessages
		{
			get { return GetBindableProperty(() => ListMessages, new CustomObservableCollection<SmsX>()); }
			set { SetBindableProperty(() => ListMessages, value); }
		}
		public bool IsConversationLoaded
		{
			get { return GetBindableProperty(() => IsConversationLoaded, true);}
			set { SetBindableProperty(() => IsConversationLoaded, value); } 
        }

        #endregion

        #region Constructor

        public SmsConversationVM() : base()
        {
        }

        public override async Task OnAppearing()
        {
			var conv = this.ConversationItem;
			// Skips the save when no conversation is set or it is already read, so the update runs
			// only once per unread conversation.
			if(conv == null || conv.IsRead)
            {
				return;
            }
			conv.IsRead = true;
			await DataInterfaceAbs<ConversationItem>.Update(conv);
        }

		#endregion

		#region Commands

		public IAsyncCommand SendCommand => SetCommandReentranceAllowAsync(() => SendCommand, async () =>
		{
			if (IsConversationLoaded == false)
			{
				return;
			}
            await SmsManager.Inst.SendMessage(ConversationItem, ComposeText);
        });

		public IAsyncCommand LoadMoreMessagesCommand => SetCommandReentranceAllowAsync(() => LoadMoreMessagesCommand, async () =>
		{
			// Uses the timestamp of the first item in ListMessages as the paging anchor, so at
			// least one message must already be loaded.
			await SmsManager.Inst.LoadMessagesFromSqlite(ConversationItem, ListMessages[0].DateTimeMessage, false);
		});

		public IAsyncCommand<SmsOutgoingX> FailedTappedCommand => SetCommandReentranceBlockAsync<SmsOutgoingX>(()=> FailedTappedCommand, async (sms) =>
        {
            if(sms == null)
            {
				return;
            }
			// Messages with this status offer no options; the user sees a toast and no action
			// sheet is shown.
			if (sms.Status == SendStatus.IpFailNoBsod)
			{
				Base.Injection.Resolve<IToast>().ShowToastError("This message cannot be retried or deleted");
				return;
			}
            string deleteStr = "Delete";
            string retryStr = "Retry";
            // Retry is the only listed option and Delete is passed separately, so the result is
            // either cancelled, deleted or carries the retry tag.
            var result = await DisplayActionSheet<string>("Failed Message Options", new List<string> { retryStr }, null, deleteStr);
			if (result.IsCancelled)
			{
				return;
			}
			if (result.IsDeleted)
			{
				await SmsManager.Inst.DeleteFailedMessage(sms, ConversationItem, ListMessages);
			}
			else if (result.Tag == retryStr)
			{
				await SmsManager.Inst.RetryFailedMessage(sms, ConversationItem);
			}
		});

		#endregion

		#region Methods
		public void SetConversation(List<SmsX> listMessages, ConversationItem conversationItem)
        {
            // A missing current conversation counts as number 0. For example, if the current one
            // is null and the new number is 5, then 5 != 0 and the draft is cleared, but reloading
            // the same conversation keeps the draft.
            if (conversationItem.ConversationItemNum != (ConversationItem?.ConversationItemNum ?? 0))
			{
				ComposeText = "";//Reset the compose text
				OnConversationSet?.Invoke();
			}
			// Replaces the collection instead of changing it in place, so bound views receive a
			// new list.
			ListMessages = new CustomObservableCollection<SmsX>(listMessages);
			ConversationItem = conversationItem;
            IsConversationLoaded = true;
		}
		#endregion
	}
}
