using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(31, false)]
	public class SmsComposeNewVM : ViewModelBase
	{
		public static int SearchDelayMS = 250;
		public static int SearchLimit = 25;

		public string SearchText
		{
			get => GetBindableProperty(() => SearchText, null);
			set => SetBindableProperty(() => SearchText, value);
		}

		public string SearchTextPhone
		{
			get => PhoneNumberUtils.FormatPhoneNumber(SearchText, false);
		}

		private string _previousSearchText = "";


		public CustomObservableCollection<ComposeSearchResult> ListSearchResults
		{
			get => GetBindableProperty(() => ListSearchResults, new CustomObservableCollection<ComposeSearchResult>());
			set => SetBindableProperty(() => ListSearchResults, value);
		}

		public ComposeSearchResult SelectedSearchResult
		{
			// Always reads back null so the list never keeps a highlighted row and tapping the
			// same row again still raises a selection.
			get => null;//null all the time
			set
			{
				RaisePropertyChanged(() => SelectedSearchResult);
			}
		}

		public IAsyncCommand<ComposeSearchResult> ItemSelectedCommand
		{
			get => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (searchResult) =>
			{
				//guards
				if (searchResult == null)
				{
					return;
				}
				// A number that does not pass the strict check cannot start a conversation, so the
				// modal stays open.
				if (!PhoneNumberUtils.IsValidPhoneNumber(searchResult.PhoneNumber, true))
				{
					await DisplayAlert("Incorrect Phone Number Format", "The selected phone number is not in the correct format. Please modify the patient's phone number.", "Cancel");
					return;
				}

				// The modal closes before the conversation opens, so a failure below happens with
				// the compose screen already gone.
				await NavigationManager.Inst.PopModalAsync();
				// Patient number 0 stands for a contact with no patient record.
				var conversation = searchResult.ConversationItem ?? new ConversationItem(PhoneNumberUtils.FormatPhoneNumber(searchResult.PhoneNumber, true),//if conversationItem is null, then a new conversation was created - need to construct one out of info provided by user - phone number and patient name
					searchResult.Patient?.PatNum ?? 0, 
					searchResult.PatientName,
					true);
				
				SmsManager.Inst.ConversationListVM.SelectedItem = conversation;//try to select the conversation in the list (it it exists)
				await SmsManager.Inst.InitConversationView(conversation, false);
			});
		}

		public IAsyncCommand CancelTappedCommand
		{
			get => SetCommandReentranceBlockAsync(() => CancelTappedCommand, async () =>
			{
				await NavigationManager.Inst.PopModalAsync();
			});
		}

		public IAsyncCommand SearchChangedCommand
		{
			get => SetCommandReentranceAllowAsync(() => SearchChangedCommand, async () =>
			{
				// Compares trimmed text, so adding or removing only surrounding spaces reuses the
				// current results instead of starting a new search.
				if (SearchText.Trim() == _previousSearchText.Trim())
				{
					return;//don't perform a new search if the search query hasn't changed
				}

				_previousSearchText = SearchText;

				ListSearchResults = new CustomObservableCollection<ComposeSearchResult>();
				// The list is cleared and the prior token cancelled before the empty-text check,
				// so clearing the box also drops pending results.
				_cancellationTokenVM?.Cancel();//make sure that the previous call is canceled

				if (string.IsNullOrWhiteSpace(SearchText))
				{
					return;//stop further execution if the search text empty
				}

				// Each search keeps its own token; a later keystroke replaces the shared field,
				// and this search only sees the cancel through the local reference it still holds.
				var localCancelToken = new CancellationTokenSource();
				_cancellationTokenVM = localCancelToken;

				//make sure that the search takes at least SearchDelayMS in order to prevent over-execution of this method
				List<PatientX> listPatientSearchResults = null;
				List<ConversationItem> listConversationResults = null;

				async Task GetPatientSearchResults()
				{
					await ConnectionManager.Inst.RunUntilCompletion(async () =>
					{
						listPatientSearchResults = await Injection.Resolve<ISms>().GetMatchingPatsForPhone(SearchText, 25);
					});
				}

				async Task GetConversationSearchResults()
				{
					listConversationResults = await ConversationItems.GetConversationsFromCache(25, null, SearchText);
				}

				var timeStart = DateTime.Now;

				try
				{
					//run two methods in parallel:
					await TaskEx.WhenAll(GetPatientSearchResults, GetConversationSearchResults);

					var timeFinished = DateTime.Now;

					// Pads every search to at least SearchDelayMS, e.g. a 90 ms lookup waits
					// another 160 ms at 250, so rapid typing cancels this one before it publishes.
					if (timeStart.AddMilliseconds(SearchDelayMS) > timeFinished)
					{
						//the search took less than SearchDelayMS, so delay for the remaining ms in order to prevent over execution of this method
						await Task.Delay(TimeSpan.FromMilliseconds(SearchDelayMS) - (timeFinished - timeStart));
					}

					// Checked after the padding delay so a newer search that started meanwhile
					// wins and this one never overwrites its results.
					if (localCancelToken.IsCancellationRequested)
					{
						return;
					}

					SmsManager.Inst.PreloadMessagesForConversations(listConversationResults);//preload the messages for firstly displayed 25 conversations
				}
				catch (Exception)
				{
					return;//cancelled search
				}

				var listResults = await GetSearchResults(listPatientSearchResults, listConversationResults);

				// Checked again because building results can await a store lookup per phone
				// number.
				if (localCancelToken.IsCancellationRequested)
				{
					return;
				}

				ListSearchResults = listResults;
				return;
			});
		}

		public class ComposeSearchResult
		{
			public PatientX Patient{ get; set; }
			public ConversationItem ConversationItem{ get; set; }
			public string PatientName{ get; set; }
			public PhoneType PhoneType{ get; set; }
			public string PhoneNumber{ get; set; }
			/// <summary>
			/// Falls back to the number when there is no name, as for a typed new contact.
			/// </summary>
			public string DisplayName
			{
				get
				{
					if (!string.IsNullOrEmpty(PatientName))
					{
						return PatientName;
					}
					else
					{
						return PhoneNumber;
					}
				}
			}
		}

		public enum PhoneType
		{
			[Description("")]
			None = 0,
			Home = 1,
			Mobile = 2,
			Work = 3
		}

		async Task<CustomObservableCollection<ComposeSearchResult>> GetSearchResults(List<PatientX> listPatientSearchResults, List<ConversationItem> listConversationResults)
		{
			//if all search results are empty, check to see if a user supplied a phone number that isn't in the conversation
			if(listPatientSearchResults.IsNullOrEmpty() && listConversationResults.IsNullOrEmpty())
			{
				if(PhoneNumberUtils.IsValidPhoneNumber(SearchText, true))//the user is typing in a phone number that's not in any conversation
				{
					return new CustomObservableCollection<ComposeSearchResult>(new List<ComposeSearchResult>(){new ComposeSearchResult(){PhoneNumber = SearchTextPhone, PhoneType = PhoneType.None}});
				}
				return new CustomObservableCollection<ComposeSearchResult>();
			}

			List<ComposeSearchResult> listSearchResult = new List<ComposeSearchResult>();
			foreach (var pat in listPatientSearchResults)
			{
				List<PhoneType> listPhoneTypeToAdd = new List<PhoneType>();
				// Text that is not even a loose phone number, or that appears in the patient's
				// name, lists every non-blank number; otherwise only numbers matching the typed
				// digits are listed.
				if (!PhoneNumberUtils.IsValidPhoneNumber(SearchText, false) ||
							(pat.FName + " " + pat.Preferred + " " + pat.LName).ToLower().Contains(SearchText.ToLower()))//the user has typed in a partial name - add all phone numbers that aren't empty
				{
					//add all available phone numbers to the list
					if (!string.IsNullOrWhiteSpace(pat.HmPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Home);
					}
					if (!string.IsNullOrWhiteSpace(pat.WirelessPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Mobile);
					}
					if (!string.IsNullOrWhiteSpace(pat.WkPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Work);
					}
				}
				else//user typed in a phone number
				{
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText, pat.HmPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Home);
					}
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText, pat.WirelessPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Mobile);
					}
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText, pat.WkPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Work);
					}
				}

				async Task AddPhoneNumberToListSearchResultsAsync(PhoneType phoneType, string patPhone)
				{
					//check to see if the conversation is already in the search results ('top hits') - if there is - remove it from the 'other' conversation list
					if (listSearchResult.Any(x => PhoneNumberUtils.FormatPhoneNumber(x.PhoneNumber, true) == PhoneNumberUtils.FormatPhoneNumber(patPhone, true)))
					{
						return;
						//ignore it - the conversation already listed
					}

					//find the corresponding conversation for the phone number
					var convo = await GetMatchingConversation(patPhone, listConversationResults);
					if(convo != null)
					{
						// A conversation claimed by a patient row is taken out of the list so the
						// fallback step below does not add it again.
						listConversationResults.Remove(convo);
					}

					listSearchResult.Add(
						new ComposeSearchResult()
						{
							ConversationItem = convo,
							PatientName = convo?.PatientName ?? pat.DisplayFirstName + " " + pat.LName,
							Patient = pat,
							PhoneNumber = convo?.PhoneNumber ?? patPhone,
							PhoneType = phoneType//displayed only if user selects this result while the conversation doesn't exist
						}
					);
				}

				// Rows are added home, work, then mobile, whatever the order the types were
				// collected in.
				if (listPhoneTypeToAdd.Contains(PhoneType.Home))
				{
					await AddPhoneNumberToListSearchResultsAsync(PhoneType.Home, pat.HmPhone);
				}

				if (listPhoneTypeToAdd.Contains(PhoneType.Work))
				{
					await AddPhoneNumberToListSearchResultsAsync(PhoneType.Work, pat.WkPhone);
				}

				if (listPhoneTypeToAdd.Contains(PhoneType.Mobile))
				{
					await AddPhoneNumberToListSearchResultsAsync(PhoneType.Mobile, pat.WirelessPhone);
				}
			}
			//fill in the rest from the cached conversations:
			//there might be some conversations that were created a while ago (more than 90 days)
			//and they won't appear in the patient search results

			listSearchResult.AddRange(listConversationResults.Select(x => new ComposeSearchResult()
			{
				ConversationItem = x,
				PhoneNumber = x.PhoneNumber,
				PhoneType = PhoneType.Mobile,
				PatientName = x.PatientName
			}));

			//in case the user is typing a phone number that couldn't get matched to any patient pre and home phone number
			//and there isn't an existing conversations - pop it as a 'top hit' - so user can try to create a new conversation
			if (PhoneNumberUtils.IsValidPhoneNumber(SearchTextPhone, true))
			{
				string searchTextPhoneSending = PhoneNumberUtils.FormatPhoneNumber(SearchTextPhone, true);
				if (!listSearchResult.Any(x => PhoneNumberUtils.FormatPhoneNumber(x.PhoneNumber, true) == searchTextPhoneSending))
				{
					listSearchResult.Insert(0, new ComposeSearchResult() { PhoneNumber = searchTextPhoneSending, PhoneType = PhoneType.None });
				}
			}

			return new CustomObservableCollection<ComposeSearchResult>(listSearchResult);
		}

		async Task<ConversationItem> GetMatchingConversation(string phoneNumber, List<ConversationItem> listConversations)
		{
			string strippedPhoneNumber = PhoneNumberUtils.FormatPhoneNumber(phoneNumber, true);
			// A number that formats to empty cannot match anything, so the search is skipped.
			if (string.IsNullOrEmpty(strippedPhoneNumber))
			{
				return null;
			}
			// The in-memory list is tried first; only on a miss is the local store queried.
			ConversationItem matchingConversation = listConversations.FirstOrDefault(x => x.PhoneNumber == strippedPhoneNumber);
			if (matchingConversation == null)
			{
				matchingConversation = await DataInterfaceAbs<ConversationItem>.FindOne(x=>x.PhoneNumber == strippedPhoneNumber);
			}
			return matchingConversation;
		}
	}
}
