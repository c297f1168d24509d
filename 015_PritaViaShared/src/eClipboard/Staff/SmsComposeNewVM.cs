using Xamarin.Essentials;
using Xamarin.Forms;
using xPaint.Standard;
using RenneRen;
using PritaVia.Base;
using ZenveLinal;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(29, false)]
	public class SmsComposeNewVM: ViewModelBase
	{
		public string SearchText
		{
			get{ return GetBindableProperty(() => SearchText); }
			set{ SetBindableProperty(() => SearchText, value); }
		}
		public string SearchTextPhone
		{
			get{ return PhoneNumberUtils.FormatPhoneNumber(SearchText); }
		}
		string _previousSearchText = "";
		public CustomObservableCollection<ComposeSearchResult> ListSearchResults
		{
			get{ return GetBindableProperty(() => ListSearchResults, new CustomObservableCollection<ComposeSearchResult>()); }
			set{ SetBindableProperty(() => ListSearchResults, value); }
		}
		public ComposeSearchResult SelectedSearchResult
		{
			// Always returns null, so the list never keeps a selected row; the pick is handled by
			// ItemSelectedCommand.
			get{ return null; }
			set
			{
				RaisePropertyChanged(() => SelectedSearchResult);
			}
		}
		public enum PhoneType
		{
			[System.ComponentModel.Description("")]
			None,
			Home,
			Mobile,
			Work,
		}
		public class ComposeSearchResult
		{
			public PatientX Patient { get; set; }
			public ConversationItem ConversationItem { get; set; }
			public string PatientName { get; set; }
			public PhoneType PhoneType { get; set; }
			public string PhoneNumber { get; set; }
			/// <summary>
			/// Entries for a typed number have no name, so the number is shown instead.
			/// </summary>
			public string DisplayName => string.IsNullOrEmpty(PatientName) ? PhoneNumber : PatientName;
		}
		public static int SearchDelayMS = 250;//Don't search until the user has stopped typing for at least this long.
		public static int SearchLimit = 25;//Max results for both conversations, and patient list.
		public IAsyncCommand<ComposeSearchResult> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async searchResult =>
		{
			if (searchResult == null)
			{
				return;
			}
			// The number is checked before the modal closes, so an invalid pick leaves the screen
			// open.
			if (!PhoneNumberUtils.IsValidPhoneNumber(searchResult.PhoneNumber,true))
			{
				await DisplayAlert("Incorrect Phone Number Format", "The selected phone number is not in the correct format. Please modify the patient's phone number.","Cancel");
				return;
			}
			await NavigationManager.Inst.PopModalAsync();
			// With no existing conversation, a new one is built from the formatted number, using
			// PatNum 0 when no patient is attached.
			var convoForCompose = searchResult.ConversationItem ?? new ConversationItem(PhoneNumberUtils.FormatPhoneNumber(searchResult.PhoneNumber,true),searchResult.Patient?.PatNum ?? 0,
				searchResult.PatientName,true);
			SmsManager.Inst.ConversationListVM.SelectedItem = convoForCompose;
			await SmsManager.Inst.InitConversationView(convoForCompose);
		});
		public IAsyncCommand CancelTappedCommand => SetCommandReentranceBlockAsync(() => CancelTappedCommand, async () =>
		{
			await NavigationManager.Inst.PopModalAsync();
		});

		public IAsyncCommand SearchChangedCommand => SetCommandReentranceAllowAsync(() => SearchChangedCommand, async () =>
		{
			// The stored text is untrimmed, so both sides are trimmed here; adding or removing
			// only surrounding spaces never restarts the search.
			if (SearchText.Trim()==_previousSearchText.Trim())
			{	//User must have typed then un-typed which re-triggered the search text change.
				return;
			}
			_previousSearchText = SearchText;
			// Clears the old results at once, so stale matches are not shown while the new search
			// runs.
			ListSearchResults = new CustomObservableCollection<ComposeSearchResult>();
			// Cancels the previous search so its results cannot overwrite this one once it
			// finishes.
			_cancellationTokenVM?.Cancel();
			if (string.IsNullOrWhiteSpace(SearchText)) 
			{
				return;
			}
			// Each run keeps its own token in a local, so it checks only its own cancellation even
			// after a newer run replaces the field.
			var localCancelToken = new CancellationTokenSource();
			_cancellationTokenVM = localCancelToken;
			var timeStart = DateTime.Now;
			List<PatientX> listPatientSearchResults = null;
			List<ConversationItem> listConversationResults = null;
			try
			{
				await TaskEx.WhenAll(
					async () =>
					{
						listPatientSearchResults = await Injection.Resolve<ISms>().GetMatchingPatsForPhone(SearchText, SearchLimit); //Gets patients but doesn't exclude family members
					},
					async () =>
					{
						await ConnectionManager.Inst.RunUntilCompletion(async () =>
						{
							listConversationResults = await ConversationItems.GetConversationsFromCache(SearchLimit,null,SearchText);//Includes ConversationItem - includes PatientName
						});
					}
				);
				var timeEnd = DateTime.Now;
				// This enforces a minimum total time rather than a fixed delay. For example, if
				// both lookups take 100 ms, it waits another 150 ms, so results appear no sooner
				// than 250 ms after the keystroke and a newer keystroke can cancel this run first.
				if (timeStart.AddMilliseconds(SearchDelayMS) > timeEnd)
				{
					await Task.Delay(TimeSpan.FromMilliseconds(SearchDelayMS) - (timeEnd - timeStart));
				}
				// This is checked after the delay, so only the search for the latest text shows
				// results.
				if (localCancelToken.IsCancellationRequested)
				{
					return;
				}
				SmsManager.Inst.PreloadMessagesForConversations(listConversationResults);
			}
			catch(Exception ex)
			{
				return;
			}
			var listSearchResults = await GetSearchResults(listPatientSearchResults,listConversationResults);
			// This is checked again because building the results awaits more conversation lookups,
			// during which the text may have changed.
			if (localCancelToken.IsCancellationRequested)
			{
				return;
			}
			ListSearchResults = listSearchResults;
		});

		async Task<CustomObservableCollection<ComposeSearchResult>> GetSearchResults(List<PatientX> listPatientSearchResults,List<ConversationItem> listConversationResults)
		{
			// With no patients and no conversations, the only possible result is the typed text
			// itself, and only when it is a valid phone number.
			if (listPatientSearchResults.IsNullOrEmpty() && listConversationResults.IsNullOrEmpty())
			{
				if (PhoneNumberUtils.IsValidPhoneNumber(SearchText,true))
				{
					return new CustomObservableCollection<ComposeSearchResult>(new List<ComposeSearchResult>{new ComposeSearchResult {PhoneNumber=SearchTextPhone,PhoneType=PhoneType.None } });
				}
				else
				{
					return new CustomObservableCollection<ComposeSearchResult>();
				}
			}
			var listSearchResult = new List<ComposeSearchResult>();
			//First check if any of the phone numbers in the patient list match a conversation, if so put the patient in the list and pull the conversation from the conversation list.
			foreach (var pat in listPatientSearchResults)
			{
				async Task AddPhone(PhoneType phoneType, string patPhone)
				{
					// The same number can belong to several patients or to several phone fields.
					// Numbers are compared in their formatted form, and only the first one found
					// is kept.
					if (listSearchResult.Any(x => PhoneNumberUtils.FormatPhoneNumber(x.PhoneNumber,true) == PhoneNumberUtils.FormatPhoneNumber(patPhone,true)))
					{
						return;//Phone number already in the list.
					}
					var match = await GetMatchingConversation(patPhone,listConversationResults);
					if (match != null)
					{
						// Removing the match keeps the remaining-conversations step from listing
						// this conversation a second time.
						listConversationResults.Remove(match);
					}
					listSearchResult.Add(new ComposeSearchResult
					{
						ConversationItem = match,
						PatientName = match?.PatientName ?? $"{pat.DisplayFirstName} {pat.LName}",
						Patient = pat,
						PhoneNumber = match?.PhoneNumber ?? patPhone,
						PhoneType = phoneType
					});
				}
				var listPhoneTypeToAdd = new List<PhoneType>();
				// When the search text is a valid phone number but not part of the patient's name,
				// only the fields that match that number are listed.
				if ((PhoneNumberUtils.IsValidPhoneNumber(SearchText)==false) 
					//The search text is not a phone number, so it must be a patient name, show all patient numbers.
					|| $"{pat.FName} {pat.Preferred} {pat.LName}".ToLower().Contains(SearchText.ToLower()))
					//The patient name contains the search text, so show all numbers.
				{
					//show all numbers from the patient.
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
				else
				{
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText,pat.HmPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Home);
					}
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText,pat.WirelessPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Mobile);
					}
					if (PhoneNumberUtils.IsPhoneNumberMatch(SearchText,pat.WkPhone))
					{
						listPhoneTypeToAdd.Add(PhoneType.Work);
					}
				}
				// The order Home, Work, Mobile sets the display order. When two fields hold the
				// same number, the earlier type is the one kept.
				if (listPhoneTypeToAdd.Contains(PhoneType.Home))
				{
					await AddPhone(PhoneType.Home,pat.HmPhone);
				}
				if (listPhoneTypeToAdd.Contains(PhoneType.Work))
				{
					await AddPhone(PhoneType.Work,pat.WkPhone);
				}
				if (listPhoneTypeToAdd.Contains(PhoneType.Mobile))
				{
					await AddPhone(PhoneType.Mobile,pat.WirelessPhone);
				}
			}
			//Second, add any remaining conversations.
			listSearchResult.AddRange(listConversationResults.Select(x => new ComposeSearchResult()
			{
				ConversationItem = x,
				PhoneNumber = x.PhoneNumber,
				PhoneType = PhoneType.Mobile,
				PatientName = x.PatientName
			}));
			// A typed number that no result already has is placed first, so a new number can still
			// be texted.
			if (PhoneNumberUtils.IsValidPhoneNumber(SearchTextPhone,true))
			{
				//Third, since it is a phone number, there might be a conversation we don't list, or a patient we don't have results for so include the search text (phone number)
				var searchTextPhoneSending = PhoneNumberUtils.FormatPhoneNumber(SearchTextPhone,true);
				if (!listSearchResult.Any(x => PhoneNumberUtils.FormatPhoneNumber(x.PhoneNumber,true) == searchTextPhoneSending))
				{
					//result set does not contain a match for what the user typed in, add an option to send it anyway.
					listSearchResult.Insert(0,new ComposeSearchResult() { PhoneNumber=searchTextPhoneSending,PhoneType=PhoneType.None });
				}
			}
			return new CustomObservableCollection<ComposeSearchResult>(listSearchResult);
		}

		private async Task<ConversationItem> GetMatchingConversation(string phoneNumber, List<ConversationItem> listConversations)
		{
			var strippedPhoneNumber = PhoneNumberUtils.FormatPhoneNumber(phoneNumber,true);
			if (string.IsNullOrEmpty(strippedPhoneNumber))
			{
				return null;
			}
			// The cached results are searched first. When no match is found there, the stored
			// conversations are queried, so a conversation that was not in the search results can
			// still be attached.
			var match = listConversations.FirstOrDefault(x => x.PhoneNumber == strippedPhoneNumber);
			if (match == null)
			{
				match = await ConversationItem.FindOne(x => x.PhoneNumber == strippedPhoneNumber);
			}
			return match;
		}
	}
}
