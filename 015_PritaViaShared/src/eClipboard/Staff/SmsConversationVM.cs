/*
 * View model for one SMS conversation page, holding the chosen conversation, the draft text and
 * its messages in oldest-first order. SetConversation merges each batch of loaded messages into
 * the list, resorts it and raises OnScroll with the position the page should show. The commands
 * hand sending, loading older messages, and retrying or deleting failed messages to
 * SmsManager.Inst. OnConversationSet and OnScroll are the callbacks that let the page react to
 * changes.
 */
namespace PritaVia.Shared.eClipboard.Staff {
	using PritaVia.Base;
	using System.Linq;
	using Xamarin.Forms;
	using RenneRen;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System;

	[XamPage(30,false)]
	public class SmsConversationVM : ViewModelBase, ISingleSelectionView<ConversationItem> {
		public Action OnItemSent;
		public Action OnConversationSet;
		public Action<int> OnScroll;

		#region Bindable Properties
		///<summary>This is used to determine whether or not ScrollToPosition should be called</summary>
		public bool IsConversationFullyVisible {
			get { return GetBindableProperty(() => IsConversationFullyVisible, false); }
			set { SetBindableProperty(() => IsConversationFullyVisible, value); }
		}

		///<summary>Used in page to determine if pull to refresh should show</summary>
		public int ItemsInPage {
			// Counts whatever collection ListMessages holds at the time of the read.
			get {
				return ListMessages.Count();
			}
		}
		#endregion

		public ConversationItem SelectedItem {
			get {
				return GetBindableProperty<ConversationItem>(() => SelectedItem, null);
			} set {
				SetBindableProperty<ConversationItem>(() => SelectedItem, value);
				if(SelectedItem != value) {
					TaskEx.FireAndForget(async () => {
						await SmsManager.Inst.LoadMessagesFromSqlite(SelectedItem, DateTime.MinValue, true);
					});
				}
			}
		}

		public string ComposeText {
			get {
				return GetBindableProperty<string>(() => ComposeText, null);
			} set {
				SetBindableProperty<string>(() => ComposeText, value);
			}
		}

		#region Bindable Collections with Notifications
		public CustomObservableCollection<SmsX> ListMessages {
			get {
				return GetBindableProperty<CustomObservableCollection<SmsX>>(() => ListMessages, new CustomObservableCollection<SmsX>());
			} set {
				SetBindableProperty<CustomObservableCollection<SmsX>>(() => ListMessages, value);
			}
		}
		#endregion

		public bool IsConversationLoaded {
			get {
				// Starts as true, so SendCommand works before any SetConversation call.
				return GetBindableProperty<bool>(() => IsConversationLoaded, true);
			} set {
				SetBindableProperty<bool>(() => IsConversationLoaded, value);
			}
		}

		#region Methods - Virtual/Abstract Overrides

		public override async Task OnAppearing() {
			// Read once so the null check and the update act on the same item.
			var selected = SelectedItem;
			//If the sms conversation item isn't read, but they navigate to this screen, mark it read
			if(selected !=null && !selected.IsRead) {
				selected.IsRead = true;
				// Saves the read flag through DataInterfaceAbs, and only for an unread item.
				await DataInterfaceAbs<ConversationItem>.Update(selected);
			}
		}
		#endregion

		public IAsyncCommand SendCommand {
			get {
				return SetCommandReentranceAllowAsync(() => SendCommand, async () => {
					// Sending is skipped while IsConversationLoaded is false.
					if(!IsConversationLoaded) {
						return;
					}
					await SmsManager.Inst.SendMessage(SelectedItem,ComposeText);
				});
			}
		}

		public IAsyncCommand LoadMoreMessagesCommand {
			get {
				return SetCommandReentranceAllowAsync(() => LoadMoreMessagesCommand, async () => {
					await Task.Delay(1);
					// Index 0 is the oldest message because SetConversation keeps the list sorted
					// by ticks, so its time is the point to load back from; the list must hold at
					// least one message.
					await SmsManager.Inst.LoadMessagesFromSqlite(SelectedItem,
					    (ListMessages)[0].DateTimeMessage, false);
				});
			}
		}

		public IAsyncCommand<SmsOutgoingX> FailedTappedCommand {
			get {
				return SetCommandReentranceBlockAsync<SmsOutgoingX>(() => FailedTappedCommand, async (SmsOutgoingX sms) => {
					if(sms == null) {
						return;
					}
					// Messages that failed validation only get an error toast and never reach the
					// action sheet.
					if(sms.Status == SendStatus.Failed_ValidationFailed) {
						Injection.Resolve<IToast>().ShowToastError("This message cannot be retried or deleted",ToastLength.Short);
						return;
					}
					var deleteStr = "Delete";
					var retryStr = "Retry";
					// Retry is the one plain option, Delete is passed as the destructive choice
					// and Cancel as the cancel text; the result is told apart by IsCancelled,
					// IsDeleted or its Tag.
					var result = await DisplayActionSheet<string>("Failed Message Options",new List<string>() { retryStr },null,deleteStr,"Cancel");
					if(result.IsCancelled) {
						return;
					}
					else if(result.IsDeleted) {
						await SmsManager.Inst.DeleteFailedMessage(sms,SelectedItem,ListMessages);
					}
					else if(result.Tag == retryStr) {
						await SmsManager.Inst.RetryFailedMessage(sms,SelectedItem);
					}
				});
			}
		}

		public void SetConversation(List<SmsX> listMessages,ConversationItem conversationItem,bool canClearHistoricMessage = false) {
			// A null SelectedItem counts as number 0. A different conversation clears the draft
			// and raises OnConversationSet.
			if(conversationItem.ConversationItemNum != (SelectedItem?.ConversationItemNum ?? 0)) {
				ComposeText = "";
				OnConversationSet?.Invoke();
			}
			else if(canClearHistoricMessage) {
				ListMessages = new CustomObservableCollection<SmsX>();
				ComposeText = "";
			}
			List<SmsX> listAllMessages = ListMessages.Select(x => x).ToList();
			// The scroll target is the last of the messages loaded by this merge. For example, with 10
			// shown and 20 older ones prepended, the target is index 19, keeping the previously shown
			// messages just below it in view.
			int scrollIndex = listMessages.Count - 1;
			listAllMessages.AddRange(listMessages);
			// A new sorted collection is assigned instead of changing the old one.
			ListMessages = new CustomObservableCollection<SmsX>(listAllMessages.OrderBy(x => x.DateTimeMessageTicks).ToList());
			SelectedItem = conversationItem;
			IsConversationLoaded = true;
			// listAllMessages already holds the batch, so the difference is the count before the
			// merge. If that was 0 or 1, the target becomes the newest message instead; for
			// example, 15 messages loaded into an empty view scroll to index 14.
			if(listAllMessages.Count - listMessages.Count <= 1 && ListMessages.Count > 0) {
				scrollIndex = ListMessages.Count - 1;
			}
			// An empty batch gives -1, which is raised to 0.
			scrollIndex = Math.Max(scrollIndex,0);
			OnScroll?.Invoke(scrollIndex);
		}
	}
}
