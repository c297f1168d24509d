/*
 * Backs the staff screen for one SMS conversation. Its properties are bindable values kept by the
 * base view model. SetConversation merges a batch of messages into ListMessages in time order,
 * records the conversation, and reports a scroll position through OnScroll. The commands hand
 * sending, loading older messages, and retrying or deleting failed messages to SmsManager.Inst.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPageAttribute(30, false)]
	public class SmsConversationVM : ViewModelBase, ISingleSelectionView<ConversationItem>
	{
		public bool IsConversationFullyVisible
		{
			get { return GetBindableProperty(() => IsConversationFullyVisible, false); }
			set { SetBindableProperty(() => IsConversationFullyVisible, value); }
		}

		public int ItemsInPage => ListMessages.Count();
		public ConversationItem SelectedItem
		{
			get { return GetBindableProperty(() => SelectedItem, null); }
			set
			{
				SetBindableProperty(() => SelectedItem, value);
				if (SelectedItem != value)
				{
					TaskEx.FireAndForget(async () =>
					{
						await SmsManager.Inst.LoadMessagesFromSqlite(SelectedItem, default, true);
					});
				}
			}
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
			get { return GetBindableProperty(() => IsConversationLoaded, true); }
			set { SetBindableProperty(() => IsConversationLoaded, value); }
		}

		public SmsConversationVM() : base() { }

		/// <summary>
		/// Marks the selected conversation read and persists it only when it was unread, so
		/// reopening a read conversation causes no update.
		/// </summary>
		public override async Task OnAppearing()
		{
			ConversationItem convo = SelectedItem;
			if (convo != null && !convo.IsRead)
			{
				convo.IsRead = true;
				await DataInterfaceAbs<ConversationItem>.Update(convo);
			}
		}

		public IAsyncCommand SendCommand => SetCommandReentranceAllowAsync(() => SendCommand, async () =>
		{
			// Sending is skipped while the conversation is not marked loaded; SetConversation sets
			// the flag back to true.
			if (IsConversationLoaded==false)
			{
				return;
			}
			await SmsManager.Inst.SendMessage(SelectedItem, ComposeText);
		});

		public IAsyncCommand LoadMoreMessagesCommand => SetCommandReentranceAllowAsync(() => LoadMoreMessagesCommand, async () =>
		{
			await Task.Delay(1);
			// ListMessages is kept sorted oldest first, so index 0 is the oldest loaded message
			// and its time is where loading of older messages resumes. This needs at least one
			// loaded message.
			await SmsManager.Inst.LoadMessagesFromSqlite(SelectedItem,ListMessages[0].DateTimeMessage,false);
		});

		public IAsyncCommand<SmsOutgoingX> FailedTappedCommand => SetCommandReentranceBlockAsync<SmsOutgoingX>(() => FailedTappedCommand, async (SmsOutgoingX sms) =>
		{
			if (sms==null) return;
			if (sms.Status != SendStatus.Failed)
			{
				Injection.Resolve<IToast>().ShowToastError("This message cannot be retried or deleted");
				return;
			}
			string deleteStr = "Delete";
			string retryStr = "Retry";
			// Retry is offered as a normal choice and Delete as the destructive one; a chosen
			// Retry comes back as the result tag.
			ActionSheetResult<string> actionResult = await DisplayActionSheet("Failed Message Options", new List<string>() { retryStr }, null, deleteStr, "Cancel");
			//if cancel was tapped, return as the cancel wont bring up the popup
			if (actionResult.IsCancelled)
			{
				return;
			}
			else if (actionResult.IsDeleted)
			{
				await SmsManager.Inst.DeleteFailedMessage(sms,SelectedItem,ListMessages);
			}
			else if (actionResult.Tag == retryStr)
			{
				await SmsManager.Inst.RetryFailedMessage(sms,SelectedItem);
			}
		});

		public Action OnItemSent;
		public Action OnConversationSet;
		public Action<int> OnScroll;
		public void SetConversation(List<SmsX> listMessages, ConversationItem conversationItem, bool canClearHistoricMessage = false)
		{
			// A conversation number that differs from the current one (a missing selection counts
			// as 0) clears the draft and the loaded messages and fires OnConversationSet.
			if (conversationItem.ConversationItemNum != (SelectedItem?.ConversationItemNum ?? 0))
			{
				ListMessages = new CustomObservableCollection<SmsX>();
				ComposeText = "";
				OnConversationSet?.Invoke();
			}
			else if(canClearHistoricMessage)
			{
				ListMessages = new CustomObservableCollection<SmsX>();
				ComposeText = "";
			}
			List<SmsX> conversation = ListMessages.Select(x => x).ToList();
			// The scroll target is the last of the older messages loaded now, which are placed ahead
			// of the loaded ones once sorted, so those stay just below it in view.
			int initPosition = listMessages.Count - 1;
			conversation.AddRange(listMessages);

			// Nothing removes duplicates, so a message present both in the loaded list and in the
			// new batch appears twice. The merged list replaces ListMessages as a new collection.
			ListMessages = new CustomObservableCollection<SmsX>(conversation.OrderBy(x => x.DateTimeMessageTicks).ToList());
			SelectedItem = conversationItem;
			IsConversationLoaded = true;
			// When at most one message was loaded before, the view scrolls to the newest message
			// instead. For example, an empty list given 5 messages scrolls to index 4, while 3
			// loaded plus 2 older ones keeps index 1.
			if (conversation.Count - listMessages.Count <= 1 && ListMessages.Count > 0)
			{
				initPosition = ListMessages.Count - 1;
			}
			// An empty batch on an empty list gives -1, which is raised to 0.
			initPosition = Math.Max(initPosition, 0);
			OnScroll?.Invoke(initPosition);
		}
	}
}
