using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers.Common;
using WeldaNex.WebTypes;
using RenneRen;
using SQLite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq.Expressions;
using System.Threading;

namespace PritaVia.Shared.eClipboard.Staff {
  public class SmsManager : ManagerAbs {
    public static SmsManager       Inst                    { get; private set; } = new SmsManager();
    public SmsConversationListVM   ConversationListVM      { get; private set; } = new SmsConversationListVM();
    public SmsConversationVM       ConversationVM          { get; private set; } = new SmsConversationVM();

    private AsyncLock _lockConversationListVM = new AsyncLock();
    private AsyncLock _lockConversationVM = new AsyncLock();
    public int NumberItemsInConversationPage = 50;
    public int SendingDelayMS = 1000;

    private ConcurrentBag<long> _bagPreloadedConversationNums = new ConcurrentBag<long>();
    private CancellationTokenSource _loadMoreMessagesCancelToken;

    ///<summary>All reads and writes to this are already thread-safe i.e. we 
    ///know we're on the main thread when we place them on the task queue or perform them,
    ///so we can remove a lot of useless use of the lock statement.</summary>
    private DateTime _lastSessionSignalRefreshTime;
    public DateTime LastRefreshServerTime {
      get => PreferenceXamCache.Inst.DateTimeLastSmsSignal;
      private set {             
        PreferenceXamCache.Inst.DateTimeLastSmsSignal = value;
      }
    }


    #region Startup
    public override void ClearInstance() {
      SmsManager.Inst = new SmsManager();
    }

    protected override async Task OnInit() {
      _lastSessionSignalRefreshTime = LastRefreshServerTime;
      // The previous session's signal time is kept in _lastSessionSignalRefreshTime before being
      // overwritten, because PreloadMessagesForConversation compares against it to skip
      // conversations whose newest message predates that session. The stored value moves back 30
      // seconds from server time so signals near the boundary are not missed.
      LastRefreshServerTime = ODMCacheManager.Inst.DateTimeServer.AddSeconds(-30);
      // RefreshConversationList writes fetched conversations into SQLite first, so the cache load
      // that follows reads them. Swapping these two calls would show the list without the fresh
      // rows until the next load.
      await RefreshConversationList();
      await LoadConversationListFromCache(doClearConversations: true);
    }
    #endregion


    #region View Controller Logic
    //This will either create a new view or reload a current conversation
    //from the sqlite db.
    public async Task InitConversationView(ConversationItem conversationItem, bool openFromPatView = false) {
      if(!Injection.ResolveCache<MobileCacheX>().HasTextingEnabled) {
        Injection.Resolve<IToast>().ShowToastError("Visit signup portal to activate text messaging");
        return;
      }
      if(!Inst.ConversationListVM.ListItems.Any(x => x.ConversationItemNum == conversationItem.ConversationItemNum)) {
        var listConversationItems = Inst.ConversationListVM.ListItems;
        listConversationItems.Add(conversationItem);
        Inst.ConversationListVM.ListItems = listConversationItems;
      }
      if(Device.Idiom == TargetIdiom.Phone && openFromPatView) {
        await ViewManager.SmsMessagesVC.OpenSecondaryPage(conversationItem);
      }
      await LoadMessagesFromSqlite(conversationItem);
    }

    public async Task SendMessage(ConversationItem conversationItem, string messageText) {
      if(string.IsNullOrWhiteSpace(messageText)) {
        return;
      }
      // A conversation with num 0 exists only in memory. It is saved first so the outgoing message
      // gets a valid ConversationItemNum.
      if(conversationItem.ConversationItemNum == 0) {
        //This means we had to create a new conversation that isn't saved 
        conversationItem.IsRead = true;
        await DataInterfaceAbs<ConversationItem>.Insert(conversationItem);
      }
      var newSms = new SmsOutgoingX() {
        ClinicNum = PreferenceXamCache.Inst.ClinicNum,
        ConversationItemNum = conversationItem.ConversationItemNum,
        DateTimeMessage = DateTime.Now,
        Message = messageText,
        PatNum = conversationItem.PatNum,
        PatPhoneNumber = conversationItem.PhoneNumber,
        Status = SendStatus.Pending,
        SmsOutgoingNum = null
      };
      await DataInterfaceAbs<SmsOutgoingX>.Insert(newSms);
      // The new message becomes the newest and the up-to-date message, because it is stored
      // locally before it is sent.
      AssignMostRecentMessage(conversationItem, newSms, isUpToDate: true);   
      await DataInterfaceAbs<ConversationItem>.Update(conversationItem);
      await TaskEx.WhenAll(
        async () => { // Reposition Conversations task.
          await UpdateConversationInVM(conversationItem);
        },
        async () => { // Move to new conversation.
          await _lockConversationVM.LockAsync(async () => {
            if(ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
              ConversationVM.ComposeText = "";
              ConversationVM.ListMessages.Add(newSms);
              ConversationVM.OnItemSent?.Invoke();
            }
          });
        }
      );
      // Sending comes after the cache and view updates, so the message shows as pending while the
      // request runs.
      await TrySendMessage(newSms, conversationItem);
    }

    //Executed on main thread.
    private async Task TrySendMessage(SmsOutgoingX newSms, ConversationItem conversationItem) {
      // The start time feeds the minimum failure delay below.
      DateTime dateSendingStart = DateTime.Now;
      await ConnectionManager.Inst.RunWebMethod(
        webMethod: async () => {
          // The server's returned message replaces the local one, so the update below saves its
          // status and key.
          newSms = await Injection.Resolve<ISms>().SendMessage(newSms);
        },
        onWebException: async (web) => {
          newSms.Status = SendStatus.Failed;
        },
        onXamException: async (xam) => {
          newSms.Status = SendStatus.SystemFailure;
          Injection.Resolve<IToast>().ShowToastError(xam.Message, ToastLength.Long);
        },
        onUnhandledException: async (ex) => {
          newSms.Status = SendStatus.SystemFailure;
        },
        doSubmitBugOnUnhandled: true
      );
      // A constraint error while saving the send result removes the message from the open view and
      // from the cache instead of saving its status.
      try {
        await DataInterfaceAbs<SmsOutgoingX>.Update(newSms);
      }
      catch(SQLiteException sqLiteEx) when(sqLiteEx.Result == SQLite3.Result.Constraint) {
        //Remove the failed message from the conversation and from the cache.
        await _lockConversationVM.LockAsync(async () => {
          if(ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
            var sms = ConversationVM.ListMessages.FirstOrDefault(x => x.SmsNum == newSms.SmsNum);
            if(sms != null) {ConversationVM.ListMessages.Remove(sms); }
          }
        });
        if(newSms != null) {await DataInterfaceAbs<SmsOutgoingX>.Delete(newSms.SmsNum);}
        else {await DataInterfaceAbs<SmsIncomingX>.Delete(newSms.SmsNum);}
        return;
      }
      // A failure is shown at least SendingDelayMS after sending began, so the pending state is
      // visible before it turns into failed. For example, a failure after 300 ms waits another 700
      // ms.
      if(newSms.Status.In(SendStatus.Failed, SendStatus.SystemFailure)) {
        //Make sure we don't report the failure too fast.
        DateTime dateSendingEnd = DateTime.Now;
        if(dateSendingEnd - dateSendingStart < TimeSpan.FromMilliseconds(SendingDelayMS)) {
          await Task.Delay(TimeSpan.FromMilliseconds(SendingDelayMS) - (dateSendingEnd - dateSendingStart));
        }
        await _lockConversationVM.LockAsync(async () => {
          if(ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
            //Report the failed sms.
            ConversationVM.ListMessages.ReportItemChanged(newSms);
          }
        });
      }
    }

    //Executed on main thread.
    public async Task RetryFailedMessage(SmsOutgoingX sms, ConversationItem item) {
      // Only messages the server never accepted (no server key) and whose status is Failed can be
      // retried or deleted.
      if(sms.SmsOutgoingNum != null) {
        return;
      }
      if(sms.Status != SendStatus.Failed) {
        return;
      }
      // The status goes back to Pending and is shown before sending again, so the retry is visible
      // at once.
      sms.Status = SendStatus.Pending;
      await _lockConversationVM.LockAsync(async () => {
        if(sms.ConversationItemNum != ConversationVM.SelectedItem.ConversationItemNum) {
          return;
        }
        ConversationVM.ListMessages.ReportItemChanged(sms);
      });
      await TrySendMessage(sms, item);
    }

    public async Task DeleteFailedMessage(SmsOutgoingX sms, ConversationItem conversationItem, CustomObservableCollection<SmsX> listMessages) {
      if(sms.SmsOutgoingNum != null) {
        return;
      }
      if(sms.Status != SendStatus.Failed) {
        return;
      }
      listMessages.Remove(sms);
      //Change conversation metadata.
      if(conversationItem.NewestMessage.SmsNum == sms.SmsNum) {
        if(listMessages.IsNullOrEmpty()) {
          await DataInterfaceAbs<ConversationItem>.Delete(conversationItem.ConversationItemNum);
          await _lockConversationListVM.LockAsync(async () => {
            ODException.SwallowAnyException(() => {
              ConversationListVM.ListItems.Remove(conversationItem);
            });
          });
          await _lockConversationVM.LockAsync(async () => {
            if(ConversationVM.SelectedItem.ConversationItemNum == conversationItem.ConversationItemNum) {
              ConversationVM.SelectedItem = new ConversationItem(conversationItem.PhoneNumber, conversationItem.PatNum, conversationItem.PatientName, true);
            }
          });
        }
        else {
          // The list is taken to be ascending by time, so its last item becomes the new newest
          // message.
          conversationItem.NewestMessage = listMessages.Last();
          conversationItem.TimeMostRecentMessage = listMessages.Last().DateTimeMessage;
          await OrderConversationList();
        }
      }
      //Finally delete the message out of cache.
      await DataInterfaceAbs<SmsOutgoingX>.Delete(sms);
    }
    #endregion

    public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item) {
      // Taps received while the app was fully active are ignored, and so are pushes without a
      // phone number tag.
      if( item.StateWhenNotified == ApplicationState.Foreground // app was fully on.
          || action.ListTags.IsNullOrEmpty())
      { 
        return;
      }
      string phoneNumber = action.ListTags[0];
      ConversationItem conversationItem = null;
      ViewModelBase vm = null;
      // The loading page is shown only when no reauthentication is needed, since the top page is
      // not the app's own view otherwise.
      if(!MWLogin.DoMakeUserReauthentication()) {
        vm = NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase;
      }
      try {
        if(vm != null) {
          await vm.ShowLoadingPage("Loading...");
        }
        // One signal cycle is awaited so the message that caused the push is already in the cache
        // before the conversation is looked up.
        await ODMSignalProcessor.Inst.WaitForOneCycle();
      }
      finally {
        if(vm != null) {
          await vm.HideLoadingPage();
        }
      }
      await _lockConversationListVM.LockAsync(ModifyConversationVMs);
      if(conversationItem == null) {
        // A conversation found in SQLite but not in the list has no loaded newest message, so that
        // message is fetched before opening it.
        conversationItem = await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber == phoneNumber);
        if(conversationItem != null) {
          await GetMostRecentMessage(conversationItem);
        }
      }
      //Test for null in-case conversation does not exist on db. This would throw unhandled exception.
      if(conversationItem != null) {
        //Ensure the desired conversation is the landing page
        NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
        await InitConversationView(conversationItem);
      }
      //Have to check ConversationListVM because ConversationVM might be offline
      //cached from a previous session. 
      async Task ModifyConversationVMs() {
        conversationItem = ConversationListVM.ListItems.FirstOrDefault(x => x.PhoneNumber == phoneNumber);
      }
    }

    //Called by the push notification from the server to indicate we have a new 
    //inbound message or a status update on a previously sent message.
    //this also handles updating the app with sms changes made public by any other
    //dentist app who is logged in.
    public async Task HandleSmsSignal(SignalX signalX) {
      // The refresh time is saved before the empty check, so a signal with no messages still moves
      // the sync point forward.
      LastRefreshServerTime = signalX.TimeRefreshed;
      List<SmsX> listSms = signalX.ListTags.Cast<SmsX>().ToList();  //will reuse this var
      if(listSms.IsNullOrEmpty()) {
        return;
      }
      //Insert messages into sqlite db.
      await InsertMessages(listSms);
      List<long> listNewOutgoingNums = listSms.Where(x => x is SmsOutgoingX outgoing && outgoing.SmsOutgoingNum.HasValue).Select(x => ((SmsOutgoingX)x).SmsOutgoingNum.Value).ToList();
      List<long> listNewIncomingNums = listSms.Where(x => x is SmsIncomingX incoming && incoming.SmsIncomingNum.HasValue).Select(x => ((SmsIncomingX)x).SmsIncomingNum.Value).ToList();
      var listPhoneNumbers = listSms.Select(x => x.PatPhoneNumber).Distinct().ToList();
      List<SmsOutgoingX> listExistingOutgoingXs = new List<SmsOutgoingX>();
      List<SmsIncomingX> listExistingIncomingXs = new List<SmsIncomingX>();
      List<ConversationItem> listExistingConversationItems = new List<ConversationItem>();
      await TaskEx.WhenAll(
        async () => {
          listExistingOutgoingXs = await SmsOutgoingXs.GetMessagesForODPK(listNewOutgoingNums);
        },
        async () => {
          listExistingIncomingXs = await SmsIncomingXs.GetMessagesForODPK(listNewIncomingNums);
        },
        async () => {
          listExistingConversationItems = await DataInterfaceAbs<ConversationItem>.FindMultiple(x => listPhoneNumbers.Contains(x.PhoneNumber));
        }
      );
      List<ConversationItem> listConversationsToUpdate = new List<ConversationItem>();
      List<SmsOutgoingX> listOutgoingToUpdate = new List<SmsOutgoingX>();
      List<SmsIncomingX> listIncomingToUpdate = new List<SmsIncomingX>();
      List<ConversationItem> listConversationsToInsert = new List<ConversationItem>();
      // Patient names come in the ExtraTag dictionary keyed by PatNum. When it is missing, new
      // conversations get no name.
      var dictionaryPatNames = signalX.ExtraTag as Dictionary<long, string> ?? new Dictionary<long, string>();
      await DatabaseAbs.Inst.RunInTransaction((sqLiteTransactionConnection) => {
        foreach(SmsX sms in listSms) {
          SmsType smsType = sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;
          ConversationItem existingConversation = listExistingConversationItems.FirstOrDefault(x => x.PhoneNumber == sms.PatPhoneNumber);
          // A conversation is created for any unknown phone number, inbound or outbound, so
          // messages are never left without a ConversationItemNum. The Insert inside the
          // transaction fills in ConversationItemNum before the message is given it.
          if(existingConversation == null) {
            //Event if this is not an outgoing sms, we create a conversation because
            //An inbound might have a compliance issue where the phone number 
            //is not actually associated with a patient.
            existingConversation = new ConversationItem(sms.PatPhoneNumber, sms.PatNum, "", false);
            AssignMostRecentMessage(existingConversation, sms, isUpToDate: true);
            dictionaryPatNames.TryGetValue(sms.PatNum, out string patName);
            existingConversation.PatientName = patName;
            sqLiteTransactionConnection.Insert(existingConversation, typeof(ConversationItem));
            listConversationsToInsert.Add(existingConversation);
            sms.ConversationItemNum = existingConversation.ConversationItemNum;
            //We were not even tracking this conversation but we are now. Its ontop of list.
            listExistingConversationItems.Add(existingConversation);
            if(smsType == SmsType.Outgoing) {
              listOutgoingToUpdate.Add((SmsOutgoingX)sms);
            }
            else {
              listIncomingToUpdate.Add((SmsIncomingX)sms);
            }
          }
          else {
            // For a known conversation, the message is matched by its server key against the rows
            // read before the transaction. InsertMessages has already stored any new rows, so the
            // match is expected to find them.
            SmsX smsExisting = FindExistingSmsByODPK(sms, listExistingOutgoingXs, listExistingIncomingXs);
            //Only need to update this message if its different. Mainly
            //need to check SendStatus only.
            if(!AreSmsMessagesEqual(sms, smsExisting) || smsExisting.ConversationItemNum != existingConversation.ConversationItemNum) {
              //Edit current message.
              smsExisting.ClinicNum = sms.ClinicNum;
              smsExisting.ConversationItemNum = existingConversation.ConversationItemNum;
              smsExisting.DateTimeMessage = sms.DateTimeMessage;
              smsExisting.Message = sms.Message;
              smsExisting.PatNum = sms.PatNum;
              smsExisting.PatPhoneNumber = sms.PatPhoneNumber;
              if(smsType == SmsType.Outgoing) {
                SmsOutgoingX smsOut = (SmsOutgoingX)smsExisting;
                smsOut.Status = ((SmsOutgoingX)sms).Status;
                smsOut.SmsSendType = ((SmsOutgoingX)sms).SmsSendType;
                listOutgoingToUpdate.Add(smsOut);
              }
              else {
                listIncomingToUpdate.Add((SmsIncomingX)smsExisting);
              }
            }
            //We also need to update the last message for item.
            if(smsExisting.DateTimeMessage >= existingConversation.TimeMostRecentMessage ||
              (smsExisting.SmsNum == existingConversation.RecentSmsNum && existingConversation.RecentSmsType == smsType)) 
            {
              existingConversation.IsRead = false;
              //Determine if we should mark the message as read since the user is actively reading messages.
              ODException.SwallowAnyException(() => {
                bool onMessagesPage = false;
                if(NavigationManager.Inst.GetTopPage() is EmptyContentPage emptyPage) {
                  if(emptyPage.ViewPrimary is SmsConversationListView || emptyPage.ViewPrimary is SmsConversationView) {
                    onMessagesPage = true;
                  }
                }
                else if(NavigationManager.Inst.GetTopPage() is SplitPage splitPage && splitPage.ViewPrimary is SmsConversationListView) {
                  onMessagesPage = true;
                }
                // Read if this message is already the recorded newest one, or if the user is on
                // the Messages tab viewing this exact saved conversation (nonzero num) with no
                // modal open. Failures in the navigation checks are swallowed and leave IsRead
                // false.
                existingConversation.IsRead =
                  (existingConversation.RecentSmsNum == smsExisting.SmsNum && existingConversation.RecentSmsType == smsType) ||
                  ((TabPageTitles)NavigationManager.Inst.TabCur == TabPageTitles.Messages &&
                  onMessagesPage &&
                  NavigationManager.Inst.GetModalStack().IsNullOrEmpty() &&
                  ConversationVM.SelectedItem != null &&
                  ConversationVM.SelectedItem.ConversationItemNum != 0 &&
                  ConversationVM.SelectedItem.ConversationItemNum == existingConversation.ConversationItemNum);
              });
              AssignMostRecentMessage(existingConversation, smsExisting, isUpToDate: existingConversation.IsUpToDate);
              // Earlier entries for the same conversation are removed before it is added again, so
              // each conversation is written only once at the end of the transaction.
              listConversationsToUpdate = listConversationsToUpdate.Where(x => x.ConversationItemNum != existingConversation.ConversationItemNum).ToList();
              listConversationsToUpdate.Add(existingConversation);
            }
            //Finally placed down here to make sure conversation item is up to date for the above logic.
            if(dictionaryPatNames.TryGetValue(sms.PatNum, out string patName) &&
              !string.IsNullOrWhiteSpace(patName) &&
              patName != existingConversation.PatientName) 
            {
              existingConversation.PatientName = patName;
              listConversationsToUpdate = listConversationsToUpdate.Where(x => x.ConversationItemNum != existingConversation.ConversationItemNum).ToList();
              listConversationsToUpdate.Add(existingConversation);
            }
          }
        }
        // All updates run inside the one transaction after the loop, so a failure leaves none of
        // this signal's changes in SQLite.
        listConversationsToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x, typeof(ConversationItem)));
        listOutgoingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x, typeof(SmsOutgoingX)));
        listIncomingToUpdate.ForEach(x => sqLiteTransactionConnection.Update(x, typeof(SmsIncomingX)));
      });
      //Documentation: call functions that report back to ViewModels so that we can
      //change their reference if needed & notify the ui when needed.
      listSms = listOutgoingToUpdate.Select(x => x as SmsX).ToList();
      listSms.AddRange(listIncomingToUpdate.Select(x => x as SmsX));
      List<ConversationItem> listChangedConversations = new List<ConversationItem>(listConversationsToUpdate);
      // Conversations inserted during this signal are added only if they were not already queued
      // as updates, so each conversation reaches the view models once.
      listChangedConversations.AddRange(listConversationsToInsert.Where(x => !listChangedConversations.Any(y => y.ConversationItemNum == x.ConversationItemNum)));
      await UpdateVMsWithNewInfo(listSms, listChangedConversations);
    }
    
    private Task UpdateVMsWithNewInfo(List<SmsX> listNewUpdatedSms, List<ConversationItem> listNewUpdatedConversations) {
      if(listNewUpdatedSms.IsNullOrEmpty() && listNewUpdatedConversations.IsNullOrEmpty()) {
        return Task.CompletedTask;
      }
      bool didVibrate = false;
      void VibrateOnce() {
        if(!didVibrate && PreferenceXamCache.Inst.DoVibrateOnNewMessage) {
          didVibrate = true;
          Injection.Resolve<IVibration>().Vibrate(200);
        }
      }
      return Device.InvokeOnMainThreadAsync(async () => {
        //Conversations should be changed by this point but not possibly ordered.
        await TaskEx.WhenAll(
          async () => {
            await _lockConversationListVM.LockAsync(async () => {
              // The loop walks backwards so RemoveAt leaves the indexes still to be visited
              // unchanged. Whatever remains afterwards was not yet shown in the list.
              for(int index = listNewUpdatedConversations.Count - 1; index >= 0; index--) {
                var itemCur = listNewUpdatedConversations[index];
                var existingConversation = ConversationListVM.ListItems.FirstOrDefault(x => x.ConversationItemNum == itemCur.ConversationItemNum);
                if(existingConversation != null) {
                  await UpdateConversationInVM(itemCur, doLock: false);
                  listNewUpdatedConversations.RemoveAt(index);
                  // The device vibrates only when the newest message changed, not for edits such
                  // as a status or name change.
                  if(itemCur.RecentSmsNum != existingConversation.RecentSmsNum) {
                    VibrateOnce();
                  }
                }
              }
              // New conversations are not merged into a filtered search result, because they may
              // not match the search text.
              if(string.IsNullOrWhiteSpace(ConversationListVM.SearchText)) {
                DateTime lowerBound = ConversationListVM.ListItems.IsNullOrEmpty() ? DateTime.MinValue : ConversationListVM.ListItems.Min(x => x.TimeMostRecentMessage);
                //Step Three: process any conversations that had no conversationItemNum assigned by
                //adding new conversation item to VM. Make sure not too old first.
                var listRemainingConversations = listNewUpdatedConversations.Where(x => x.TimeMostRecentMessage >= lowerBound || ConversationListVM.HasMoreEntries).OrderByDescending(x => x.TimeMostRecentMessage).ToList();
                foreach(var itemCur in listRemainingConversations) { 
                  bool didInsert = false;
                  for(int i = 0; i < ConversationListVM.ListItems.Count; i++) {
                    //Add newer conversation to top ASAP, ignore conversation that is outdated.
                    if(itemCur.TimeMostRecentMessage >= ConversationListVM.ListItems[i].TimeMostRecentMessage) {
                      didInsert = true;
                      ConversationListVM.ListItems.Insert(i, itemCur);
                      VibrateOnce();
                      break;
                    }
                  }
                  if(!didInsert) {
                    ConversationListVM.ListItems.Insert(0, itemCur);
                    VibrateOnce();
                  }
                }
                PreloadMessagesForConversations(listRemainingConversations);
              }
            });
          },
          async () => {
            await _lockConversationVM.LockAsync(async () => {
              if(ConversationVM.SelectedItem == null) {
                return;
              }
              var conversationSel = listNewUpdatedConversations.FirstOrDefault(x => x.ConversationItemNum == ConversationVM.SelectedItem.ConversationItemNum);
              if(conversationSel != null) {
                ConversationVM.SelectedItem = conversationSel;
              }
              //Will only update the messages we are viewing. If we want to change the SendStatus of an older
              //message that is not in vm, we can use the Messages view from the patient window.
              DateTime lowerBoundMessage = DateTime.MinValue;
              if(!ConversationVM.ListMessages.IsNullOrEmpty()) {
                lowerBoundMessage = ConversationVM.ListMessages.Min(x => x.DateTimeMessage);
              }
              // Only messages at or after the oldest one shown are merged, unless the whole
              // conversation is visible. Older changes would otherwise appear in the middle of
              // unpaged history.
              var listMessagesForSelConversation = listNewUpdatedSms.Where(x => x.ConversationItemNum == ConversationVM.SelectedItem.ConversationItemNum 
                && (x.DateTimeMessage >= lowerBoundMessage || ConversationVM.IsConversationFullyVisible)).ToList();
              for(int i = 0; i < ConversationVM.ListMessages.Count; i++) {
                var newSms = listMessagesForSelConversation.FirstOrDefault(x => x.SmsNum == ConversationVM.ListMessages[i].SmsNum);
                if(newSms != null) {
                  ConversationVM.ListMessages[i] = newSms;
                  ConversationVM.ListMessages.ReportItemChanged(newSms);
                  listMessagesForSelConversation.Remove(newSms);
                }
              }
              //Attach any remaining messages on vm becasue those messages must be new.
              foreach(var message in listMessagesForSelConversation) {
                bool didInsert = false;
                // Remaining messages are placed by scanning from the end, after the last message
                // that is not newer, which keeps the list ascending by time. A message older than
                // all of them goes first.
                for(int i = ConversationVM.ListMessages.Count - 1; i >= 0; i--) {
                  if(ConversationVM.ListMessages[i].DateTimeMessage <= message.DateTimeMessage) {
                    ConversationVM.ListMessages.Insert(i + 1, message);
                    VibrateOnce();
                    didInsert = true;
                    break;
                  }
                }
                if(!didInsert) {
                  ConversationVM.ListMessages.Insert(0, message);
                  VibrateOnce();
                }
              }
            });
          }
        );
      });
    }
    #region Sqlite Db
    public async Task LoadConversationListFromCache(ConversationItem lastItem = null, bool doClearConversations = false, string searchText = "") {
      await _lockConversationListVM.LockAsync(async () => {
        if(doClearConversations) {
          ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>();
        }
        var listConversationsFromSqlite = await ConversationItems.GetConversationsFromCache(ConversationListVM.MaxItemsPerSearch, lastItem, searchText);
        ConversationListVM.HasMoreEntries = listConversationsFromSqlite.Count < ConversationListVM.MaxItemsPerSearch;
        if(!listConversationsFromSqlite.IsNullOrEmpty()) {
          var listNewestIncomingMessages = new List<SmsIncomingX>();
          var listNewestOutgoingMessages = new List<SmsOutgoingX>();
          var listIncomingNums = listConversationsFromSqlite.Where(x => x.RecentSmsType == SmsType.Incoming)
                                                             .Select(x => x.RecentSmsNum)
                                                             .ToList();
          var listOutgoingNums = listConversationsFromSqlite.Where(x => x.RecentSmsType == SmsType.Outgoing)
                                                             .Select(x => x.RecentSmsNum)
                                                             .ToList();
          await TaskEx.WhenAll(
            async () => { listNewestIncomingMessages = await DataInterfaceAbs<SmsIncomingX>.FindMultiple(x => listIncomingNums.Contains(x.SmsNum)); },
            async () => { listNewestOutgoingMessages = await DataInterfaceAbs<SmsOutgoingX>.FindMultiple(x => listOutgoingNums.Contains(x.SmsNum)); }
          );
          // The loop walks backwards because orphaned conversations are removed from this list
          // during the loop.
          for(int i = listConversationsFromSqlite.Count - 1; i >= 0; i--) {
            var item = listConversationsFromSqlite[i];
            if(item.RecentSmsType == SmsType.Incoming) {
              item.NewestMessage = listNewestIncomingMessages.FirstOrDefault(x => x.ConversationItemNum == item.ConversationItemNum);
            }
            else {
              item.NewestMessage = listNewestOutgoingMessages.FirstOrDefault(x => x.ConversationItemNum == item.ConversationItemNum);
            }
            // A conversation whose recorded newest message is not in the cache is checked against
            // its cached messages. If it has none, the row is deleted. Otherwise the latest
            // message is made its newest and the row is saved.
            if(item.NewestMessage == null) {               
              //Potential situation:
              //1) User sends message from outside mobile app.
              //2) Mobile loads message into cache.
              //3) User sends another outside mobile app, which flags cache
              //as above so this mobile app clears currently cached messages.
              //Thus, a conversation is left hanging because it has no messages because
              //they are all flagged as not obsolete but not available.
              //We'd have to run a bunch of queries to distinguish this situation
              //from a legitimate "no most recent message".
              var listIncomingThisConvo = new List<SmsIncomingX>(); 
              var listOutgoingThisConvo = new List<SmsOutgoingX>(); 
              await TaskEx.WhenAll(
                async () => { listIncomingThisConvo = await SmsIncomingXs.GetMessagesForConversation(item, DateTime.MinValue, NumberItemsInConversationPage); },
                async () => { listOutgoingThisConvo = await SmsOutgoingXs.GetMessagesForConversation(item, DateTime.MinValue, NumberItemsInConversationPage); }
              );
              var listSmsThisConvo = listIncomingThisConvo.Cast<SmsX>().ToList();
              listSmsThisConvo.AddRange(listOutgoingThisConvo.Cast<SmsX>());
              if(listSmsThisConvo.IsNullOrEmpty()) {
                await DataInterfaceAbs<ConversationItem>.Delete(item);
                listConversationsFromSqlite.RemoveAt(i);
              }
              else {
                // On equal timestamps the first match wins, and incoming messages come before
                // outgoing ones here.
                var smsMostRecent = listSmsThisConvo.First(y => y.DateTimeMessage == listSmsThisConvo.Max(x => x.DateTimeMessage));
                AssignMostRecentMessage(item, smsMostRecent, isUpToDate: true);
                await DataInterfaceAbs<ConversationItem>.Update(item);
              }
            }
          }
          var listOld = ConversationListVM.ListItems.ToList();
          var listAllConversationNums = listOld.Select(x => x.ConversationItemNum).ToList(); //list will be very short.
          // Conversations already in the view model are kept as they are. Only new nums from
          // SQLite are added, then everything is sorted by time, name and patient number.
          listConversationsFromSqlite = listConversationsFromSqlite.Where(x => !listAllConversationNums.Contains(x.ConversationItemNum)).ToList();
          listOld.AddRange(listConversationsFromSqlite);
          listOld = listOld.OrderByDescending(x => x.TimeMostRecentMessage)
                           .ThenBy(x => x.PatientName)
                           .ThenBy(x => x.PatNum).ToList();
          PreloadMessagesForConversations(listConversationsFromSqlite);
          ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>(listOld);
        }
      });
    }

    public async Task RefreshConversationList() {
      // Pending messages with no server key are cleared before the newest cached times are read,
      // so they never count toward timeToSend.
      await SmsOutgoingXs.DeleteMessagesPendingNoPK();
      DateTime dtSent = await SmsOutgoingXs.GetMostRecentSentMessageTime();
      DateTime dtRcvd = await SmsIncomingXs.GetMostRecentSentMessageTime();
      DateTime timeToSend = DateTimeExtensions.Max(dtSent, dtRcvd);
      if(timeToSend != DateTime.MinValue) {
        // Asking from 30 seconds before the newest cached message overlaps the last pull, so
        // messages the server stored slightly late are still fetched. InsertMessages filters out
        // the repeats. For example, a newest message at 10:00:45 makes the request start at
        // 10:00:15.
        timeToSend = timeToSend.AddSeconds(-30);     //Old mobile allows server 15 sec to catch up so we'll be twice as safe
      }
      List<Tuple<string, SmsX>> listNewConversations = null;
      await TaskEx.WhenAll(
        //Retrieve messages we know we are waiting for
        async () => {
          var listSmsOutgoingPending = await SmsOutgoingXs.GetMessagesPendingWithPK();
          if(listSmsOutgoingPending.IsNullOrEmpty()) {
            return;
          }
          var listOutgoings = await Injection.Resolve<ISms>().GetOutgoingMessagesForPK(listSmsOutgoingPending.Select(x => x.SmsOutgoingNum.Value).ToList());
          if(listOutgoings.IsNullOrEmpty()) {
            return;
          }
          foreach(var outgoing in listOutgoings) {
            // Each server result is matched to its pending local row and takes on its local SmsNum
            // and conversation, so the update replaces that row in place.
            SmsX correspondingSms = listSmsOutgoingPending.First(x => x.SmsOutgoingNum.Value == outgoing.SmsOutgoingNum.Value);
            outgoing.SmsNum = correspondingSms.SmsNum;
            outgoing.ConversationItemNum = correspondingSms.ConversationItemNum;
          }
          await DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listOutgoings);
        },
        //Retrieve new conversations since last pull
        async () => {
          listNewConversations = await Injection.Resolve<ISms>().GetConversationListUpdated(timeToSend, PreferenceXamCache.Inst.ClinicNum);
        }
      );
      if(listNewConversations.IsNullOrEmpty()) {
        return;
      }
      var listConversationsToUpdate = new List<ConversationItem>();
      // Messages are stored before conversations are matched. Tuples whose message has SmsNum 0
      // after insert are then dropped.
      await InsertMessages(listNewConversations.Select(x => x.Item2).ToList());
      //Docs: If there's no messages in a conversation, *this should never happen because we only pull new conversations
      //when there is a new message - however due to clinic num restrictions we don't want to permanently discard message
      listNewConversations = listNewConversations.Where(x => x.Item2.SmsNum != 0).ToList();
      // A time before 1880 is only possible here when no cached message was found and timeToSend
      // stayed at DateTime.MinValue, so this marks a first pull on an empty cache, and every
      // conversation it creates or updates is marked read.
      bool doMarkAsRead = timeToSend.Year < 1880;
      //Description: Now we need to update the conversation items 
      var listSmsIncomingToUpdate = new List<SmsIncomingX>();
      var listSmsOutgoingToUpdate = new List<SmsOutgoingX>();
      foreach(var tupleNewMessage in listNewConversations) {
        // Conversations are matched by phone number. Existing ones take the server's name and
        // PatNum, but are not marked up to date, so they will be preloaded.
        var existingItem = await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber == tupleNewMessage.Item2.PatPhoneNumber);
        if(existingItem != null) {
          tupleNewMessage.Item2.ConversationItemNum = existingItem.ConversationItemNum;
          existingItem.PatientName = tupleNewMessage.Item1;
          existingItem.PatNum = tupleNewMessage.Item2.PatNum;
          existingItem.IsRead = doMarkAsRead; //If no timeToSend, also mark as read
          AssignMostRecentMessage(existingItem, tupleNewMessage.Item2, isUpToDate: false);
          listConversationsToUpdate.Add(existingItem);
        }
        else { //This will happen if we haven't loaded a conversation before
          var itemNew = new ConversationItem(tupleNewMessage.Item2.PatPhoneNumber, tupleNewMessage.Item2.PatNum, tupleNewMessage.Item1, doMarkAsRead);
          AssignMostRecentMessage(itemNew, tupleNewMessage.Item2, isUpToDate: false);
          await DataInterfaceAbs<ConversationItem>.Insert(itemNew);
          tupleNewMessage.Item2.ConversationItemNum = itemNew.ConversationItemNum;
        }
        SmsIncomingX incomingX = tupleNewMessage.Item2 as SmsIncomingX;
        if(incomingX != null) {
          listSmsIncomingToUpdate.Add(incomingX);
        }
        else {
          listSmsOutgoingToUpdate.Add((SmsOutgoingX)tupleNewMessage.Item2);
        }
      }
      await Task.WhenAll(
        DataInterfaceAbs<ConversationItem>.UpdateMany(listConversationsToUpdate),
        DataInterfaceAbs<SmsIncomingX>.UpdateMany(listSmsIncomingToUpdate),
        DataInterfaceAbs<SmsOutgoingX>.UpdateMany(listSmsOutgoingToUpdate)
      );
    }

    //Loads the messages from sqlite into the current conversation $(this.SelectedItem).
    //Warning:If the SelectedItem (& conversation items in general) are nonup2date conversations, they can have bad PhoneNums
    public async Task LoadMessagesFromSqlite(ConversationItem conversationItem, DateTime timeEarliestMessage = default, bool clearOldMessages = true) {
      // A null or unsaved conversation only resets the view to an empty message list, because it
      // has no cached rows.
      if(conversationItem == null || conversationItem.ConversationItemNum == 0) {
        await _lockConversationVM.LockAsync(async () => {
          ConversationVM.SetConversation(new List<SmsX>(), conversationItem, true);
        });
        return;
      } 
      var listIncomingMessages = new List<SmsIncomingX>();
      var listOutgoingMessages = new List<SmsOutgoingX>();
      // Starting a new load cancels the token of any earlier one. The earlier load checks its
      // token after its queries and stops, so a slow reply cannot overwrite a newer conversation.
      _loadMoreMessagesCancelToken?.Cancel();
      _loadMoreMessagesCancelToken = new CancellationTokenSource();
      CancellationTokenSource tokenToCheck = _loadMoreMessagesCancelToken;
      bool isConversationLoaded = false;
      await _lockConversationVM.LockAsync(async () => {
        if(clearOldMessages) {
          ConversationVM.ListMessages = new CustomObservableCollection<SmsX>();
          ConversationVM.ComposeText = "";
        }
        // A conversation that is not up to date shows no cached messages. Only the selection is
        // set, and PreloadMessagesForConversation reloads it once fetched.
        ConversationVM.IsConversationLoaded = conversationItem.IsUpToDate;
        isConversationLoaded = ConversationVM.IsConversationLoaded;
      });
      if(!isConversationLoaded) {
        ConversationVM.SelectedItem = conversationItem;
        return;
      }
      await TaskEx.WhenAll(
        async () => { listIncomingMessages = await SmsIncomingXs.GetMessagesForConversation(conversationItem, timeEarliestMessage, NumberItemsInConversationPage); },
        async () => { listOutgoingMessages = await SmsOutgoingXs.GetMessagesForConversation(conversationItem, timeEarliestMessage, NumberItemsInConversationPage); }
      );
      if(tokenToCheck.IsCancellationRequested) {
        return;
      }
      await _lockConversationVM.LockAsync(async () => {
        // Fewer than a full page from both queries combined means the start of the conversation
        // has been reached.
        ConversationVM.IsConversationFullyVisible = listIncomingMessages.Count + listOutgoingMessages.Count < NumberItemsInConversationPage;
        //Avoids situation where we add messages and lose unsaved compose message.
        var listCurrentIncomingNums = ConversationVM.ListMessages.Where(x => x is SmsIncomingX).Select(x => x.SmsNum).ToList();
        var listCurrentOutgoingNums = ConversationVM.ListMessages.Where(x => x is SmsOutgoingX).Select(x => x.SmsNum).ToList();
        listIncomingMessages = listIncomingMessages.Where(x => !listCurrentIncomingNums.Contains(x.SmsNum)).ToList();
        listOutgoingMessages = listOutgoingMessages.Where(x => !listCurrentOutgoingNums.Contains(x.SmsNum)).ToList();
        var listNewMessagesThisConvo = listIncomingMessages.Cast<SmsX>().ToList();
        listNewMessagesThisConvo.AddRange(listOutgoingMessages.Cast<SmsX>());
        listNewMessagesThisConvo = listNewMessagesThisConvo.OrderBy(x => x.DateTimeMessage).ToList();
        //Only add on messages that are newer.
        var count = Math.Min(NumberItemsInConversationPage, listNewMessagesThisConvo.Count);
        // Only the newest page of messages is kept, taken from the end of the ascending list. For
        // example, 80 new messages with a page size of 50 keep items 30 to 79.
        listNewMessagesThisConvo = listNewMessagesThisConvo.GetRange(listNewMessagesThisConvo.Count - count, count);
        ConversationVM.SetConversation(listNewMessagesThisConvo, conversationItem, clearOldMessages);
      });
    }
    #endregion

    #region Utility
    //List messages should only contain message which are not pending.
    //Important to remember, for a brand new install, this method will be called
    //with the full conversation list.
    public void PreloadMessagesForConversations(List<ConversationItem> listConversations) {
      if(listConversations.IsNullOrEmpty()) {
        return;
      }
      //We create a list of anonymous functions which will get sms from remote server for a particular conversation.
      ManagerFireAndForget(TaskEx.BatchTasks(listConversations.Select(x => (Func<Task>)(async () => { await PreloadMessagesForConversation(x); })).ToList(), 4));
    }
    
    //Executed every time we pull to refresh, or new sms comes and we need to pull conversation items.
    private async Task PreloadMessagesForConversation(ConversationItem conversation) {
      //This function is a bit weird in that it's not really preloading messages - in the case of a brand
      //new mobile instance of this app, the preloaded list is the complete list of all conversation items.
      if(conversation.IsUpToDate) {
        // An up-to-date conversation is skipped when there was no earlier session signal (year
        // before 1880), when its newest message predates that signal, or when it was already
        // preloaded in this session. Any one of these means the cache already holds its messages.
        if(_lastSessionSignalRefreshTime.Year < 1880 || 
        conversation.TimeMostRecentMessage < _lastSessionSignalRefreshTime || 
        _bagPreloadedConversationNums.Contains(conversation.ConversationItemNum)) 
        {
          return;
        }
      }
      DateTime timeToGetMessageFrom;
      // UpToDateSmsNum 0 means nothing is cached yet, so the fetch starts from the earliest
      // possible time.
      if(conversation.UpToDateSmsNum == 0) {
        timeToGetMessageFrom = new DateTime(); //Will get earliest message possible
      }
      else if(conversation.UpToDateSmsType == SmsType.Incoming) {
        var smsRecent = await DataInterfaceAbs<SmsIncomingX>.GetOne(conversation.UpToDateSmsNum);
        timeToGetMessageFrom = smsRecent.DateTimeMessage;
      }
      else {
        var smsRecent = await DataInterfaceAbs<SmsOutgoingX>.GetOne(conversation.UpToDateSmsNum);
        timeToGetMessageFrom = smsRecent.DateTimeMessage;
      }
      // The request starts one minute before the last up-to-date message. A message that arrives
      // while a full conversation is being fetched could otherwise fall between two requests and
      // never be pulled. The overlap is filtered out by InsertMessages. The year check leaves
      // DateTime.MinValue alone, which means fetch from the earliest message.
      if(timeToGetMessageFrom.Year > 1880) { //This fixes a situation where if we get a new message while requesting all messages for a conversation,
        timeToGetMessageFrom = timeToGetMessageFrom.AddMinutes(-1); //we may never get that old message.
      }
      await GetMostRecentMessage(conversation);
      List<SmsX> listMessagesToAdd = null;
      try {
        await ConnectionManager.Inst.RunUntilCompletion(
          taskToRun: async () => {
            listMessagesToAdd = await Injection.Resolve<ISms>().GetMessagesForConversation(conversation.PhoneNumber, timeToGetMessageFrom, conversation.NewestMessage.ClinicNum);
          }
        );
      }
      catch(Exception ex) {
        //We gave up; don't bother caching.
        return;
      }
      // The conversation is recorded as preloaded only after the server call succeeds. A failed
      // attempt returns early, so it stays eligible for the next preload.
      _bagPreloadedConversationNums.Add(conversation.ConversationItemNum);
      var mostRecentMessage = conversation.NewestMessage;
      if(!listMessagesToAdd.IsNullOrEmpty()) {
        listMessagesToAdd.ForEach(x => x.ConversationItemNum = conversation.ConversationItemNum);
        await InsertMessages(listMessagesToAdd);
        DateTime newestTimeInList = listMessagesToAdd.Max(x => x.DateTimeMessage);
        // The stored newest message is replaced only by a strictly later fetched message. On a tie
        // the cached one is kept.
        if(mostRecentMessage.DateTimeMessage < newestTimeInList) {
          mostRecentMessage = listMessagesToAdd.First(x => x.DateTimeMessage == newestTimeInList);
        }
      }
      AssignMostRecentMessage(conversation, mostRecentMessage, true);
      await DataInterfaceAbs<ConversationItem>.Update(conversation);
      await _lockConversationVM.LockAsync(async () => {
        if(ConversationVM.SelectedItem == null || ConversationVM.SelectedItem.ConversationItemNum != conversation.ConversationItemNum) {
          return;
        }
        // The selection is checked again on the main thread because it may change between queuing
        // this work and running it. Messages are reloaded only if the same conversation is still
        // open.
        Device.BeginInvokeOnMainThread(async () => {
          if(ConversationVM.SelectedItem == null || ConversationVM.SelectedItem.ConversationItemNum != conversation.ConversationItemNum) {
            return;
          }
          await LoadMessagesFromSqlite(conversation);
        });
      });
    }
    
    //This function returns immediately if conversation already has most recent message.
    public async Task GetMostRecentMessage(ConversationItem item) {
      // An already loaded newest message is kept. Otherwise it is loaded by type and num from
      // SQLite.
      if(item.NewestMessage != null) {
        return;
      }
      if(item.RecentSmsType == SmsType.Incoming) {
        item.NewestMessage = await DataInterfaceAbs<SmsIncomingX>.GetOne(item.RecentSmsNum);
      }
      else {
        item.NewestMessage = await DataInterfaceAbs<SmsOutgoingX>.GetOne(item.RecentSmsNum);
      }
    }
    
    private Task UpdateConversationInVM(ConversationItem conversationItem, bool doLock = true) {
      Func<Task> code = async () => {
        int indexInsert = 0;
        var itemExisting = ConversationListVM.ListItems.FirstOrDefault(x => x.ConversationItemNum == conversationItem.ConversationItemNum);
        int indexExisting = -1;
        if(itemExisting != null) {
          indexExisting = ConversationListVM.ListItems.IndexOf(itemExisting);
        }
        for(int i = 0; i < ConversationListVM.ListItems.Count; i++) {
          // The insert point is the first row no newer than this item, or the item's own current
          // row if that comes first. If nothing matches, the index stays 0.
          if(i == indexExisting || ConversationListVM.ListItems[i].TimeMostRecentMessage <= conversationItem.TimeMostRecentMessage) {
            indexInsert = i;
            break;
          }
        }
        if(indexExisting == -1) {
          ConversationListVM.ListItems.Insert(indexInsert, conversationItem);
        }
        else if(indexInsert == indexExisting) {    //Replacing in place would not be detected.
          ConversationListVM.ListItems[indexExisting] = conversationItem;
          ConversationListVM.ListItems.ReportItemChanged(conversationItem);
        }
        else {
          ConversationListVM.ListItems.RemoveAt(indexExisting);
          ConversationListVM.ListItems.Insert(indexInsert, conversationItem);
        }
      };
      // doLock false is for callers that already hold _lockConversationListVM. AsyncLock is taken
      // not to be reentrant here.
      return doLock ? _lockConversationListVM.LockAsync(code) : code();
    }

    public Task OrderConversationList(bool doLockVm = true) {
      Func<Task> code = async () => {
        ConversationListVM.ListItems = new CustomObservableCollection<ConversationItem>(ConversationListVM.ListItems
          .OrderByDescending(x => x.TimeMostRecentMessage)
          .ThenBy(x => x.PatientName)
          .ThenBy(x => x.PatNum)
        );
      };
      return doLockVm ? _lockConversationListVM.LockAsync(code) : code();
    }
    
    //Returns null if sms passed in is null or has no SmsOutgoingNum or SmsIncomingNumAssigned.
    private SmsX FindExistingSmsByODPK(SmsX sms, List<SmsOutgoingX> listSmsOutgoings, List<SmsIncomingX> listIncomings) {            
      if(sms == null) {
        return null;
      }
      if(sms is SmsOutgoingX outgoing) {
        if(outgoing.SmsOutgoingNum != null && !listSmsOutgoings.IsNullOrEmpty()) {
          return listSmsOutgoings
            .Where(x => x.SmsOutgoingNum != null)
            .FirstOrDefault(x => x.SmsOutgoingNum.Value == outgoing.SmsOutgoingNum.Value);
        }
      }
      else if(sms is SmsIncomingX incoming) {
        if(incoming.SmsIncomingNum != null && !listIncomings.IsNullOrEmpty()) {
          return listIncomings
            .Where(x => x.SmsIncomingNum != null)
            .FirstOrDefault(x => x.SmsIncomingNum.Value == incoming.SmsIncomingNum.Value);
        }
      }
      return null;
    }
    
    //Returns false if sms1 is outgoing and sms2 is incoming or vice versa.
    //Only checks odnums against each other. The conversation nums are local to their own sqlite dbs.
    private bool AreSmsMessagesEqual(SmsX sms1, SmsX sms2) {
      // Any difference in these shared fields, or a mismatch of outgoing and incoming types, makes
      // the messages unequal. Status and send type matter for outgoing messages.
      if(sms1.ClinicNum        != sms2.ClinicNum        ||
         sms1.DateTimeMessage  != sms2.DateTimeMessage  ||
         sms1.Message          != sms2.Message          ||
         sms1.PatNum           != sms2.PatNum           ||
         sms1.PatPhoneNumber   != sms2.PatPhoneNumber)
      {
        return false;
      }
      if(sms1 is SmsOutgoingX smsOut1 && sms2 is SmsOutgoingX smsOut2) {
        if(smsOut1.Status        != smsOut2.Status        ||
           smsOut1.SmsSendType   != smsOut2.SmsSendType   ||
           smsOut1.SmsOutgoingNum.Value != smsOut2.SmsOutgoingNum.Value)
        {
          return false;
        }
      }
      else if(sms1 as SmsIncomingX is SmsIncomingX smsIn1 && sms2 as SmsIncomingX is SmsIncomingX smsIn2) {
        if(smsIn1.SmsIncomingNum.Value != smsIn2.SmsIncomingNum.Value) {
          return false;
        }
      }
      else {
        return false;   //If both smses are not one of the above mentioned types.
      }
      return true;
    }

    //Sqlite requires a conversation & sms to have a SmsType.
    //Warning: ONLY call this function within an (VM) lock, or the sms may have been changed by above context
    //Or some update function that is waiting for a lock of the VM. 
    //(Ie dont call this function and then later call something that tries to lock the VM).
    //Updates the parameter item; the caller is obligated to update in db.
    public void AssignMostRecentMessage(ConversationItem item, SmsX sms, bool isUpToDate) {
      item.NewestMessage          = sms;
      item.TimeMostRecentMessage  = sms.DateTimeMessage;
      item.RecentSmsNum           = sms.SmsNum;
      item.RecentSmsType          = sms is SmsOutgoingX ? SmsType.Outgoing : SmsType.Incoming;
      // Without isUpToDate only the newest-message fields change, so the conversation still counts
      // as needing a preload.
      if(!isUpToDate) {return;}
      item.UpToDateSmsNum         = item.RecentSmsNum;
      item.UpToDateSmsType        = item.RecentSmsType;
    }

    //Inserts messages into sqlite cache
    private async Task InsertMessages(List<SmsX> listMessages) {
      if(listMessages.IsNullOrEmpty()) {
        return;
      }
      //We can check any items that have odpks, but we still need to do one extra function call to check for items
      //without odpks to see if they match based on: timedatestamp...and phonenumber.
      List<SmsOutgoingX> listOutgoingXsToInsert = await SmsOutgoingXs.FilterMessagesThatExist(
        listMessages.Where(x => x is SmsOutgoingX).Select(x => (SmsOutgoingX)x).ToList()
      );
      var listIncomingXsToInsert = await SmsIncomingXs.FilterMessagesThatExist(
        listMessages.Where(x => x is SmsIncomingX).Select(x => (SmsIncomingX)x).ToList()
      );
      var listInsertTasks = new List<Func<Task>>();
      listOutgoingXsToInsert.ForEach(x => listInsertTasks.Add(async () => {
        // Each insert swallows its own exception, so one failing row does not stop the other
        // inserts in the batch of four.
        await ODException.SwallowAnyException(async () => { 
          await DataInterfaceAbs<SmsOutgoingX>.Insert(x);
        }); 
      }));
      listIncomingXsToInsert.ForEach(x => listInsertTasks.Add(async () => {
        await ODException.SwallowAnyException(async () => {
          await DataInterfaceAbs<SmsIncomingX>.Insert(x);
        });
      }));
      await TaskEx.BatchTasks(listInsertTasks, 4);
    }
    #endregion
  }
}
