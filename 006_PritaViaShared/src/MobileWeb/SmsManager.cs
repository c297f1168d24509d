using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WeldaNex.WebTypes;
using PritaVia.Base;
using RenneRen;
using SQLite;
using Xamarin.Forms;
using SmsSignupPage = PritaVia.Shared.eClipboard.Staff.SmsSignupPage;

namespace PritaVia.Shared.MobileWeb {
	public class SmsManager : ManagerAbs {
		public SmsConversationListVM ConversationListVM { get; private set; } = new SmsConversationListVM();
		public SmsConversationVM ConversationVM { get; private set; } = new SmsConversationVM();

		///<summary>Stops simultaneous loading of conversations and simultaneous loading of messages.</summary>
		private AsyncLock _lockConversationListVM = new AsyncLock(1,1);
		private AsyncLock _lockConversationVM = new AsyncLock(1,1);
		

		///<summary>Initializes the property with a default instance. Never null.</summary>
		public static SmsManager Inst { get; private set; } = new SmsManager();

		///<summary>The time of the most recent SMS signal we have received. This is the time generated from the server when the signal
		///was created.</summary>
		public DateTime LastRefreshServerTime {
			get { return PreferenceXamCache.Inst.DateTimeLastSmsSignal; }
			private set { PreferenceXamCache.Inst.DateTimeLastSmsSignal=value; }
		}

		///<summary>The number of ConversationItems we will get from SQLite at a time when loading the Conversation List.</summary>
		public int NumberItemsInListPage = 25;

		///<summary>The number of SmsIncoming, SmsOutgoing, and SmsDeleted we will get from SQLite at a time when loading for a Conversations.
		///This attribute primarily serves the "Load More" button.</summary>
		public int NumberItemsInConversationPage = 50;

		///<summary>The time to wait in between sending a message to not break the server check.</summary>
		public int SendingDelayMS = 1000;

		///<summary>True when running on a tablet, where the conversation list and the conversation are shown side by side.</summary>
		private bool _isSplitMode { get { return Device.Idiom==TargetIdiom.Tablet; } }

		private ConcurrentBag<long> _bagPreloadedConversationNums=new ConcurrentBag<long>();

		private CancellationTokenSource _loadMoreMessagesCancelToken;
		private DateTime _lastSessionSignalRefreshTime;

		public override void ClearInstance() {
			Inst=new SmsManager();
		}

		protected override async Task OnInit() {
			// Keeps the signal time from the previous session before it is overwritten, so preload
			// can tell which up-to-date conversations may have missed messages.
			_lastSessionSignalRefreshTime=LastRefreshServerTime;
			// Starts the signal time 30 seconds before the server's time, so signals created just
			// before startup are not skipped.
			LastRefreshServerTime=CacheManager.Inst.DateTimeServer.AddSeconds(-30);
			await RefreshConversationList();
			await LoadConversationListFromCache(null,true);
		}

		public void OpenConversationListPage() {
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
		}

		public async Task OpenConversationPage(ConversationItem conversationItem) {
			//Check that the patient's clinic has texting enabled.
			if(!CacheManager.Inst.MobileCacheX.HasTextingEnabled) {
				Injection.Resolve<IToast>().ShowToastError("Visit signup portal to activate text messaging");
				return;
			}
			//If running on a tablet, check the right panel if the conversation is already loaded
			if(_isSplitMode) {
				bool doReturn=false;
				await _lockConversationVM.LockAsync(async () => {
					if(ConversationVM.ConversationItem!=null && conversationItem.ConversationItemNum!=0 &&
					  ConversationVM.ConversationItem.ConversationItemNum==conversationItem.ConversationItemNum)
					{
						doReturn=true;
					}
				});
				if(doReturn) {
					return;
				}
			}
			await LoadMessagesFromSqlite(conversationItem);
			//If absolute newest message sent/received, or the top page is not already the conversation page, navigate to that page.
			//Currently not very dynamic, as there is only one spot to open the conversation page when on a phone.
			//When opening a notification and we are on the Conversation List, push the page over the navigation stack
			if(!_isSplitMode && NavigationManager.Inst.GetTopPage().GetType()!=typeof(SmsConversationPage)) {
				await NavigationManager.Inst.PushAsync(new SmsConversationPage(ConversationVM));
			}
		}

		public Page GetConversationListPage() {
			if(!CacheManager.Inst.MobileCacheX.HasTextingEnabled) {
				return new SmsSignupPage();
			}
			if(_isSplitMode) {
				return new SmsCombinedPage(ConversationListVM,ConversationVM);
			}
			return new SmsConversationListPage(ConversationListVM);
		}

		public async Task SendMessage(ConversationItem conversationItem,string messageText) {
			if(string.IsNullOrWhiteSpace(messageText)) {
				return;
			}
			// Num 0 means the conversation is not in SQLite yet. The insert assigns the num that
			// the new message refers to.
			if(conversationItem.ConversationItemNum==0) {
				conversationItem.IsRead=true;
				await DataInterfaceAbs<ConversationItem>.Insert(conversationItem);
			}
			//Create the new Sms and insert to SQLite.
			SmsOutgoingX newSms=new SmsOutgoingX();
			newSms.ClinicNum=PreferenceXamCache.Inst.ClinicNum;
			newSms.ConversationItemNum=conversationItem.ConversationItemNum;
			newSms.DateTimeMessage=DateTime.Now;
			newSms.Message=messageText;
			newSms.PatNum=conversationItem.PatNum;
			newSms.PatPhoneNumber=conversationItem.PhoneNumber;
			newSms.Status=SendStatus.Sending;
			// No server key yet; it is filled in when the send succeeds. Rows that are still
			// pending with no key are deleted by RefreshConversationList.
			newSms.SmsOutgoingNum=null;
			await DataInterfaceAbs<SmsOutgoingX>.Insert(newSms);
			AssignMostRecentMessage(conversationItem,newSms,true);
			await DataInterfaceAbs<ConversationItem>.Update(conversationItem);
			await TaskEx.WhenAll(
				//Update the conversation in the ListConversations VM, adding it if it is new.
				() => UpdateConversationInVM(conversationItem),
				async () => {
					//If the X conversation and VM conversation don't have the same PatNum,
					//do not add the SMS to the VM collections. The conversation itself is added to the ListConversations VM by the other task.
					await _lockConversationVM.LockAsync(async () => {
						if(ConversationVM.ConversationItem.ConversationItemNum!=conversationItem.ConversationItemNum) {
							return;
						}
						//The two lines are associated enough that we do not want to lock in between them.
						ConversationVM.ComposeText="";
						ConversationVM.ListMessages.Add(newSms);
						ConversationVM.OnItemSent?.Invoke();
					});
				}
			);
			//The ConversationItemNum could change after this async method is called
			//if the patient calls/texts while the office is texting the patient.
			await TrySendMessage(newSms,conversationItem);
		}

		private async Task TrySendMessage(SmsOutgoingX newSms,ConversationItem conversationItem) {
			DateTime dateSendingStart=DateTime.Now;
			await ConnectionManager.Inst.RunWebMethod(async () => {
				newSms=await Injection.Resolve<ISms>().SendMessage(newSms);
			},async web => {
				newSms.Status=SendStatus.Failed;
			},async xam => {
				newSms.Status=SendStatus.WithError;
				Injection.Resolve<IToast>().ShowToastError(xam.Message,ToastLength.Long);
			},async ex => {
				newSms.Status=SendStatus.WithError;
			},true);
			try {
				await DataInterfaceAbs<SmsOutgoingX>.Update(newSms);
			}
			//Duplicates of an SMS is possible when either two different numbers are recorded on a patient, or two patients can have the same number.
			catch(SQLiteException ex) when(ex.Result==SQLite3.Result.Constraint) {
				//Clean up any traces of the local sms that threw the error.
				await _lockConversationVM.LockAsync(async () => {
					if(ConversationVM.ConversationItem.ConversationItemNum!=conversationItem.ConversationItemNum) {
						return;
					}
					//Probably doesn't need this lock, but if we move this SMS while the user is sending a new one, no issue occurs.
					SmsX smsOld=ConversationVM.ListMessages.FirstOrDefault(x => x.SmsNum==newSms.SmsNum);
					if(smsOld!=null) {
						ConversationVM.ListMessages.Remove(smsOld);
					}
				});
				//This failed message should be deleted. Both the new (brand new record from ORION) and old one (the message being sent) should both be removed.
				//The old one is being sent and doesn't work anyway since the PatPhoneNumber is 'invalid' as per our schema.
				if(newSms!=null) {
					await DataInterfaceAbs<SmsOutgoingX>.Delete(newSms.SmsNum);
				}
				else {
					await DataInterfaceAbs<SmsIncomingX>.Delete(newSms.SmsNum);
				}
				return;
			}
			//If we changed the SMS a bit, update the GUI elements.
			if(newSms.Status.In(SendStatus.Failed,SendStatus.WithError)) {
				DateTime dateSendingFinish=DateTime.Now;
				// A send that fails quickly waits out the rest of SendingDelayMS before the status
				// is shown. For example, a 300 ms failure with a 1000 ms delay waits 700 ms.
				if(dateSendingFinish-dateSendingStart<TimeSpan.FromMilliseconds(SendingDelayMS)) {
					//Prevent a success from ORION being before one that was sent beforehand. This would *somewhat* mess with the local database.
					//Not a breaking issue because the next signal refresh would take care of it automatically.
					await Task.Delay(TimeSpan.FromMilliseconds(SendingDelayMS)-(dateSendingFinish-dateSendingStart));
				}
				await _lockConversationVM.LockAsync(async () => {
					//Only report the change if the VM contains the conversation which holds the sms being updated.
					if(ConversationVM.ConversationItem.ConversationItemNum!=conversationItem.ConversationItemNum) {
						return;
					}
					ConversationVM.ListMessages.ReportItemChanged(newSms);
				});
			}
		}

		public async Task RetryFailedMessage(SmsOutgoingX sms,ConversationItem item) {
			// Only failed messages that never got a server key can be retried or deleted.
			if(sms.SmsOutgoingNum!=null||sms.Status!=SendStatus.Failed) {
				return;
			}
			sms.Status=SendStatus.Sending;
			await _lockConversationVM.LockAsync(async () => {
				if(sms.ConversationItemNum!=ConversationVM.ConversationItem.ConversationItemNum) {
					return;
				}
				ConversationVM.ListMessages.ReportItemChanged(sms);
			});
			await TrySendMessage(sms,item);
		}

		public async Task DeleteFailedMessage(SmsOutgoingX sms,ConversationItem conversationItem,CustomObservableCollection<SmsX> listMessages) {
			if(sms.SmsOutgoingNum!=null||sms.Status!=SendStatus.Failed) {
				return;
			}
			listMessages.Remove(sms);
			//If we are removing the newest message in the conversation which hasn't been uploaded, update the conversation in the list and database
			if(conversationItem.NewestMessage.SmsNum==sms.SmsNum) {
				//We have removed the newest message, so the conversation is now empty. Clear it from the list of conversations
				if(listMessages.IsNullOrEmpty()) {
					await DataInterfaceAbs<ConversationItem>.Delete(conversationItem.ConversationItemNum);
					await _lockConversationListVM.LockAsync(async () => {
						ODException.SwallowAnyException(() =>
							ConversationListVM.ListConversations.Remove(conversationItem)
						);
					});
					//If this conversation is open, replace it with an empty conversation for the same patient.
					await _lockConversationVM.LockAsync(async () => {
						if(ConversationVM.ConversationItem.ConversationItemNum!=conversationItem.ConversationItemNum) {
							return;
						}
						ConversationVM.ConversationItem=new ConversationItem(conversationItem.PhoneNumber,conversationItem.PatNum,conversationItem.PatientName,true);
					});
				}
				//If there are still other messages in the conversation
				else {
					// Assumes ListMessages is in ascending time order, so the last one is the
					// newest.
					conversationItem.NewestMessage=listMessages.Last();
					conversationItem.TimeMostRecentMessage=conversationItem.NewestMessage.DateTimeMessage;
					await OrderConversationList();
				}
			}
			await DataInterfaceAbs<SmsOutgoingX>.Delete(sms);
		}

		///<summary>Handles when a push notification of type SmsFromPatient is received and validated.</summary>
		public async Task HandlePushNotification(PushNotificationAction action,PushQueueItem item) {
			//Only open the conversation when the notification was clicked while the app was not running.
			if(item.StateWhenNotified==ApplicationState.Running || action.ListTags.IsNullOrEmpty()) {
				return;
			}
			string phoneNumber=action.ListTags[0];//In SmsFromPatient, always the first tag.
			ViewModelBase vmBase=null;
			if(!MWLogin.DoMakeUserReauthentication()) {
				vmBase=NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase;
			}
			try {
				if(vmBase!=null) {
					await vmBase.ShowLoadingPage("Loading...");
				}
				// Waits for one signal cycle, so the notified message is in SQLite before the
				// conversation is opened.
				await SignalProcessor.Inst.WaitForOneCycle();//Let the signals sync the SMS into SQLite first.
			}
			finally {
				if(vmBase!=null) {
					await vmBase.HideLoadingPage();
				}
			}
			ConversationItem conversationItem=null;
			await _lockConversationListVM.LockAsync(async () => {
				conversationItem=ConversationListVM.ListConversations.FirstOrDefault(x => x.PhoneNumber==phoneNumber);
			});
			if(conversationItem==null) {
				conversationItem=await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber==phoneNumber);
				//Local database didn't have the ConversationItem locally, but should have since the office would have had the patient in their database.
				if(conversationItem==null) {
					return;
				}
				//Load the newest message so the conversation has accurate attributes.
				await GetMostRecentMessage(conversationItem);
			}
			//User will arrive on the correct page
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
			await OpenConversationPage(conversationItem);
		}

		public async Task HandleSmsSignal(SignalX signalX) {
			// Records the signal's server time before the empty check, so even an empty signal
			// moves the refresh point forward.
			LastRefreshServerTime=signalX.TimeRefreshed;
			List<SmsX> listSms=signalX.ListTags.Cast<SmsX>().ToList();
			if(listSms.IsNullOrEmpty()) {
				return;
			}
			await InsertMessages(listSms);
			//Records with ODPKs of either type
			List<long> listNewOutgoingNums=listSms.Where(x => x is SmsOutgoingX smsOut && smsOut.SmsOutgoingNum!=null)
				.Select(x => ((SmsOutgoingX)x).SmsOutgoingNum.Value).ToList();
			List<long> listNewIncomingNums=listSms.Where(x => x is SmsIncomingX smsIn && smsIn.SmsIncomingNum!=null)
				.Select(x => ((SmsIncomingX)x).SmsIncomingNum.Value).ToList();
			List<string> listPhoneNumbers=listSms.Select(x => x.PatPhoneNumber).Distinct().ToList();//Distinct not needed, but why not.
			List<SmsOutgoingX> listExistingOutgoingXs=new List<SmsOutgoingX>();
			List<SmsIncomingX> listExistingIncomingXs=new List<SmsIncomingX>();
			List<ConversationItem> listExistingConversationItems=new List<ConversationItem>();
			//Run all async methods together.
			await TaskEx.WhenAll(
				async () => {
					listExistingOutgoingXs=await SmsOutgoingXs.GetMessagesForODPK(listNewOutgoingNums);
				},
				async () => {
					listExistingIncomingXs=await SmsIncomingXs.GetMessagesForODPK(listNewIncomingNums);
				},
				async () => {
					listExistingConversationItems=await DataInterfaceAbs<ConversationItem>.FindMultiple(x => listPhoneNumbers.Contains(x.PhoneNumber));
				}
			);
			//Prepare the messages locally. Prepare the lists to write to.
			List<ConversationItem> listConversationsToUpdate=new List<ConversationItem>();
			List<SmsOutgoingX> listOutgoingToUpdate=new List<SmsOutgoingX>();
			List<SmsIncomingX> listIncomingToUpdate=new List<SmsIncomingX>();
			List<ConversationItem> listConversationsToInsert=new List<ConversationItem>();
			Dictionary<long,string> dictionaryPatNames=(signalX.ExtraTag as Dictionary<long,string>) ?? new Dictionary<long,string>();
			// All conversation inserts and message and conversation updates for one signal commit
			// together, or none of them do.
			await DatabaseAbs.Inst.RunInTransaction(sqLiteTransactionConnection => {
				//Finding a matching record relies on atleast one of the 3 fields being set and the SmsType matching.
				foreach(SmsX sms in listSms) {
					SmsType smsType=sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;
					//Preload each ConversationItem so we can link SmsX and ConversationItem.
					ConversationItem existingConversation=listExistingConversationItems.FirstOrDefault(x => x.PhoneNumber==sms.PatPhoneNumber);
					//If the conversation wasn't found, create (insert) it, assign the proper conversation num and insert the single SmsX to local SQLite
					if(existingConversation==null) {
						existingConversation=new ConversationItem(sms.PatPhoneNumber,sms.PatNum,"",false);
						AssignMostRecentMessage(existingConversation,sms,true);
						//PatientName may be overwritten by logic. Assign here because NEW conversation records should have patient names pre-loaded from ORION.
						dictionaryPatNames.TryGetValue(sms.PatNum,out string name);
						existingConversation.PatientName=name;
						sqLiteTransactionConnection.Insert(existingConversation);
						listConversationsToInsert.Add(existingConversation);
						// Insert fills in ConversationItemNum, so the message is linked only after
						// the conversation row exists.
						sms.ConversationItemNum=existingConversation.ConversationItemNum;
						// Adding the new conversation lets later messages in the same signal with
						// the same phone number find it, instead of inserting a second
						// conversation.
						listExistingConversationItems.Add(existingConversation);
						if(smsType==SmsType.Outgoing) {
							listOutgoingToUpdate.Add((SmsOutgoingX)sms);
						}
						else {
							listIncomingToUpdate.Add((SmsIncomingX)sms);
						}
					}
					//If the conversation exists, an insert should not be made.
					else {
						//Find the messages that exist to determine if we need to update the SQLite table
						SmsX smsExisting=FindExistingSmsByODPK(sms,listExistingOutgoingXs,listExistingIncomingXs);
						if(!AreSmsMessagesEqual(sms,smsExisting) || smsExisting.ConversationItemNum!=existingConversation.ConversationItemNum) {
							//Assign each field from new Sms to old Sms
							smsExisting.ClinicNum=sms.ClinicNum;
							smsExisting.ConversationItemNum=existingConversation.ConversationItemNum;
							smsExisting.DateTimeMessage=sms.DateTimeMessage;
							smsExisting.Message=sms.Message;
							smsExisting.PatNum=sms.PatNum;
							smsExisting.PatPhoneNumber=sms.PatPhoneNumber;
							if(smsType==SmsType.Outgoing) {
								SmsOutgoingX outgoing=(SmsOutgoingX)smsExisting;
								outgoing.Status=((SmsOutgoingX)sms).Status;
								outgoing.SmsSendType=((SmsOutgoingX)sms).SmsSendType;
								listOutgoingToUpdate.Add(outgoing);
							}
							else {
								listIncomingToUpdate.Add((SmsIncomingX)smsExisting);
							}
						}
						// Only a message at least as new as the conversation's newest, or the one
						// it already points to, can change the newest message and the read state.
						if(smsExisting.DateTimeMessage>=existingConversation.TimeMostRecentMessage
							|| (smsExisting.SmsNum==existingConversation.RecentSmsNum && existingConversation.RecentSmsType==smsType)) {
							//Mark as un-read unless the message is already the conversation's most recent one, or the user is looking at this conversation.
							existingConversation.IsRead=false;
							ODException.SwallowAnyException(() => {
								//The user is on any of the message pages and there is no modal page stacked over it.
								Type typeTopPage=NavigationManager.Inst.GetTopPage().GetType();
								bool isOnMessagePage=typeTopPage==typeof(SmsCombinedPage) || typeTopPage==typeof(SmsConversationPage);
								// Read only when this message is already the newest one, or the
								// user is on the Messages tab, on a conversation page with no
								// modal over it, looking at this conversation.
								existingConversation.IsRead=
									(existingConversation.RecentSmsNum==smsExisting.SmsNum && existingConversation.RecentSmsType==smsType)
									|| ((TabPageTitles)NavigationManager.Inst.TabCur==TabPageTitles.Messages && isOnMessagePage
									&& NavigationManager.Inst.GetModalStack().IsNullOrEmpty() && ConversationVM.ConversationItem!=null
									&& ConversationVM.ConversationItem.ConversationItemNum!=0
									&& ConversationVM.ConversationItem.ConversationItemNum==existingConversation.ConversationItemNum);
							});
							//TimeMostRecentMessage should be updated so the ConversationItem can be sorted properly.
							AssignMostRecentMessage(existingConversation,smsExisting,existingConversation.IsUpToDate);
							//Replace the element in the list for updating.
							listConversationsToUpdate=listConversationsToUpdate.Where(x => x.ConversationItemNum!=existingConversation.ConversationItemNum).ToList();
							listConversationsToUpdate.Add(existingConversation);
						}
						//Update name if needed.
						if(dictionaryPatNames.TryGetValue(sms.PatNum,out string nameNew) && !string.IsNullOrWhiteSpace(nameNew)
							&& nameNew!=existingConversation.PatientName)
						{
							existingConversation.PatientName=nameNew;
							//Replace the element in the list for updating.
							listConversationsToUpdate=listConversationsToUpdate.Where(x => x.ConversationItemNum!=existingConversation.ConversationItemNum).ToList();
							listConversationsToUpdate.Add(existingConversation);
						}
					}
				}
				//Batch insert/update all prepped info
				listConversationsToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
				listOutgoingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
				listIncomingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x));
			});
			//Do updates to observable collections on the main thread.
			//The information should all be written to SQLite now, so use this as the 'master' cache.
			//Rebuild the two lists of messages and conversations and only update the VM with new information
			//All messages that were new messages were updated OR inserted. These records have their PK and the VM values should be updated accordingly.
			listSms=listOutgoingToUpdate.Select(x => (SmsX)x).ToList();//Unfortunately, Xamarin does not like the List<T>.Cast<T>() method
			listSms.AddRange(listIncomingToUpdate.Select(x => (SmsX)x).ToList());
			//All conversations that were inserted to the DB.
			List<ConversationItem> listChangedConversations=new List<ConversationItem>(listConversationsToUpdate);
			listChangedConversations.AddRange(
				listConversationsToInsert.Where(x => !listChangedConversations.Any(y => y.ConversationItemNum==x.ConversationItemNum))
			);
			//Update the VM with all the updated models.
			await UpdateVMsWithNewInfo(listSms,listChangedConversations);
		}

		///<summary>Call this method if all web-requesting is done and SQLite contains the latest information.
		///All Xamarin references should be here, there should be no db-specific instances.
		///This is called at the very end of HandleSmsSignal, when the database has been successfully updated with signal attributes.</summary>
		private Task UpdateVMsWithNewInfo(List<SmsX> listNewUpdatedSms,List<ConversationItem> listNewUpdatedConversations) {
			if(listNewUpdatedSms.IsNullOrEmpty() && listNewUpdatedConversations.IsNullOrEmpty()) {
				return Task.CompletedTask;
			}
			bool didVibrate=false;
			return Device.InvokeOnMainThreadAsync(async () => {
				await TaskEx.WhenAll(
					async () => {
						//Update the ConversationListVM
						await _lockConversationListVM.LockAsync(async () => {
							// Goes backwards so RemoveAt(i) does not shift entries that are still
							// to be visited. Conversations handled here are removed, which leaves
							// only those not yet in the list.
							for(int i=listNewUpdatedConversations.Count-1;i>=0;i--) {
								ConversationItem itemCur=listNewUpdatedConversations[i];
								ConversationItem conversationToCompare=ConversationListVM.ListConversations.FirstOrDefault(x => x.ConversationItemNum==itemCur.ConversationItemNum);
								if(conversationToCompare!=null) {
									await UpdateConversationInVM(itemCur,false);
									listNewUpdatedConversations.RemoveAt(i);
									// Vibrates only when the newest message of a conversation
									// already shown has changed.
									if(itemCur.RecentSmsNum!=conversationToCompare.RecentSmsNum) {
										ConditionVibrate();
									}
								}
								//Conversation not in ListConversations; new conversation or changes to existing conversation will be added below
							}
							//Leftover conversations can safely be added to the visible/current list; other leftovers will be loaded when the VM is loaded/refreshed/scrolled
							if(string.IsNullOrWhiteSpace(ConversationListVM.SearchText)) {
								//For all remaining conversations within the current view, add them to the current view
								//The conversations remaining have conversation item nums that either have no records in the VM OR they have different TimeMostRecentMessage props.
								DateTime lowerBound=ConversationListVM.ListConversations.IsNullOrEmpty() ? DateTime.MinValue
									: ConversationListVM.ListConversations.Min(x => x.TimeMostRecentMessage);
								List<ConversationItem> listNewestUnseenConversations=listNewUpdatedConversations
									//Only add the conversations to the VM if they are in it's current page.
									.Where(x => x.TimeMostRecentMessage>=lowerBound || ConversationListVM.IsListFullyVisible)
									//Insert the newest message first so following iterations add them in the correct spots.
									.OrderByDescending(x => x.TimeMostRecentMessage).ToList();
								//Insert into the conversation list
								foreach(ConversationItem conversation in listNewestUnseenConversations) {
									//Currently handles ties by putting more recent messages one spot above the other element.
									bool didInsert=false;
									for(int i=0;i<ConversationListVM.ListConversations.Count;i++) {
										if(conversation.TimeMostRecentMessage>=ConversationListVM.ListConversations[i].TimeMostRecentMessage) {
											didInsert=true;
											ConversationListVM.ListConversations.Insert(i,conversation);
											ConditionVibrate();
											//This break statement is the reason we need to insert the newest messages first. or else multiple elements will get inserted in the same spot, 
											//but are not neccesarily ordered properly.
											break;//out of the for loop
										}
									}
									if(!didInsert) {
										//Vibrate, even when inserting at the last element
										ConversationListVM.ListConversations.Insert(0,conversation);
										ConditionVibrate();
									}
								}
								PreloadMessagesForConversations(listNewestUnseenConversations);
							}
						});
					},
					async () => {
						await _lockConversationVM.LockAsync(async () => {
							//Update the ConversationVM
							if(ConversationVM.ConversationItem==null) {
								return;
							}
							//If the conversation opened is brand new, assign the ConversationItem it's conversation.
							ConversationItem conversationOpen=listNewUpdatedConversations.FirstOrDefault(x => x.ConversationItemNum==ConversationVM.ConversationItem.ConversationItemNum);
							if(conversationOpen!=null) {
								//Nothing in ConversationItem object has changed, so assigning the object won't have a necessary effect.
								ConversationVM.ConversationItem=conversationOpen;
							}
							DateTime lowerBoundMessage=DateTime.MinValue;
							if(!ConversationVM.ListMessages.IsNullOrEmpty()) {
								lowerBoundMessage=ConversationVM.ListMessages.Min(x => x.DateTimeMessage);
							}
							// Takes only messages for the open conversation that fall within the
							// loaded page, unless the whole conversation is already shown.
							List<SmsX> listNewSmsToCurrentConvo=listNewUpdatedSms.Where(x => x.ConversationItemNum==ConversationVM.ConversationItem.ConversationItemNum
							  && (x.DateTimeMessage>=lowerBoundMessage || ConversationVM.IsConversationFullyVisible)).ToList();
							// Replaces messages already shown, matched by SmsNum, and removes them
							// so they are not inserted again below.
							for(int i=0;i<ConversationVM.ListMessages.Count;i++) {
								SmsX smsTemp=listNewSmsToCurrentConvo.FirstOrDefault(x => x.SmsNum==ConversationVM.ListMessages[i].SmsNum);
								if(smsTemp!=null) {
									ConversationVM.ListMessages[i]=smsTemp;
									ConversationVM.ListMessages.ReportItemChanged(smsTemp);
									listNewSmsToCurrentConvo.Remove(smsTemp);
								}
							}
							//Add the remaining SmsX objects that are supposed to show up in the ListMessages.
							//We don't want them to be appended to the end, as the conversation could be ordered in between two messages.
							foreach(SmsX sms in listNewSmsToCurrentConvo) {
								//Go from the bottom of the ListMessages to the top. If the new Sms is older than or the same as the ListMessages element,
								//put the new message after.
								//If the message we are inserting is smaller than all conversations in the entire collection, insert at the end.
								bool didInsert=false;
								// Scans from the newest end, so a message is placed after every
								// message with the same or an earlier time.
								for(int i=ConversationVM.ListMessages.Count-1;i>=0;i--) {
									if(ConversationVM.ListMessages[i].DateTimeMessage<=sms.DateTimeMessage) {
										ConversationVM.ListMessages.Insert(i+1,sms);
										ConditionVibrate();
										didInsert=true;
										break;
									}
								}
								if(!didInsert) {
									// Older than every shown message, so it goes at the top.
									ConversationVM.ListMessages.Insert(0,sms);
									ConditionVibrate();
								}
							}
						});
					}
				);
				//Helper function for some inner content
				void ConditionVibrate() {
					//Vibrate once a signal is processed IF the user has the preference enabled.
					if(!didVibrate && PreferenceXamCache.Inst.DoVibrateOnNewMessage) {
						didVibrate=true;
						Injection.Resolve<IVibration>().Vibrate(200);
					}
				}
			});
			
		}


		public async Task LoadConversationListFromCache(ConversationItem lastItem=null,bool doClearConversations=false,string searchText="") {
			await _lockConversationListVM.LockAsync(async () => {
				if(doClearConversations) {
					ConversationListVM.ListConversations=new CustomObservableCollection<ConversationItem>();
				}
				List<ConversationItem> listConversationsFromSqlite=await ConversationItems.GetConversationsFromCache(NumberItemsInListPage,lastItem,searchText);
				// A page shorter than NumberItemsInListPage means there is nothing more to page
				// in. For example, 12 rows with a page size of 25 sets this true.
				ConversationListVM.IsListFullyVisible=listConversationsFromSqlite.Count < NumberItemsInListPage;
				if(listConversationsFromSqlite.IsNullOrEmpty()) {
					return;
				}
				//Retrieve the most recent messages in each SQLite conversation.
				List<SmsIncomingX> listNewestIncomingMessages=new List<SmsIncomingX>();
				List<SmsOutgoingX> listNewestOutgoingMessages=new List<SmsOutgoingX>();
				List<long> listIncomingNums=listConversationsFromSqlite.Where(x => x.RecentSmsType==SmsType.Incoming).Select(x => x.RecentSmsNum).ToList();
				List<long> listOutgoingNums=listConversationsFromSqlite.Where(x => x.RecentSmsType==SmsType.Outgoing).Select(x => x.RecentSmsNum).ToList();
				await TaskEx.WhenAll(
					async () => {
						listNewestIncomingMessages=await DataInterfaceAbs<SmsIncomingX>.FindMultiple(x => listIncomingNums.Contains(x.SmsNum));
					},
					async () => {
						listNewestOutgoingMessages=await DataInterfaceAbs<SmsOutgoingX>.FindMultiple(x => listOutgoingNums.Contains(x.SmsNum));
					}
				);
				//While the record types are the same product, we need to know which probably contains the most recent message.
				//Fortunately, the conversation item also contains SmsType.
				//We also need to see if we need to delete the conversation if there are no more messages to load.
				for(int i=listConversationsFromSqlite.Count-1;i>=0;i--) {
					ConversationItem item=listConversationsFromSqlite[i];
					if(item.RecentSmsType==SmsType.Incoming) {
						item.NewestMessage=listNewestIncomingMessages.FirstOrDefault(x => x.ConversationItemNum==item.ConversationItemNum);
					}
					else {
						item.NewestMessage=listNewestOutgoingMessages.FirstOrDefault(x => x.ConversationItemNum==item.ConversationItemNum);
					}
					//Delete the conversation if the messages were supposed to exist but didn't (i.e. deleted by user)
					if(item.NewestMessage==null) {
						//Cannot use the recent Sms or it's num, also, the number of Sms in the conversation can exceed the conversation page limit
						List<SmsIncomingX> listIncomingThisConvo=new List<SmsIncomingX>();
						List<SmsOutgoingX> listOutgoingThisConvo=new List<SmsOutgoingX>();
						await TaskEx.WhenAll(
							async () => {
								listIncomingThisConvo=await SmsIncomingXs.GetMessagesForConversation(item,DateTime.MinValue,NumberItemsInConversationPage);
							},
							async () => {
								listOutgoingThisConvo=await SmsOutgoingXs.GetMessagesForConversation(item,DateTime.MinValue,NumberItemsInConversationPage);
							}
						);
						List<SmsX> listSmsThisConvo=listIncomingThisConvo.Cast<SmsX>().ToList();
						listSmsThisConvo.AddRange(listOutgoingThisConvo.Cast<SmsX>());
						//If the conversation really had no messages to display, delete it, and remove it from the list
						if(listSmsThisConvo.IsNullOrEmpty()) {
							await DataInterfaceAbs<ConversationItem>.Delete(item);
							listConversationsFromSqlite.RemoveAt(i);
						}
						//We found messages to display, so update the newest message of the conversation and update it.
						else {
							// Picks the newest message of the loaded page. On a tie the first one
							// found is used, and incoming messages come before outgoing.
							SmsX smsNew=listSmsThisConvo.First(y => y.DateTimeMessage==listSmsThisConvo.Max(x => x.DateTimeMessage));
							AssignMostRecentMessage(item,smsNew,true);
							await DataInterfaceAbs<ConversationItem>.Update(item);
						}
					}
				}
				//Put all conversations into the observable collection, and add them all at once
				List<ConversationItem> allConversations=ConversationListVM.ListConversations.ToList();
				//Remove duplicates
				List<long> listAllConversationNums=allConversations.Select(x => x.ConversationItemNum).ToList();
				// Conversations already in the VM are kept as they are; only new nums from this
				// page are added and preloaded.
				listConversationsFromSqlite=listConversationsFromSqlite.Where(x => !listAllConversationNums.Contains(x.ConversationItemNum)).ToList();
				allConversations.AddRange(listConversationsFromSqlite);
				allConversations=allConversations.OrderByDescending(x => x.TimeMostRecentMessage)
					.ThenBy(x => x.PatientName)
					.ThenBy(x => x.PatNum)
					.ToList();
				//Load the messages for each conversation now so there is no pause when opening one
				PreloadMessagesForConversations(listConversationsFromSqlite);
				// The collection is replaced in one step, so the view refreshes once instead of
				// once per item.
				ConversationListVM.ListConversations=new CustomObservableCollection<ConversationItem>(allConversations);
			});
		}

		///<summary>Only gets the most recent sent or received message for each conversation.
		///As each messages is requested from ORION, also handles creating new conversations if needed.
		///Can be called when refreshing a pull down.</summary>
		public async Task RefreshConversationList() {
			//Delete all pending messages w/o a PK
			await SmsOutgoingXs.DeleteMessagesPendingNoPK();
			DateTime dateTimeOut=await SmsOutgoingXs.GetMostRecentSentMessageTime();
			DateTime dateTimeIn=await SmsIncomingXs.GetMostRecentSentMessageTime();
			DateTime timeToSend=DateTimeExtensions.Max(dateTimeOut,dateTimeIn);
			if(timeToSend!=DateTime.MinValue) {
				// Moves the start back 30 seconds to allow for clock differences. For example, a
				// newest local message at 10:00:30 asks the server for messages from 10:00:00.
				// Duplicates are removed later by InsertMessages.
				timeToSend=timeToSend.AddSeconds(-30);//Give some threshold for clock differences.
			}
			List<Tuple<string,SmsX>> listNewConversations=null;
			await TaskEx.WhenAll(
				async () => {
					//PK messages (failed and otherwise) are handled by every signal refresh. Use this call to get rid of them while we have an internet connection.
					//Get the list of all pending messages by updating them. Update the missing PKs by joining by ODPK.
					List<SmsOutgoingX> listSmsOutgoingPending=await SmsOutgoingXs.GetMessagesPendingWithPK();
					if(listSmsOutgoingPending.IsNullOrEmpty()) {
						return;
					}
					List<SmsOutgoingX> listSmsOutgoingUpdated=await Injection.Resolve<ISms>().GetOutgoingMessagesForPK(listSmsOutgoingPending.Select(x => x.SmsOutgoingNum.Value).ToList());
					if(listSmsOutgoingUpdated.IsNullOrEmpty()) {
						return;
					}
					//We only need to update the PK/Num, SmsNum, and ConversationItemNum
					foreach(SmsOutgoingX outgoing in listSmsOutgoingUpdated) {
						//Search through the original list to find our match, assign
						SmsOutgoingX old=listSmsOutgoingPending.First(x => x.SmsOutgoingNum.Value==outgoing.SmsOutgoingNum.Value);
						outgoing.SmsNum=old.SmsNum;
						outgoing.ConversationItemNum=old.ConversationItemNum;
					}
					await DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listSmsOutgoingUpdated);
				},
				async () => {
					listNewConversations=await Injection.Resolve<ISms>().GetConversationListUpdated(timeToSend,PreferenceXamCache.Inst.ClinicNum);
				}
			);
			if(listNewConversations.IsNullOrEmpty()) {
				return;
			}
			List<ConversationItem> listConversationsToUpdate=new List<ConversationItem>();
			await InsertMessages(listNewConversations.Select(x => x.Item2).ToList());
			//Only keep the messages that have a local SmsNum.
			listNewConversations=listNewConversations.Where(x => x.Item2.SmsNum!=0).ToList();
			// A timeToSend before 1880 means SQLite held no messages, so this is the first sync
			// and every conversation is marked as read.
			bool doMarkAsRead=timeToSend.Year<1880;
			List<SmsIncomingX> listSmsIncomingToUpdate=new List<SmsIncomingX>();
			List<SmsOutgoingX> listSmsOutgoingToUpdate=new List<SmsOutgoingX>();
			foreach(Tuple<string,SmsX> tupleNewMessage in listNewConversations) {
				//Insert or update the ConversationItem to SQLite
				ConversationItem i=await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber==tupleNewMessage.Item2.PatPhoneNumber);
				if(i!=null) {
					//The Conversation Item and message will have the same OD primary key
					tupleNewMessage.Item2.ConversationItemNum=i.ConversationItemNum;
					//Update all info from ORION and update
					i.PatientName=tupleNewMessage.Item1;
					i.PatNum=tupleNewMessage.Item2.PatNum;
					i.IsRead=doMarkAsRead;
					//The most recent message outside the start/end dates could have the same PhoneNumber
					AssignMostRecentMessage(i,tupleNewMessage.Item2,false);
					listConversationsToUpdate.Add(i);
				}
				else {
					ConversationItem itemNew=new ConversationItem(tupleNewMessage.Item2.PatPhoneNumber,tupleNewMessage.Item2.PatNum,tupleNewMessage.Item1,doMarkAsRead);
					AssignMostRecentMessage(itemNew,tupleNewMessage.Item2,false);
					await DataInterfaceAbs<ConversationItem>.Insert(itemNew);
					tupleNewMessage.Item2.ConversationItemNum=itemNew.ConversationItemNum;
				}
				//Add the Sms to the list to insert into the local database
				if(tupleNewMessage.Item2 is SmsIncomingX vm) {
					listSmsIncomingToUpdate.Add(vm);						
				}
				else {
					listSmsOutgoingToUpdate.Add((SmsOutgoingX)tupleNewMessage.Item2);
				}
			}
			await Task.WhenAll(DataInterfaceAbs<ConversationItem>.UpdateMany(listConversationsToUpdate)
				,DataInterfaceAbs<SmsIncomingX>.UpdateMany(listSmsIncomingToUpdate)
				,DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listSmsOutgoingToUpdate)
			);
		}

		/// <summary>
		/// With clearOldMessages false, the page is merged with the messages already shown.
		/// timeEarliestMessage limits how far back the query goes.
		/// </summary>
		public async Task LoadMessagesFromSqlite(ConversationItem conversationItem,DateTime timeEarliestMessage=default,bool clearOldMessages=true) {
			//Sanitize the paramaters that were passed in.
			if(conversationItem==null || conversationItem.ConversationItemNum==0) {//A record of this type has never been in the database.
				await _lockConversationVM.LockAsync(async () => {
					ConversationVM.SetConversation(new List<SmsX>(),conversationItem);
				});
				return;
			}
			List<SmsIncomingX> listIncomingMessages=new List<SmsIncomingX>();
			List<SmsOutgoingX> listOutgoingMessages=new List<SmsOutgoingX>();
			//Cancel any pending Load More messages. If a user scrolled through some Load Mores, his decision to open another conversation
			//supersedes this.
			_loadMoreMessagesCancelToken?.Cancel();
			_loadMoreMessagesCancelToken=new CancellationTokenSource();
			CancellationTokenSource tokenToCheck=_loadMoreMessagesCancelToken;
			bool isConversationLoaded=false;
			await _lockConversationVM.LockAsync(async () => {
				if(clearOldMessages) {
					ConversationVM.ListMessages=new CustomObservableCollection<SmsX>();
					ConversationVM.ComposeText="";
				}
				//Prevent access to member controls that use GetMessages under certain conditions
				ConversationVM.IsConversationLoaded=conversationItem.IsUpToDate;
				isConversationLoaded=ConversationVM.IsConversationLoaded;
			});
			// A conversation that is not up to date shows no messages until preload fetches them
			// from the server.
			if(!isConversationLoaded) {
				ConversationVM.ConversationItem=conversationItem;
				return;
			}
			//Load the incoming and outgoing messages separately to prevent two conversations from blending into each other
			//Also load the Sms records ODPK for any Sms that comes from push notifications. May not have needed to, but will be a trivial amount of work anyway.
			await TaskEx.WhenAll(
				async () => {
					listIncomingMessages=await SmsIncomingXs.GetMessagesForConversation(conversationItem,timeEarliestMessage,NumberItemsInConversationPage);
				},
				async () => {
					listOutgoingMessages=await SmsOutgoingXs.GetMessagesForConversation(conversationItem,timeEarliestMessage,NumberItemsInConversationPage);
				}
			);
			//If the user opens another conversation before this one loaded
			if(tokenToCheck.IsCancellationRequested) {
				return;
			}
			//Combine the incoming and outgoing messages into one list and assign the numerous necessary fields.
			await _lockConversationVM.LockAsync(async () => {
				ConversationVM.IsConversationFullyVisible=listIncomingMessages.Count+listOutgoingMessages.Count < NumberItemsInConversationPage;
				//DO want to do it this way because ListMessages is initialized with a new CustomObservableCollection above, but is simply in the scope of this async call
				//Test case: Open conversation, then spam "Load More" button a bunch, then between pushing it, open a different conversation.
				//Things to see: do multiple instances of messages get loaded and an exception from the VM never being loaded in the first place.
				//This could end up also keeping a lock on the VM indefinitely.
				List<long> listCurrentIncomingNums=ConversationVM.ListMessages.Where(x => x is SmsIncomingX).Select(x => x.SmsNum).ToList();
				List<long> listCurrentOutgoingNums=ConversationVM.ListMessages.Where(x => x is SmsOutgoingX).Select(x => x.SmsNum).ToList();
				listIncomingMessages=listIncomingMessages.Where(x => !listCurrentIncomingNums.Contains(x.SmsNum)).ToList();
				listOutgoingMessages=listOutgoingMessages.Where(x => !listCurrentOutgoingNums.Contains(x.SmsNum)).ToList();
				//There is no absolute guarantee that these messages are not already in the VM. User could already be browsing implying that this is a Load More.
				List<SmsX> listAllMessages=listIncomingMessages.Cast<SmsX>().ToList();
				listAllMessages.AddRange(listOutgoingMessages.Cast<SmsX>());
				listAllMessages=listAllMessages.OrderBy(x => x.DateTimeMessage).ToList();
				//We want to limit the number of messages in the conversation because a user could spam 'Load More' hundreds of times. We would have
				//a tremendous memory load if so.
				int lowerBoundIndex=Math.Min(NumberItemsInConversationPage,listAllMessages.Count);
				listAllMessages=listAllMessages.GetRange(listAllMessages.Count-lowerBoundIndex,lowerBoundIndex);
				ConversationVM.SetConversation(listAllMessages,conversationItem);
			});
		}

		///<summary>Preloads the messages for each conversation in the background, four conversations at a time.</summary>
		public void PreloadMessagesForConversations(List<ConversationItem> listConversations) {
			if(listConversations.IsNullOrEmpty()) {
				return;
			}
			// At most 4 preloads run at a time; the batch runs in the background and is not
			// awaited.
			ManagerFireAndForget(TaskEx.BatchTasks(
				listConversations.Select(x =>
					new Func<Task>(() => PreloadMessagesForConversation(x))
				),4),true);
		}

		///<summary>Downloads the conversation's messages from ORION starting at the conversation's up-to-date message, inserts the new ones into SQLite,
		///then updates the conversation's most recent message in the database. If the conversation is open, its messages are reloaded.
		///
		///Conversations that are IsUpToDate are skipped when no signal time has been recorded, when their most recent message is older than the
		///signal time from the start of this session, or when they have already been preloaded since boot.
		///Preload of conversations that are not IsUpToDate always executes.
		///_bagPreloadConversationNums is used to keep track if an upToDate conversation has been preloaded since boot and if we should skip it.</summary>
		private async Task PreloadMessagesForConversation(ConversationItem conversation) {
			//If a conversation is marked as up-to-date then it has been preloaded before or has been viewed by the user.
			if(conversation.IsUpToDate) {
				// Year<1880 means no signal time was ever recorded. Up-to-date conversations older
				// than the session's first signal time, or already preloaded since boot, are
				// skipped.
				if(_lastSessionSignalRefreshTime.Year<1880 || conversation.TimeMostRecentMessage<_lastSessionSignalRefreshTime
					|| _bagPreloadedConversationNums.Contains(conversation.ConversationItemNum))
				{
					return;
				}
			}
			//Query for a few minutes earlier so no message can be missed at the start of query. Local db will have unique constraint exceptions/ignore them.
			//Or ListMessages Gui element will end up with messages with the same SmsNum.
			DateTime timeToGetMessageFrom;
			// UpToDateSmsNum 0 means nothing was synced yet, so the query starts from the default
			// time and gets the whole conversation.
			if(conversation.UpToDateSmsNum==0) {
				timeToGetMessageFrom=default;
			}
			else if(conversation.UpToDateSmsType==SmsType.Incoming) {
				SmsIncomingX smsTemp=await DataInterfaceAbs<SmsIncomingX>.GetOne(conversation.UpToDateSmsNum);
				timeToGetMessageFrom=smsTemp.DateTimeMessage;
			}
			else {
				SmsOutgoingX smsTemp=await DataInterfaceAbs<SmsOutgoingX>.GetOne(conversation.UpToDateSmsNum);
				timeToGetMessageFrom=smsTemp.DateTimeMessage;
			}
			if(timeToGetMessageFrom.Year>1880) {
				//Allow a 1 minute buffer because the Now code that was used to insert could be from a different server than ConfirmDateTime.NowDateTime, causing a few
				//message to not load. We only do it once because otherwise it can cause duplicate loads
				timeToGetMessageFrom=timeToGetMessageFrom.AddMinutes(-1);
			}
			//Get the SmsX messages from the conversations
			//while not in a lock because it is such a huge lag.
			await GetMostRecentMessage(conversation);
			List<SmsX> listMessagesToAdd=null;
			try {
				await ConnectionManager.Inst.RunUntilCompletion(async () => {
					listMessagesToAdd=await Injection.Resolve<ISms>().GetMessagesForConversation(conversation.PhoneNumber,timeToGetMessageFrom,conversation.NewestMessage.ClinicNum);
				});
			}
			catch(Exception) {
				return;
			}
			//Success. Mark as done so we don't do it again.
			_bagPreloadedConversationNums.Add(conversation.ConversationItemNum);
			SmsX mostRecentMessage=conversation.NewestMessage;//May be null
			if(!listMessagesToAdd.IsNullOrEmpty()) {
				listMessagesToAdd.ForEach(x => x.ConversationItemNum=conversation.ConversationItemNum);
				//Database operations (insert, update) are slow on android
				await InsertMessages(listMessagesToAdd);
				DateTime newestTimeInList=listMessagesToAdd.Max(x => x.DateTimeMessage);
				//Last message could have had us threshold date to now - 30 seconds.
				if(mostRecentMessage.DateTimeMessage < newestTimeInList) {
					mostRecentMessage=listMessagesToAdd.First(x => x.DateTimeMessage==newestTimeInList);
				}//otherwise the conversation item has already been synced during GetMostRecentMessage(conversation);
			}
			//There might not have been a most recent message or we had to overwrite it in the insert
			AssignMostRecentMessage(conversation,mostRecentMessage,true);
			await DataInterfaceAbs<ConversationItem>.Update(conversation);
			//If this conversation is open, reload its messages on the main thread so the new messages show.
			await _lockConversationVM.LockAsync(async () => {
				if(ConversationVM.ConversationItem==null || ConversationVM.ConversationItem.ConversationItemNum!=conversation.ConversationItemNum) {
					return;
				}
				// Checks the open conversation again on the main thread, because the user may
				// switch conversations before this runs.
				Device.BeginInvokeOnMainThread(async () => {
					if(ConversationVM.ConversationItem==null || ConversationVM.ConversationItem.ConversationItemNum!=conversation.ConversationItemNum) {
						return;
					}
					await LoadMessagesFromSqlite(conversation);
				});
			});
		}

		///<summary>Loads the conversation's NewestMessage from SQLite using RecentSmsNum and RecentSmsType, unless it is already set.
		///Does NOT update the database.</summary>
		public async Task GetMostRecentMessage(ConversationItem item) {
			if(item.NewestMessage!=null) {
				return;//Don't get the message if it's already has a non-null value.
			}
			item.NewestMessage=item.RecentSmsType==SmsType.Incoming
				? await DataInterfaceAbs<SmsIncomingX>.GetOne(item.RecentSmsNum)
				: await DataInterfaceAbs<SmsOutgoingX>.GetOne(item.RecentSmsNum);
		}

		///<summary>Puts the conversation into the VM's ListConversations at the position given by its TimeMostRecentMessage, replacing the
		///conversation with the same ConversationItemNum or inserting it if it isn't in the list.</summary>
		///<param name="conversationItem">This ConversationItem has been prepared and refrences the most recent message SmsNum val.</param>
		///<param name="doLock">Set to false if the callee is already locking the conversationListVM</param>
		private Task UpdateConversationInVM(ConversationItem conversationItem,bool doLock=true) {
			Func<Task> getVMToDo=async () => {
				int indexNew=0;
				ConversationItem conversationOld=ConversationListVM.ListConversations.FirstOrDefault(x => x.ConversationItemNum==conversationItem.ConversationItemNum);
				int indexOld=-1;
				if(conversationOld!=null) {
					indexOld=ConversationListVM.ListConversations.IndexOf(conversationOld);
				}
				//Find the first spot that is the old spot or holds an older conversation.
				for(int i=0;i<ConversationListVM.ListConversations.Count;i++) {
					// Stops at the item's own old slot or the first conversation that is not
					// newer. Staying in the old slot only replaces the item and reports the
					// change.
					if(i==indexOld || ConversationListVM.ListConversations[i].TimeMostRecentMessage<=conversationItem.TimeMostRecentMessage) {
						indexNew=i;
						break;
					}
				}
				if(indexOld==-1) {
					ConversationListVM.ListConversations.Insert(indexNew,conversationItem);
				}
				else if(indexNew==indexOld) {
					ConversationListVM.ListConversations[indexOld]=conversationItem;
					ConversationListVM.ListConversations.ReportItemChanged(conversationItem);
				}
				else {
					ConversationListVM.ListConversations.RemoveAt(indexOld);
					ConversationListVM.ListConversations.Insert(indexNew,conversationItem);
				}
			};
			if(doLock) {
				return _lockConversationListVM.LockAsync(getVMToDo);
			}
			return getVMToDo();
		}

		///<summary>Orders the VM's ConversationList by time, then patient name, then patient num.</summary>
		public Task OrderConversationList(bool doLockVm=true) {
			Func<Task> inf=async () => {
				ConversationListVM.ListConversations=new CustomObservableCollection<ConversationItem>(
					ConversationListVM.ListConversations.OrderByDescending(x => x.TimeMostRecentMessage)
					.ThenBy(x => x.PatientName)
					.ThenBy(x => x.PatNum));
			};
			if(doLockVm) {
				return _lockConversationListVM.LockAsync(inf);
			}
			return inf();
		}

		///<summary>Given a list of different "types" of Sms records, will search the corresponding list for a matching ODPK.
		///Outgoings are searched with the Outgoing list and are matched with SmsOutgoingNum. Incomings follow the same rule.</summary>
		private SmsX FindExistingSmsByODPK(SmsX sms,List<SmsOutgoingX> listSmsOutgoings,List<SmsIncomingX> listIncomings) {
			if(sms==null) {
				return null;
			}
			if(sms is SmsOutgoingX outgoing) {
				if(outgoing.SmsOutgoingNum!=null && !listSmsOutgoings.IsNullOrEmpty()) {
					return listSmsOutgoings.Where(x => x.SmsOutgoingNum!=null).FirstOrDefault(x => x.SmsOutgoingNum.Value==outgoing.SmsOutgoingNum.Value);
				}
			}
			else if(sms is SmsIncomingX incoming) {
				if(incoming.SmsIncomingNum!=null && !listIncomings.IsNullOrEmpty()) {
					return listIncomings.Where(x => x.SmsIncomingNum!=null).FirstOrDefault(x => x.SmsIncomingNum.Value==incoming.SmsIncomingNum.Value);
				}
			}
			return null;
		}

		/// <summary>
		/// Both messages must have the same subtype. The ODPK comparison uses .Value, so both
		/// server keys are expected to be set.
		/// </summary>
		private bool AreSmsMessagesEqual(SmsX sms1,SmsX sms2) {
			//Check all generic conditions first
			if(sms1.ClinicNum!=sms2.ClinicNum
				|| sms1.DateTimeMessage!=sms2.DateTimeMessage
				|| sms1.Message!=sms2.Message
				|| sms1.PatNum!=sms2.PatNum
				|| sms1.PatPhoneNumber!=sms2.PatPhoneNumber
			) {
				return false;
			}
			if(sms1 is SmsOutgoingX outgoing1 && sms2 is SmsOutgoingX outgoing2) {
				if(outgoing1.Status!=outgoing2.Status
					|| outgoing1.SmsSendType!=outgoing2.SmsSendType
					|| outgoing1.SmsOutgoingNum.Value!=outgoing2.SmsOutgoingNum.Value) {
					return false;
				}
				return true;
			}
			if(sms1 is SmsIncomingX incoming1 && sms2 is SmsIncomingX incoming2) {
				if(incoming1.SmsIncomingNum.Value!=incoming2.SmsIncomingNum.Value) {
					return false;
				};
				return true;
			}
			return false;
		}

		public void AssignMostRecentMessage(ConversationItem item,SmsX sms,bool isUpToDate) {
			item.NewestMessage=sms;
			item.TimeMostRecentMessage=sms.DateTimeMessage;
			item.RecentSmsNum=sms.SmsNum;
			item.RecentSmsType=sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;
			// When isUpToDate is false, only the newest-message fields change. The up-to-date
			// marker keeps its value, so preload still fetches any gap.
			if(!isUpToDate) {
				return;
			}
			item.UpToDateSmsNum=item.RecentSmsNum;
			item.UpToDateSmsType=item.RecentSmsType;
		}

		///<summary>Takes in a list of SmsX objects sent from ORION and stores them in the local SQLite database. Does not update the passed in
		///object's ConversationItemNum, as this is different; does not report to a viewmodel, does not request more messages from the server.
		///messages that already exist will be ignored, as determined by ODPK (SmsOutgoingNum, SmsIncomingNum)</summary>
		private async Task InsertMessages(List<SmsX> listMessages) {
			if(listMessages.IsNullOrEmpty()) {
				return;
			}
			//Get messages that don't exist in the database yet
			List<SmsOutgoingX> listOutgoingXsToInsert=await(SmsOutgoingXs.FilterMessagesThatExist(listMessages.Where(x => x is SmsOutgoingX)
				.Select(x => (SmsOutgoingX)x).ToList()));
			List<SmsIncomingX> listIncomingXsToInsert=await(SmsIncomingXs.FilterMessagesThatExist(listMessages.Where(x => x is SmsIncomingX)
				.Select(x => (SmsIncomingX)x).ToList()));
			List<Func<Task>> listInsertTasks=new List<Func<Task>>();
			listOutgoingXsToInsert.ForEach(x => listInsertTasks.Add(async () => await ODException.SwallowAnyException(async () => await DataInterfaceAbs<SmsOutgoingX>.Insert(x))));
			listIncomingXsToInsert.ForEach(x => listInsertTasks.Add(async () => await ODException.SwallowAnyException(async () => await DataInterfaceAbs<SmsIncomingX>.Insert(x))));
			// At most 4 inserts run at a time.
			await TaskEx.BatchTasks(listInsertTasks,4);
		}

	}
}
