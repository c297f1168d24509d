using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Common;
using PritaVia.Shared.Managers.Common;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared;
using WeldaNex.WebTypes.WebSched.CustomerPortal;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLite;
using WeldaNex.WebTypes.WebSched;
using PritaVia.Shared.eClipboard.Common.SignalManager;
using System.Threading;

namespace PritaVia.Shared.eClipboard.Staff {
	public class SmsManager : ManagerAbs {
		#region Properties and Fields
		public static SmsManager Inst { get; private set; } = new SmsManager();

		#region ViewModels
		public SmsConversationListVM ConversationListVM { get; private set; } = new SmsConversationListVM();

		public SmsConversationVM ConversationVM { get; private set; } = new SmsConversationVM();
		#endregion ViewModels

		#region Lock Objects
		private AsyncLock _lockConversationListVM = new AsyncLock(1, 1);

		private AsyncLock _lockConversationVM = new AsyncLock(1, 1);
		#endregion Lock Objects

		public int NumberItemsInConversationPage = 50;
		public int SendingDelayMS = 1000;

		private DateTime _lastSessionSignalRefreshTime = DateTime.MinValue;
		private ConcurrentBag<long> _bagPreloadedConversationNums = new ConcurrentBag<long>();
		private CancellationTokenSource _loadMoreMessagesCancelToken;

		/// <summary>
		/// The server time of the last sms signal, stored in the preferences.
		/// </summary>
		public DateTime LastRefreshServerTime {
			get {
				return PreferenceXamCache.Inst.DateTimeLastSmsSignal;
			}
			private set {
				PreferenceXamCache.Inst.DateTimeLastSmsSignal = value;
			}
		}
		#endregion

		#region Init

		/// <summary>
		/// Set instance to new empty object. Can be used by test code.
		/// </summary>
		public override void ClearInstance() {
			Inst = new SmsManager();
		}

		/// <summary>
		/// Tasks when this object is created.
		/// </summary>
		protected override async Task OnInit() {
			// Capture the last refresh time before we reset it
			_lastSessionSignalRefreshTime = LastRefreshServerTime;

			// Tell the server to send us all messages since 30 seconds ago instead of the last refresh time.
			// Sometimes we might miss messages that we had received while logged out or while the app was closed.
			// So, this resets the last refresh time so that we'll get new messages that have happened since a little while ago.
			LastRefreshServerTime = CacheManagerAbs<ODMCacheManager>.Inst.DateTimeServer.AddSeconds(-30);

			// The server refresh runs first so the cache is current before the list is loaded from
			// it.
			await RefreshConversationList();
			await LoadConversationListFromCache(null, true, "");
		}

		/// <summary>
		/// Loads a conversation view from the cache.
		/// Either load it from our cached objects, or create a new empty one.
		/// Will not create a new conversation. Requires a conversationItem to be passed in.
		/// </summary>
		public async Task InitConversationView(ConversationItem conversationItem, bool openFromPatView = false) {
			// Get out if the office is not registered for texting.
			MobileCacheX mobileCache = Injection.ResolveCache<MobileCacheX>();
			if (!mobileCache.HasTextingEnabled) {
				Injection.Resolve<IToast>().ShowToastError("Visit signup portal to activate text messaging", ToastLength.Short);
				return;
			}

			// If the conversation is missing from the conversation list, add it
			if (!Inst.ConversationListVM.ListItems.Any(x => x.ConversationItemNum == conversationItem.ConversationItemNum)) {
				CustomObservableCollection<ConversationItem> listItemsNew = Inst.ConversationListVM.ListItems;
				listItemsNew.Add(conversationItem);
				Inst.ConversationListVM.ListItems = listItemsNew;
			}

			// Change the displayed page if we're on a phone
			if (Device.Idiom == TargetIdiom.Phone) {
				// Only open the page if we're actually opening this from the Patient Details. Don't do it from the Staff Conversation List.
				if (openFromPatView) {
					await ViewManager.SmsMessagesVC.OpenSecondaryPage(conversationItem, false);
				}
			}

			// Load the messages from the cache into the selected conversation.
			await LoadMessagesFromSqlite(conversationItem);
		}
		#endregion

		#region Send Message

		/// <summary>
		/// Sends a message to a specific conversation.
		/// Will create a new conversation if it's a new conversation.
		/// Inserts the message into the cache, tries to send the message, and updates its status with any errors. 
		/// Does not handle anything with Signal messages - sender is supposed to handle if the message came from a signal.
		/// </summary>
		public async Task SendMessage(ConversationItem conversationItem, string messageText) {
			// Create a new conversation for this text message (if it doesn't exist already). We don't want to create it earlier,
			// because if the user quits the page without sending text, we don't want to store useless extra things in the database.
			if (string.IsNullOrWhiteSpace(messageText)) {
				return;
			}
			// A ConversationItemNum of 0 means the conversation was never saved; inserting it here
			// assigns the key the message below needs.
			if (conversationItem.ConversationItemNum == 0) {
				conversationItem.IsRead = true;
				await DataInterfaceAbs<ConversationItem>.Insert(conversationItem);
			}

			SmsOutgoingX newSms = new SmsOutgoingX {
				ClinicNum = PreferenceXamCache.Inst.ClinicNum,
				ConversationItemNum = conversationItem.ConversationItemNum,
				DateTimeMessage = DateTime.Now,
				Message = messageText,
				PatNum = conversationItem.PatNum,
				PatPhoneNumber = conversationItem.PhoneNumber,
				Status = SendStatus.Sending,
				SmsOutgoingNum = null,
			};

			// Add the message to the cache and update the conversation
			await DataInterfaceAbs<SmsOutgoingX>.Insert(newSms);
			// Passed as up to date because this message was created locally, so nothing before it
			// is missing.
			AssignMostRecentMessage(conversationItem, newSms, isUpToDate: true);
			await DataInterfaceAbs<ConversationItem>.Update(conversationItem);

			await TaskEx.WhenAll(async () => {
				// Update the VM with the new ConversationItem
				await UpdateConversationInVM(conversationItem);
			}, async () => {
				// Update the VM with the new sent message
				await _lockConversationVM.LockAsync(async () => {
					if (this.ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
						this.ConversationVM.ComposeText = "";
						this.ConversationVM.ListMessages.Add(newSms);

						// Tell the UI to scroll the listview to the bottom
						ConversationVM.OnItemSent?.Invoke();
					}
				});
			});

			// Try to send the message and update the sms's status
			await TrySendMessage(newSms, conversationItem);
		}

		/// <summary>
		/// Tries to send a message and updates if sending fails.
		/// The conversationItem is required because it's possible this message was sent while creating the conversationItem - then we need to update
		/// it with the new conversation item ID.
		/// </summary>
		private async Task TrySendMessage(SmsOutgoingX newSms, ConversationItem conversationItem) {
			DateTime dateSendingStart = DateTime.Now;

			await ConnectionManager.Inst.RunWebMethod(async () => {
				newSms = await Injection.Resolve<ISms>().SendMessage(newSms);
			}, async (web) => {
				newSms.Status = SendStatus.SendFailed;
			}, async (xam) => {
				newSms.Status = SendStatus.Failed;
				Injection.Resolve<IToast>().ShowToastError(xam.Message, ToastLength.Long);
			}, async (ex) => {
				newSms.Status = SendStatus.Failed;
			}, true);

			// Try to update message inside the cache, replace the SmsOutgoing we inserted earlier with the full object now
			try {
				await DataInterfaceAbs<SmsOutgoingX>.Update(newSms);
			}
			catch (SQLiteException ex) {
				// Only constraint failures are handled here, e.g. the same message already came in from a signal.
				if (ex.Result != SQLite3.Result.Constraint) {
					throw;
				}
				// Remove the duplicate message from the conversation view.
				await _lockConversationVM.LockAsync(async () => {
					if (ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
						SmsX smsToRemove = ConversationVM.ListMessages.FirstOrDefault(x => x.SmsNum == newSms.SmsNum);
						if (smsToRemove != null) {
							ConversationVM.ListMessages.Remove(smsToRemove);
						}
					}
				});
				// Delete it from sqlite cache
				if (newSms != null) {
					await DataInterfaceAbs<SmsOutgoingX>.Delete(newSms.SmsNum);
				}
				else {
					await DataInterfaceAbs<SmsIncomingX>.Delete(newSms.SmsNum);
				}

				return;
			}

			// Update the VM's message with the new error if the message failed
			if (new SendStatus[] { SendStatus.SendFailed, SendStatus.Failed }.Contains(newSms.Status)) {
				// Don't show the failure before the sending delay has passed
				DateTime dateMessageFailed = DateTime.Now;
				// Failures that happen fast are delayed so the total time is SendingDelayMS; for
				// example, a failure after 300 ms waits another 700 ms.
				if (dateMessageFailed - dateSendingStart < TimeSpan.FromMilliseconds(SendingDelayMS)) {
					await Task.Delay(TimeSpan.FromMilliseconds(SendingDelayMS) - (dateMessageFailed - dateSendingStart));
				}

				await _lockConversationVM.LockAsync(async () => {
					if (ConversationVM.SelectedItem.ConversationItemNum != conversationItem.ConversationItemNum) {
						return;
					}

					ConversationVM.ListMessages.ReportItemChanged(newSms);
				});
				return;
			}
		}

		/// <summary>
		/// Currently only works for messages that did not have any Primary Key.
		/// </summary>
		public async Task RetryFailedMessage(SmsOutgoingX sms, ConversationItem item) {
			// Only messages that never got a server key and failed with SendFailed can be retried;
			// the same check applies to deletion.
			if (sms.SmsOutgoingNum.HasValue || sms.Status!=SendStatus.SendFailed) {
				return;
			}

			// Mark the value as resending to remove the message send failed view
			sms.Status = SendStatus.Sending;

			// Update the message VM
			await _lockConversationVM.LockAsync(async () => {
				if(sms.ConversationItemNum!=ConversationVM.SelectedItem.ConversationItemNum) {
					return;
				}

				ConversationVM.ListMessages.ReportItemChanged(sms);
			});

			await TrySendMessage(sms, item);
		}

		/// <summary>
		/// Deletes a failed message on the UI and removes it from the database.
		/// </summary>
		public async Task DeleteFailedMessage(SmsOutgoingX sms, ConversationItem conversationItem, CustomObservableCollection<SmsX> listMessages) {
			if (sms.SmsOutgoingNum.HasValue || sms.Status!=SendStatus.SendFailed) {
				return;
			}

			// First, remove it from the UI
			listMessages.Remove(sms);

			// If this message was the most recent in the conversation, update the conversation
			if (conversationItem.NewestMessage.SmsNum == sms.SmsNum) {
				// If this failed message was the last message in the conversation, remove the conversation entirely from the UI and the cache
				if (listMessages.IsNullOrEmpty()) {
					// Remove from cache
					await DataInterfaceAbs<ConversationItem>.Delete(conversationItem.ConversationItemNum);

					// Remove the conversation from the list
					await _lockConversationListVM.LockAsync(async () => {
						ODException.SwallowAnyException(() => ConversationListVM.ListItems.Remove(conversationItem));
					});

					// If this conversation was also being shown in ConversationVM, clear ConversationVM. 
					await _lockConversationVM.LockAsync(async () => {
						if (ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
							// Set a new view state when deleting the conversation item
							ConversationVM.SelectedItem = new ConversationItem(conversationItem.PhoneNumber, conversationItem.PatNum, conversationItem.PatientName, true);
						}
					});
				}
				else {
					// Otherwise update the conversation object to show correct information about its most recent message
					conversationItem.NewestMessage = listMessages.Last();
					// Assumes listMessages is in ascending time order, so its last element is the
					// newest.
					conversationItem.TimeMostRecentMessage = listMessages.Last().DateTimeMessage;
					await OrderConversationList();
				}
			}

			// Remove from cache
			await DataInterfaceAbs<SmsOutgoingX>.Delete(sms);
		}
		#endregion Send Message

		#region Handle Push Notifications
		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item) {
			// When the app was not running, the notification only starts the app and no
			// conversation is opened.
			if (item.StateWhenNotified == ApplicationState.NotRunning) {
				// Let the app open normally
				return;
			}
			if (action.ListTags.IsNullOrEmpty()) {
				return;
			}
			string phoneNumber = action.ListTags[0];
			ViewModelBase vmb = null;
			if (!MWLogin.DoMakeUserReauthentication()) {
				vmb = NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase;
			}
			try {
				if (vmb != null) {
					await vmb.ShowLoadingPage("Loading...");
				}
				// Wait for up to date data
				await SignalProcessorAbs<ODMSignalProcessor, ODMCacheManager>.Inst.WaitForOneCycle();
			}
			finally {
				if (vmb != null) {
					await vmb.HideLoadingPage();
				}
			}
			ConversationItem conversationItem = null;
			await _lockConversationListVM.LockAsync(async () => {
				conversationItem = ConversationListVM.ListItems.FirstOrDefault(x => x.PhoneNumber == phoneNumber);
			});
			if (conversationItem == null) {
				// The conversation isn't in the list. Look up the conversation in the DB instead. 
				conversationItem = await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber == phoneNumber);
				if (conversationItem == null) {
					return;
				}
				// A conversation read from the database has no NewestMessage loaded yet.
				await GetMostRecentMessage(conversationItem);
			}
			// Open the specific conversation to this specific person
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
			await InitConversationView(conversationItem);
		}
		#endregion Handle Push Notifications

		#region Handle Signals
		public async Task HandleSmsSignal(SignalX signalX) {
			// Stored before the empty check, so a signal with no messages still moves the sync
			// point forward.
			LastRefreshServerTime = signalX.TimeRefreshed;

			List<SmsX> listSms = signalX.ListTags.Cast<SmsX>().ToList();

			if (listSms.IsNullOrEmpty()) {
				return;
			}

			// Messages are inserted first, so the lookups by server key below find them and new
			// rows are matched rather than duplicated.
			await InsertMessages(listSms);

			List<long> listNewOutgoingNums = listSms.Where(x => x is SmsOutgoingX).Where(x => ((SmsOutgoingX)x).SmsOutgoingNum.HasValue).Select(x => ((SmsOutgoingX)x).SmsOutgoingNum.Value).ToList();
			List<long> listNewIncomingNums = listSms.Where(x => x is SmsIncomingX).Where(x => ((SmsIncomingX)x).SmsIncomingNum.HasValue).Select(x => ((SmsIncomingX)x).SmsIncomingNum.Value).ToList();
			List<string> listPhoneNumbers = listSms.Select(x => x.PatPhoneNumber).Distinct().ToList();
			List<SmsOutgoingX> listExistingOutgoingXs = new List<SmsOutgoingX>();
			List<SmsIncomingX> listExistingIncomingXs = new List<SmsIncomingX>();
			List<ConversationItem> listExistingConversationItems = new List<ConversationItem>();
			// Do all these at the same time to run faster
			await TaskEx.WhenAll(async () => {
				listExistingOutgoingXs = await SmsOutgoingXs.GetMessagesForODPK(listNewOutgoingNums);
			}, async () => {
				listExistingIncomingXs = await SmsIncomingXs.GetMessagesForODPK(listNewIncomingNums);
			}, async () => {
				listExistingConversationItems = await DataInterfaceAbs<ConversationItem>.FindMultiple(x => listPhoneNumbers.Contains(x.PhoneNumber));
			});

			List<ConversationItem> listConversationsToUpdate = new List<ConversationItem>();
			List<SmsOutgoingX> listOutgoingToUpdate = new List<SmsOutgoingX>();
			List<SmsIncomingX> listIncomingToUpdate = new List<SmsIncomingX>();
			// Conversations that did not exist in the cache yet and were created from the signal
			List<ConversationItem> listConversationsToInsert = new List<ConversationItem>();
			// Maps PatNum to patient name; when the signal carries none, names fall back to empty
			// or to what is cached.
			Dictionary<long, string> dictionaryPatNames = signalX.ExtraTag as Dictionary<long, string> ?? new Dictionary<long, string>();

			// All conversation and message writes for one signal go through a single transaction,
			// so the cache never holds a message pointing at a conversation that was not written.
			await DatabaseAbs.Inst.RunInTransaction((sqLiteTransactionConnection) => {
				foreach (SmsX sms in listSms) {
					SmsType smsType = sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;

					// Not everything has a baked in conversation item. Use the existing conversation to figure out the conversation details,
					// or create a new conversation item if one didn't exist before.
					ConversationItem existingConversation = listExistingConversationItems.FirstOrDefault(x => x.PhoneNumber == sms.PatPhoneNumber);
					if (existingConversation == null) {
						existingConversation = new ConversationItem(sms.PatPhoneNumber, sms.PatNum, "", false);
						AssignMostRecentMessage(existingConversation, sms, isUpToDate: true);
						dictionaryPatNames.TryGetValue(sms.PatNum, out string name);
						existingConversation.PatientName = name;
						sqLiteTransactionConnection.Insert(existingConversation);
						listConversationsToInsert.Add(existingConversation);
						// The conversation was inserted just above, so its key is set and can be
						// copied onto the message before the transaction writes it.
						sms.ConversationItemNum = existingConversation.ConversationItemNum;
						listExistingConversationItems.Add(existingConversation);
						// Don't update the SMS we just created nor look for an existing sms
						if (smsType == SmsType.Outgoing) {
							listOutgoingToUpdate.Add((SmsOutgoingX)sms);
						}
						else {
							listIncomingToUpdate.Add((SmsIncomingX)sms);
						}
					}
					else {
						// We want to update the records if a new message was received, or if we just found out this incoming message was received
						SmsX smsExisting = FindExistingSmsByODPK(sms, listExistingOutgoingXs, listExistingIncomingXs);
						// The data about the sms was updated, so copy the new values onto the cached object.
						if (!AreSmsMessagesEqual(sms, smsExisting) || smsExisting.ConversationItemNum != existingConversation.ConversationItemNum) {
							smsExisting.ClinicNum = sms.ClinicNum;
							smsExisting.ConversationItemNum = existingConversation.ConversationItemNum;
							smsExisting.DateTimeMessage = sms.DateTimeMessage;
							smsExisting.Message = sms.Message;
							smsExisting.PatNum = sms.PatNum;
							smsExisting.PatPhoneNumber = sms.PatPhoneNumber;
							if (smsType == SmsType.Outgoing) {
								SmsOutgoingX updatedOutgoing = (SmsOutgoingX)smsExisting;
								updatedOutgoing.Status = ((SmsOutgoingX)sms).Status;
								updatedOutgoing.SmsSendType = ((SmsOutgoingX)sms).SmsSendType;
								listOutgoingToUpdate.Add(updatedOutgoing);
							}
							else {
								listIncomingToUpdate.Add((SmsIncomingX)smsExisting);
							}
						}

						// The sms we're updating was the most recent message or equal to it.
						// Update the conversation to have the new most recent message.
						if (smsExisting.DateTimeMessage >= existingConversation.TimeMostRecentMessage || (smsExisting.SmsNum == existingConversation.RecentSmsNum && existingConversation.RecentSmsType == smsType)) {
							existingConversation.IsRead = false;
							// Only make the conversation appear as read if the user is looking at this conversation on the Messages tab
							ODException.SwallowAnyException(() => {
								bool isConversationView = false;

								if (NavigationManager.Inst.GetTopPage() is EmptyContentPage emptyContentPage && (emptyContentPage.ViewPrimary is SmsConversationListView || emptyContentPage.ViewPrimary is SmsConversationView)) {
									isConversationView = true;
								}
								else {
									if (NavigationManager.Inst.GetTopPage() is SplitPage splitPage && splitPage.ViewPrimary is SmsConversationListView) {
										isConversationView = true;
									}
								}

								// The conversation counts as read when the updated message is
								// already its recorded newest one, or when the user is on the
								// Messages tab with no modal open and this same saved conversation
								// is selected.
								existingConversation.IsRead = existingConversation.RecentSmsNum == smsExisting.SmsNum && existingConversation.RecentSmsType == smsType
								|| ((TabPageTitles)NavigationManager.Inst.TabCur == TabPageTitles.Messages && isConversationView && NavigationManager.Inst.GetModalStack().IsNullOrEmpty() && ConversationVM.SelectedItem != null && ConversationVM.SelectedItem.ConversationItemNum != 0 && ConversationVM.SelectedItem.ConversationItemNum == existingConversation.ConversationItemNum);
							});

							AssignMostRecentMessage(existingConversation, smsExisting, isUpToDate: existingConversation.IsUpToDate);
							// Only update the conversation in the cache if we didn't already update it above.
							listConversationsToUpdate = listConversationsToUpdate.Where(x => x.ConversationItemNum != existingConversation.ConversationItemNum).ToList();
							listConversationsToUpdate.Add(existingConversation);
						}

						// The patient name on our cached object doesn't match the one in the signal, meaning we should update it
						if (dictionaryPatNames.TryGetValue(sms.PatNum, out string patName) && !string.IsNullOrWhiteSpace(patName) && patName != existingConversation.PatientName) {
							existingConversation.PatientName = patName;
							listConversationsToUpdate = listConversationsToUpdate.Where(x => x.ConversationItemNum != existingConversation.ConversationItemNum).ToList();
							listConversationsToUpdate.Add(existingConversation);
						}
					}
				}

				listConversationsToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
				listOutgoingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
				listIncomingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
			});

			// Update UI with whatever is the new information
			listSms = listOutgoingToUpdate.Select(x => (SmsX)x).ToList();
			listSms.AddRange(listIncomingToUpdate.Select(x => (SmsX)x).ToList());
			List<ConversationItem> listChangedConversations = new List<ConversationItem>(listConversationsToUpdate);
			listChangedConversations.AddRange(listConversationsToInsert.Where(x => !listChangedConversations.Any(y => y.ConversationItemNum == x.ConversationItemNum)));
			await UpdateVMsWithNewInfo(listSms, listChangedConversations);
		}

		/// <summary>
		/// Updates the viewmodels using the responses from a signal or a refresh.
		/// The lists provided do not have any duplicates (e.g. they do not contain previously known messages)
		/// </summary>
		/// <param name="listNewUpdatedSms"></param>
		/// <param name="listNewUpdatedConversations"></param>
		/// <returns></returns>
		private Task UpdateVMsWithNewInfo(List<SmsX> listNewUpdatedSms, List<ConversationItem> listNewUpdatedConversations) {
			if (listNewUpdatedSms.IsNullOrEmpty() && listNewUpdatedConversations.IsNullOrEmpty()) {
				return Task.CompletedTask;
			}
			bool didVibrate = false;
			// Vibrate at most once per update
			Action vibrateOnce = () => {
				if (!didVibrate && PreferenceXamCache.Inst.DoVibrateOnNewMessage) {
					didVibrate = true;
					Injection.Resolve<IVibration>().Vibrate(200);
				}
			};

			// Both view models are bound to the UI, so all changes run on the main thread.
			return Device.InvokeOnMainThreadAsync(async () => {
				await TaskEx.WhenAll(async () => {
					// Update the conversation list
					await _lockConversationListVM.LockAsync(async () => {
						// Conversations that are already in the list are updated in place and not inserted again
						for (int i = listNewUpdatedConversations.Count - 1; i >= 0; i--) {
							ConversationItem itemCur = listNewUpdatedConversations[i];
							ConversationItem matchingItemInVM = ConversationListVM.ListItems.FirstOrDefault(x => x.ConversationItemNum == itemCur.ConversationItemNum);
							if (matchingItemInVM == null) {
								continue;
							}
							await UpdateConversationInVM(itemCur, false);
							listNewUpdatedConversations.RemoveAt(i);
							if (itemCur.RecentSmsNum != matchingItemInVM.RecentSmsNum) {
								vibrateOnce();
							}
						}

						// Don't insert new conversations while the list is filtered by a search
						if (!string.IsNullOrWhiteSpace(ConversationListVM.SearchText)) {
							return;
						}

						// Conversations older than the oldest loaded one are skipped unless
						// HasMoreEntries is set, so new items do not break into the part of the
						// list that has not been paged in yet.
						DateTime lowerBound = ConversationListVM.ListItems.IsNullOrEmpty() ? DateTime.MinValue : ConversationListVM.ListItems.Min(x => x.TimeMostRecentMessage);
						// Inserting newest first means each one lands above the older ones already
						// placed in this loop.
						List<ConversationItem> listConversationsToInsert = listNewUpdatedConversations.Where(x => x.TimeMostRecentMessage >= lowerBound || ConversationListVM.HasMoreEntries).OrderByDescending(x => x.TimeMostRecentMessage).ToList();
						foreach (ConversationItem conversationItemNew in listConversationsToInsert) {
							bool didInsert = false;
							// Insert it right above the first conversation that has an older message
							for (int i = 0; i < ConversationListVM.ListItems.Count; i++) {
								// Ties go above the existing item, so a newer arrival with the
								// same time shows first.
								if (conversationItemNew.TimeMostRecentMessage >= ConversationListVM.ListItems[i].TimeMostRecentMessage) {
									didInsert = true;
									ConversationListVM.ListItems.Insert(i, conversationItemNew);
									vibrateOnce();
									break;
								}
							}
							if (!didInsert) {
								// Reached only when every listed conversation is newer, which
								// includes an empty list.
								ConversationListVM.ListItems.Insert(0, conversationItemNew);
								vibrateOnce();
							}
						}

						// Load information about the new conversations
						PreloadMessagesForConversations(listConversationsToInsert);
					});
				}, async () => {
					// Update the conversation VM if needed
					await _lockConversationVM.LockAsync(async () => {
						if (this.ConversationVM.SelectedItem == null) {
							return;
						}
						ConversationItem updatedVm = listNewUpdatedConversations.FirstOrDefault(x => x.ConversationItemNum == this.ConversationVM.SelectedItem.ConversationItemNum);
						if (updatedVm != null) {
							this.ConversationVM.SelectedItem = updatedVm;
						}

						// Figure out a good lower bound for sent messages. If we see a message newer than the lower bound, the user
						// is up to date so we want to show them the message.
						DateTime lowerBoundMessage = DateTime.MinValue;
						// If there is at least one message in the conversation...
						if (!this.ConversationVM.ListMessages.IsNullOrEmpty()) {
							// Find the oldest message on the page
							lowerBoundMessage = this.ConversationVM.ListMessages.Min(x => x.DateTimeMessage);
						}

						// Messages older than the oldest one shown are skipped unless the whole
						// conversation is visible, so the page does not fill gaps that have not
						// been scrolled to.
						List<SmsX> listMessagesToAdd = listNewUpdatedSms.Where(x => x.ConversationItemNum == this.ConversationVM.SelectedItem.ConversationItemNum && (x.DateTimeMessage >= lowerBoundMessage || this.ConversationVM.IsConversationFullyVisible)).ToList();

						// Only update items in this message VM that are changing. 
						// This keeps people's scroll positions in the list the same while we replace or add messages.
						for (int i = 0; i < this.ConversationVM.ListMessages.Count; i++) {
							SmsX matchingSms = listMessagesToAdd.FirstOrDefault(x => x.SmsNum == this.ConversationVM.ListMessages[i].SmsNum);
							if (matchingSms != null) {
								this.ConversationVM.ListMessages[i] = matchingSms;
								this.ConversationVM.ListMessages.ReportItemChanged(matchingSms);
								listMessagesToAdd.Remove(matchingSms);
							}
						}

						foreach (SmsX smsNew in listMessagesToAdd) {
							bool didAdd = false;

							// Scans from the bottom because new messages are usually the newest;
							// equal times are placed after the existing message.
							for (int i = this.ConversationVM.ListMessages.Count - 1; i >= 0; i--) {
								if (this.ConversationVM.ListMessages[i].DateTimeMessage <= smsNew.DateTimeMessage) {
									this.ConversationVM.ListMessages.Insert(i + 1, smsNew);
									vibrateOnce();
									didAdd = true;
									break;
								}
							}

							if (!didAdd) {
								this.ConversationVM.ListMessages.Insert(0, smsNew);
								vibrateOnce();
							}
						}
					});
				});
			});
		}
		#endregion Handle Signals

		#region Load Messages and Conversations
		// We cache our conversation list locally in an ObservableCollection in ConversationListVM and never reset it until the app closes.
		// We load a limited number of items at a time from the cache into memory to make it possible to have several thousand conversation items.

		/// <summary>
		/// Currently loads the cached conversation list, gets information about the conversation and whether it's been fully "read" if we've loaded before, and then displays that to the user.
		/// </summary>
		public async Task LoadConversationListFromCache(ConversationItem lastItem = null, bool doClearConversations = false, string searchText = "") {
			await _lockConversationListVM.LockAsync(async () => {
				if (doClearConversations) {
					ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>();
				}

				// Get conversations from the cache (max N) that match the search text
				List<ConversationItem> listConversationsFromSqlite = await ConversationItems.GetConversationsFromCache(ConversationListVM.MaxItemsPerSearch, lastItem, searchText);

				// The flag is set when fewer than MaxItemsPerSearch rows came back, so a full page
				// leaves it false; UpdateVMsWithNewInfo reads it to decide whether conversations
				// older than the loaded ones may still be inserted.
				ConversationListVM.HasMoreEntries = listConversationsFromSqlite.Count < ConversationListVM.MaxItemsPerSearch;

				if (listConversationsFromSqlite.IsNullOrEmpty()) {
					return;
				}

				// Set up caches and populate the newest message for each conversation
				List<SmsIncomingX> listNewestIncomingMessages = new List<SmsIncomingX>();
				List<SmsOutgoingX> listNewestOutgoingMessages = new List<SmsOutgoingX>();
				// Get the list of sms nums to search through so we're not sending as many records to run searches through
				List<long> listIncomingNums = listConversationsFromSqlite.Where(x => x.RecentSmsType == SmsType.Incoming).Select(x => x.RecentSmsNum).ToList();
				List<long> listOutgoingNums = listConversationsFromSqlite.Where(x => x.RecentSmsType == SmsType.Outgoing).Select(x => x.RecentSmsNum).ToList();

				// Get the newest message for every conversation we found - we need to know the most recent message to check the content
				// Do these both at the same time to get things done faster.
				await TaskEx.WhenAll(async () => {
					listNewestIncomingMessages = await DataInterfaceAbs<SmsIncomingX>.FindMultiple(x => listIncomingNums.Contains(x.SmsNum));
				}, async () => {
					listNewestOutgoingMessages = await DataInterfaceAbs<SmsOutgoingX>.FindMultiple(x => listOutgoingNums.Contains(x.SmsNum));
				});

				// For each conversation, find its newest message and set it as its NewestMessage object
				for (int i = listConversationsFromSqlite.Count - 1; i >= 0; i--) {
					ConversationItem item = listConversationsFromSqlite[i];
					// Match based on conversationItemNum to account for any database issues
					if (item.RecentSmsType == SmsType.Incoming) {
						item.NewestMessage = listNewestIncomingMessages.FirstOrDefault(x => x.ConversationItemNum == item.ConversationItemNum);
					}
					else {
						item.NewestMessage = listNewestOutgoingMessages.FirstOrDefault(x => x.ConversationItemNum == item.ConversationItemNum);
					}

					// RecentSmsNum or RecentSmsType did not lead to a message; the conversation is
					// repaired from its messages, or deleted if it has none.
					if (item.NewestMessage == null) {
						// Delete the conversation from the cache if we can't find any messages when we assign the Newest Message above.
						// However, there might be message(s) for the contact, just not recorded correctly in RecentSmsNum or RecentSmsType.
						// If there are messages, find the newest one and update the ConversationItem with the correct values.
						List<SmsIncomingX> listIncomingThisConvo = new List<SmsIncomingX>();
						List<SmsOutgoingX> listOutgoingThisConvo = new List<SmsOutgoingX>();
						await TaskEx.WhenAll(async () => {
							listIncomingThisConvo = await SmsIncomingXs.GetMessagesForConversation(item, DateTime.MinValue, NumberItemsInConversationPage);
						}, async () => {
							listOutgoingThisConvo = await SmsOutgoingXs.GetMessagesForConversation(item, DateTime.MinValue, NumberItemsInConversationPage);
						});
						List<SmsX> listSmsThisConvo = listIncomingThisConvo.Cast<SmsX>().ToList();
						listSmsThisConvo.AddRange(listOutgoingThisConvo.Cast<SmsX>());

						if (listSmsThisConvo.IsNullOrEmpty()) {
							await DataInterfaceAbs<ConversationItem>.Delete(item);
							listConversationsFromSqlite.RemoveAt(i);
						}
						else {
							// First keeps a single message when several share the newest time.
							SmsX newestMessage = listSmsThisConvo.First(y => y.DateTimeMessage == listSmsThisConvo.Max(x => x.DateTimeMessage));
							AssignMostRecentMessage(item, newestMessage, isUpToDate: true);
							await DataInterfaceAbs<ConversationItem>.Update(item);
						}
					}
				}

				// Merge with the conversation items that are already loaded in memory.
				List<ConversationItem> listAllConversations = ConversationListVM.ListItems.ToList();
				List<long> listAllConversationNums = listAllConversations.Select(x => x.ConversationItemNum).ToList();
				// Conversations already in memory keep their current objects and are not added
				// again.
				listConversationsFromSqlite = listConversationsFromSqlite.Where(x => !listAllConversationNums.Contains(x.ConversationItemNum)).ToList(); // only add references that didn't already exist (don't duplicate)

				listAllConversations.AddRange(listConversationsFromSqlite);
				listAllConversations = listAllConversations.OrderByDescending(x => x.TimeMostRecentMessage).ThenBy(x => x.PatientName).ThenBy(x => x.PatNum).ToList();

				// Refresh the conversations we loaded
				PreloadMessagesForConversations(listConversationsFromSqlite);

				ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>(listAllConversations);
			});
		}

		/// <summary>
		/// Gets all the newest conversations since the last time we sent a signal and adds them to the existing conversation list.
		/// Does not change conversations in memory, but does update them in the cache. Does not take into account Search Text.
		/// </summary>
		public async Task RefreshConversationList() {
			// Clear out any information in the cache that might've lingered in the outgoing table from the app closing before it sends messages in certain very weird circumstances
			await SmsOutgoingXs.DeleteMessagesPendingNoPK();

			DateTime dateOutgoing = await SmsOutgoingXs.GetMostRecentSentMessageTime();
			DateTime dateIncoming = await SmsIncomingXs.GetMostRecentSentMessageTime();
			// Use the most recent DateTimeMessage we have from either table.
			DateTime timeToSend = new DateTime[] { dateOutgoing, dateIncoming }.Max();
			// Make sure we'll be sure to get everything in an extreme case where DateTimeMessage might be a bit offset between web and app
			if (timeToSend != DateTime.MinValue) {
				// For example, a newest message at 10:00:30 asks the server for everything since
				// 10:00:00.
				timeToSend = timeToSend.AddSeconds(-30);
			}
			List<Tuple<string, SmsX>> listNewConversations = null;

			// Sync up any pending outgoing messages.
			await TaskEx.WhenAll(async () => {
				List<SmsOutgoingX> listSmsOutgoingPending = await SmsOutgoingXs.GetMessagesPendingWithPK();

				if (listSmsOutgoingPending.IsNullOrEmpty()) {
					return;
				}

				// Get any updates
				List<SmsOutgoingX> listUpdatesOutgoingXs = await Injection.Resolve<ISms>().GetOutgoingMessagesForPK(listSmsOutgoingPending.Select(x => x.SmsOutgoingNum.Value).ToList());

				if (listUpdatesOutgoingXs.IsNullOrEmpty()) {
					return;
				}

				// Populate information from our local object (ConversationNum, MessageNum)
				foreach (SmsOutgoingX outgoing in listUpdatesOutgoingXs) {
					// Server results carry only the server key, so the local key and conversation
					// are copied back from the pending row before the update.
					SmsOutgoingX outgoingOld = listSmsOutgoingPending.First(x => x.SmsOutgoingNum.Value == outgoing.SmsOutgoingNum.Value);
					outgoing.SmsNum = outgoingOld.SmsNum;
					outgoing.ConversationItemNum = outgoingOld.ConversationItemNum;
				}

				await DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listUpdatesOutgoingXs);
			}, async () => {
				listNewConversations = await Injection.Resolve<ISms>().GetConversationListUpdated(timeToSend, PreferenceXamCache.Inst.ClinicNum);
			});

			// No new conversations, just return
			if (listNewConversations.IsNullOrEmpty()) return;

			// New conversations list is assigned, so we do have changes to make
			List<ConversationItem> listConversationsToUpdate = new List<ConversationItem>();

			// Insert the messages that don't exist in the cache yet
			await InsertMessages(listNewConversations.Select(x => x.Item2).ToList());

			// Only keep the messages that have a primary key in the cache
			listNewConversations = listNewConversations.Where(x => x.Item2.SmsNum != 0).ToList();

			// Now, update information in the cache.
			bool doMarkAsRead = timeToSend.Year < 1880;
			List<SmsIncomingX> listSmsIncomingToUpdate = new List<SmsIncomingX>();
			List<SmsOutgoingX> listSmsOutgoingToUpdate = new List<SmsOutgoingX>();
			foreach (Tuple<string, SmsX> tupleNewMessage in listNewConversations) {
				ConversationItem itemInCache = await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber == tupleNewMessage.Item2.PatPhoneNumber);
				// This item exists and should be updated
				if (itemInCache != null) {
					tupleNewMessage.Item2.ConversationItemNum = itemInCache.ConversationItemNum;
					itemInCache.PatientName = tupleNewMessage.Item1;
					itemInCache.PatNum = tupleNewMessage.Item2.PatNum;
					itemInCache.IsRead = doMarkAsRead;
					AssignMostRecentMessage(itemInCache, tupleNewMessage.Item2, isUpToDate: false);
					listConversationsToUpdate.Add(itemInCache);
				}
				else {
					// Item doesn't yet exist, insert it
					ConversationItem itemNew = new ConversationItem(tupleNewMessage.Item2.PatPhoneNumber, tupleNewMessage.Item2.PatNum, tupleNewMessage.Item1, doMarkAsRead);
					AssignMostRecentMessage(itemNew, tupleNewMessage.Item2, isUpToDate: false);
					await DataInterfaceAbs<ConversationItem>.Insert(itemNew);
					tupleNewMessage.Item2.ConversationItemNum = itemNew.ConversationItemNum;
				}

				// Update the sms
				SmsX smsX = tupleNewMessage.Item2;
				if (smsX is SmsIncomingX smsIncomingX) {
					listSmsIncomingToUpdate.Add(smsIncomingX);
				}
				else {
					listSmsOutgoingToUpdate.Add((SmsOutgoingX)tupleNewMessage.Item2);
				}
			}

			// Update Messages
			await Task.WhenAll(DataInterfaceAbs<ConversationItem>.UpdateMany(listConversationsToUpdate), DataInterfaceAbs<SmsIncomingX>.UpdateMany(listSmsIncomingToUpdate), DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listSmsOutgoingToUpdate));
		}

		public async Task LoadMessagesFromSqlite(ConversationItem conversationItem, DateTime timeEarliestMessage = new DateTime(), bool clearOldMessages = true) {
			// Generally, we don't expect this to happen, because it would happen if the conversation doesn't exist.
			// The conversation should already exist because someone was already chatting in it.
			if (conversationItem == null || conversationItem.ConversationItemNum == 0) {
				await _lockConversationVM.LockAsync(async () => {
					ConversationVM.SetConversation(new List<SmsX>(), conversationItem, true);
				});
				return;
			}

			// Get lists of all of the messages we need to load
			List<SmsIncomingX> listIncomingMessages = new List<SmsIncomingX>();
			List<SmsOutgoingX> listOutgoingMessages = new List<SmsOutgoingX>();

			// Cancel loading any older messages.
			// This would make it so the user scrolls up to a 3-month-old conversation, and then switches to a different conversation, and
			// the first conversation doesn't continue loading 3 month old messages.
			_loadMoreMessagesCancelToken?.Cancel();
			_loadMoreMessagesCancelToken = new CancellationTokenSource();
			// A local copy is kept because the field may be swapped for a new source before this
			// load checks for cancellation.
			CancellationTokenSource tokenToCheck = _loadMoreMessagesCancelToken;

			bool isConversationLoaded = false;

			await _lockConversationVM.LockAsync(async () => {
				if (clearOldMessages) {
					ConversationVM.ListMessages = new CustomObservableCollection<SmsX>();
					ConversationVM.ComposeText = "";
				}
				// A conversation that is not yet up to date shows no messages until preloading
				// finishes and reloads it.
				ConversationVM.IsConversationLoaded = conversationItem.IsUpToDate;
				isConversationLoaded = ConversationVM.IsConversationLoaded;
			});

			// If the conversation is not up to date, don't load the messages yet.
			if (!isConversationLoaded) {
				// Set the selected item but load no messages
				ConversationVM.SelectedItem = conversationItem;
				return;
			}

			// Load all of the messages in 2 async tasks
			await TaskEx.WhenAll(async () => {
				listIncomingMessages = await SmsIncomingXs.GetMessagesForConversation(conversationItem, timeEarliestMessage, NumberItemsInConversationPage);
			}, async () => {
				listOutgoingMessages = await SmsOutgoingXs.GetMessagesForConversation(conversationItem, timeEarliestMessage, NumberItemsInConversationPage);
			});

			// Get out before we replace the messages if we're already loading a new conversation
			if (tokenToCheck.IsCancellationRequested) return;

			// Add messages to the VM
			await this._lockConversationVM.LockAsync(async () => {
				// Each table returns up to a page, so a combined count below one page means every
				// cached message fits on screen.
				ConversationVM.IsConversationFullyVisible = listIncomingMessages.Count + listOutgoingMessages.Count < NumberItemsInConversationPage;

				List<long> listCurrentIncomingNums = ConversationVM.ListMessages.Where(x => x is SmsIncomingX).Select(x => x.SmsNum).ToList();
				List<long> listCurrentOutgoingNums = ConversationVM.ListMessages.Where(x => x is SmsOutgoingX).Select(x => x.SmsNum).ToList();

				// Remove any messages we're already displaying from what we grabbed from the cache. This makes the infinite scroll a lot more smooth visually.
				listIncomingMessages = listIncomingMessages.Where(x => !listCurrentIncomingNums.Contains(x.SmsNum)).ToList();
				listOutgoingMessages = listOutgoingMessages.Where(x => !listCurrentOutgoingNums.Contains(x.SmsNum)).ToList();

				// Sort the messages and only show the most recent N.
				List<SmsX> listMessages = listIncomingMessages.Cast<SmsX>().ToList();
				listMessages.AddRange(listOutgoingMessages.Cast<SmsX>());
				listMessages = listMessages.OrderBy(x => x.DateTimeMessage).ToList();
				// Remove anything over NumberItemsInConversationPage from the list we add instead of the ListMessages VM
				int numberToGrab = Math.Min(NumberItemsInConversationPage, listMessages.Count); // Don't crash if there are < N messages in the list to grab
				// Keeps the newest N after the ascending sort; for example, 50 incoming and 30
				// outgoing give 80 messages and the last 50 are kept.
				listMessages = listMessages.GetRange(listMessages.Count - numberToGrab, numberToGrab);

				ConversationVM.SetConversation(listMessages, conversationItem, clearOldMessages);
			});
		}

		/// <summary>
		/// Downloads the messages for the conversations and sets whether all messages from the server are known.
		/// </summary>
		public void PreloadMessagesForConversations(List<ConversationItem> listConversations) {
			if (listConversations.IsNullOrEmpty()) {
				return;
			}
			// Don't flood the server with too many tasks per second. Do them 4 at a time.
			ManagerFireAndForget(TaskEx.BatchTasks(listConversations.Select(x => new Func<Task>(async () => {
				await PreloadMessagesForConversation(x);
			})), 4), true);
		}

		/// <summary>
		/// Preloads the messages for a single conversation.
		/// It's possible for multiple of these methods to be run at the same time, e.g. if someone receives multiple messages while the UI is slowed down for some reason.
		/// </summary>
		private async Task PreloadMessagesForConversation(ConversationItem conversation) {
			// Already up to date and either older than the last session's signal or already preloaded
			if (conversation.IsUpToDate && (_lastSessionSignalRefreshTime.Year < 1880 || conversation.TimeMostRecentMessage < _lastSessionSignalRefreshTime || _bagPreloadedConversationNums.Contains(conversation.ConversationItemNum))) {
				return;
			}

			// Get messages starting from the last message we know is up to date
			DateTime timeToGetMessageFrom;
			if (conversation.UpToDateSmsNum == 0) {
				timeToGetMessageFrom = DateTime.MinValue;
			}
			else if (conversation.UpToDateSmsType == SmsType.Incoming) {
				SmsIncomingX incoming = await DataInterfaceAbs<SmsIncomingX>.GetOne(conversation.UpToDateSmsNum);
				timeToGetMessageFrom = incoming.DateTimeMessage;
			}
			else {
				SmsOutgoingX outgoing = await DataInterfaceAbs<SmsOutgoingX>.GetOne(conversation.UpToDateSmsNum);
				timeToGetMessageFrom = outgoing.DateTimeMessage;
			}
			if (timeToGetMessageFrom.Year > 1880) {
				// Starting one minute earlier covers small timestamp differences between server
				// and app; MinValue is left as is so it cannot underflow.
				timeToGetMessageFrom = timeToGetMessageFrom.AddMinutes(-1); // round down by a minute to catch all missing messages
			}

			// Get the most recent message in SQLite no matter what - we'll assume that its the most recent message, then try to find a more recent one
			await GetMostRecentMessage(conversation);

			List<SmsX> listMessagesToAdd = null;
			try {
				await ConnectionManager.Inst.RunUntilCompletion(async () => {
					listMessagesToAdd = await Injection.Resolve<ISms>().GetMessagesForConversation(conversation.PhoneNumber, timeToGetMessageFrom, conversation.NewestMessage.ClinicNum);
				});
			}
			catch (Exception) {
				// Ignore error
				return;
			}
			// Recorded only after a successful fetch, so a failed preload is tried again next
			// time.
			_bagPreloadedConversationNums.Add(conversation.ConversationItemNum);

			// Assign the conversationNum to them
			SmsX mostRecentMessage = conversation.NewestMessage;
			if (!listMessagesToAdd.IsNullOrEmpty()) {
				listMessagesToAdd.ForEach(x => x.ConversationItemNum = conversation.ConversationItemNum);
				await InsertMessages(listMessagesToAdd);

				DateTime newestTimeInList = listMessagesToAdd.Max(x => x.DateTimeMessage);
				// If there's a message in this list that is newer then the most recent message, 
				// then make that message the most recent message instead.
				if (mostRecentMessage.DateTimeMessage < newestTimeInList) {
					// It does not matter if there are 2 messages at the same time.
					mostRecentMessage = listMessagesToAdd.First(x => x.DateTimeMessage == newestTimeInList);
				}
			}

			// Update the conversation to be up to date
			AssignMostRecentMessage(conversation, mostRecentMessage, isUpToDate: true);

			// Update the conversation in the cache
			await DataInterfaceAbs<ConversationItem>.Update(conversation);

			// Reload the messages if this conversation is currently being viewed
			await _lockConversationVM.LockAsync(async () => {
				if (ConversationVM.SelectedItem == null || ConversationVM.SelectedItem.ConversationItemNum != conversation.ConversationItemNum) {
					return;
				}
				// Checked again on the main thread because the selection may change between
				// queuing and running.
				Device.BeginInvokeOnMainThread(async () => {
					if (ConversationVM.SelectedItem == null || ConversationVM.SelectedItem.ConversationItemNum != conversation.ConversationItemNum) {
						return;
					}
					await LoadMessagesFromSqlite(conversation);
				});
			});
		}
		#endregion Load Messages and Conversations

		/// <summary>
		/// Gets the most recent outgoing or incoming message for a conversation item and assigns it.
		/// </summary>
		/// <param name="item"></param>
		public async Task GetMostRecentMessage(ConversationItem item) {
			if (item.NewestMessage != null) {
				return;
			}

			if (item.RecentSmsType == SmsType.Incoming) {
				item.NewestMessage = await DataInterfaceAbs<SmsIncomingX>.GetOne(item.RecentSmsNum);
			}
			else {
				item.NewestMessage = await DataInterfaceAbs<SmsOutgoingX>.GetOne(item.RecentSmsNum);
			}
		}

		#region Conversation VM Methods
		/// <summary>
		/// Inserts or moves the ConversationItem in the conversation list so that the list stays ordered by most recent message.
		/// </summary>
		private Task UpdateConversationInVM(ConversationItem conversationItem, bool doLock = true) {
			Func<Task> task = async () => {
				int newItemIndex = 0;
				ConversationItem itemToRemove = ConversationListVM.ListItems.FirstOrDefault(x => x.ConversationItemNum == conversationItem.ConversationItemNum);
				int existingItemIndex = -1;
				if (itemToRemove != null) {
					existingItemIndex = ConversationListVM.ListItems.IndexOf(itemToRemove);
				}

				// Find the place for the item above the older conversations
				for (int i = 0; i < ConversationListVM.ListItems.Count; i++) {
					// Stops at the item's current position or at the first older-or-equal one, so
					// an item that has not moved is replaced in place.
					if (i == existingItemIndex || ConversationListVM.ListItems[i].TimeMostRecentMessage <= conversationItem.TimeMostRecentMessage) {
						newItemIndex = i;
						break;
					}
				}

				// Insert or replace the old conversation with the new conversation
				if (existingItemIndex == -1) {
					ConversationListVM.ListItems.Insert(newItemIndex, conversationItem);
				}
				else {
					if (newItemIndex == existingItemIndex) {
						ConversationListVM.ListItems[existingItemIndex] = conversationItem;
						ConversationListVM.ListItems.ReportItemChanged(conversationItem);
					}
					else {
						ConversationListVM.ListItems.RemoveAt(existingItemIndex);
						ConversationListVM.ListItems.Insert(newItemIndex, conversationItem);
					}
				}
			};

			if (doLock) {
				return _lockConversationListVM.LockAsync(task);
			}
			else {
				return task();
			}
		}

		public Task OrderConversationList(bool doLockVm = true) {
			Func<Task> task = async () => {
				ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>(ConversationListVM.ListItems.OrderByDescending(x => x.TimeMostRecentMessage).ThenBy(x => x.PatientName).ThenBy(x => x.PatNum));
			};
			if (doLockVm) {
				return _lockConversationListVM.LockAsync(task);
			}
			else {
				return task();
			}
		}

		/// <summary>
		/// Searches through a list of SmsIncomings and Outgoings to find the cached message with the same primary key from the server.
		/// </summary>
		private SmsX FindExistingSmsByODPK(SmsX sms, List<SmsOutgoingX> listSmsOutgoings, List<SmsIncomingX> listIncomings) {
			if (sms == null) {
				return null;
			}
			else if (sms is SmsOutgoingX outgoing && outgoing.SmsOutgoingNum.HasValue && !listSmsOutgoings.IsNullOrEmpty()) {
				return listSmsOutgoings.Where(x => x.SmsOutgoingNum.HasValue).FirstOrDefault(x => x.SmsOutgoingNum.Value == outgoing.SmsOutgoingNum.Value);
			}
			else if (sms is SmsIncomingX incoming && incoming.SmsIncomingNum.HasValue && !listIncomings.IsNullOrEmpty()) {
				return listIncomings.Where(x => x.SmsIncomingNum.HasValue).FirstOrDefault(x => x.SmsIncomingNum.Value == incoming.SmsIncomingNum.Value);
			}

			return null;
		}

		private bool AreSmsMessagesEqual(SmsX sms1, SmsX sms2) {
			// Any difference in the shared fields means the cached copy must be overwritten; only
			// when they all match does the result depend on the server key comparison below.
			if (sms1.ClinicNum != sms2.ClinicNum || sms1.DateTimeMessage != sms2.DateTimeMessage || sms1.Message != sms2.Message || sms1.PatNum != sms2.PatNum || sms1.PatPhoneNumber != sms2.PatPhoneNumber) {
				return false;
			}

			if (sms1 is SmsOutgoingX outgoingX && sms2 is SmsOutgoingX outgoingXToCompare) {
				if (outgoingX.Status != outgoingXToCompare.Status || outgoingX.SmsSendType != outgoingXToCompare.SmsSendType) {
					return false;
				}

				// With all other fields matching, the result is true only when the server keys
				// differ; it calls .Value, so both keys must be set.
				return outgoingX.SmsOutgoingNum.Value != outgoingXToCompare.SmsOutgoingNum.Value;
			}

			if (sms1 is SmsIncomingX incomingX && sms2 is SmsIncomingX incomingXToCompare) {
				return incomingX.SmsIncomingNum.Value != incomingXToCompare.SmsIncomingNum.Value;
			}

			return false;
		}
		#endregion Conversation VM Methods

		#region Assign Last Message to Conversation
		/// <summary>
		/// Updates the ConversationItem with the most recent information about a message.
		/// </summary>
		public void AssignMostRecentMessage(ConversationItem item, SmsX sms, bool isUpToDate) {
			item.NewestMessage = sms;
			item.TimeMostRecentMessage = sms.DateTimeMessage;
			item.RecentSmsNum = sms.SmsNum;
			item.RecentSmsType = sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;

			if (!isUpToDate) {
				return;
			}

			// The up-to-date marker moves only when the caller confirms that no messages before
			// this one are missing.
			item.UpToDateSmsNum = item.RecentSmsNum;
			item.UpToDateSmsType = item.RecentSmsType;
		}
		#endregion Assign Last Message to Conversation

		#region Database Interactions

		/// <summary>
		/// Inserts a list of messages into the database.
		/// </summary>
		private async Task InsertMessages(List<SmsX> listMessages) {
			if (listMessages.IsNullOrEmpty()) {
				return;
			}

			// Rows already cached are filtered out; any remaining insert error is ignored so one
			// bad row does not stop the batch.
			List<SmsOutgoingX> listOutgoingXsToInsert = await SmsOutgoingXs.FilterMessagesThatExist(listMessages.Where(x => x is SmsOutgoingX).Select(x => (SmsOutgoingX)x).ToList());
			List<SmsIncomingX> listIncomingXsToInsert = await SmsIncomingXs.FilterMessagesThatExist(listMessages.Where(x => x is SmsIncomingX).Select(x => (SmsIncomingX)x).ToList());

			List<Func<Task>> listInsertTasks = new List<Func<Task>>();
			listOutgoingXsToInsert.ForEach(x => {
				listInsertTasks.Add(async () => {
					await ODException.SwallowAnyException(async () => {
						await DataInterfaceAbs<SmsOutgoingX>.Insert(x);
					});
				});
			});
			listIncomingXsToInsert.ForEach(x => {
				listInsertTasks.Add(async () => {
					await ODException.SwallowAnyException(async () => {
						await DataInterfaceAbs<SmsIncomingX>.Insert(x);
					});
				});
			});

			await TaskEx.BatchTasks(listInsertTasks, 4);
		}
		#endregion Database Interactions
	}
}
