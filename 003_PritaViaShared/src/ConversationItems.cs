using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared {
	public class ConversationItems : DataInterfaceAbs<ConversationItem> {

        /// <summary>
        /// Pages by recency: pass the last shown item to get only older conversations, newest
        /// first, at most numberOfConversations.
        /// </summary>
        public static Task<List<ConversationItem>> GetConversationsFromCache(int numberOfConversations, ConversationItem lastItemInList = null, string searchText = "") {
			searchText = searchText ?? "";
			// Example: "(555) 123-4567" becomes "5551234567", which can match a stored phone
			// number.
			string searchNonDigits = searchText.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", ""); //This is the searchText, with phone number formatting characters removed to match against the database. Those characters will never be in the database, since only phone numbers get those chars added to them, and phone numbers are stored as 1234567890.
			// Phone matching runs only when the stripped text is all digits, so "Smith 5" searches
			// names only.
			bool isSearchTextDigit = !string.IsNullOrWhiteSpace(searchNonDigits) && searchNonDigits.All(x => char.IsDigit(x));
			//Also fuzzy search the phone number. That means to remove all non-digit characters and check whether the remaining string is found in any of the contraints.
			SqlCommand command = new SqlCommand();
			// "WHERE 1" lets every later filter begin with AND whether or not paging applies.
			string searchConstraints = $@"WHERE 1 
				{(lastItemInList!=null ? $"AND TimeMostRecentMessageTicks < {command.Param(lastItemInList.TimeMostRecentMessageTicks)}" : "" )} ";
			//Only search for conversations that match the search text, if it exists. Allow searching for numbers as well (fuzzy search based on numbers.)
			if(!string.IsNullOrWhiteSpace(searchText)) {
				searchConstraints += $@"AND (PatientName {command.ParamLike(searchText)}";
				if(isSearchTextDigit) {
					// The stripped digits are matched here while the raw text is used for names,
					// so spaces in names are kept.
					searchConstraints += $@" OR PhoneNumber {command.ParamLike(searchNonDigits)}";
				}
				searchConstraints += ")";
			}
			command.Query = $@"
				SELECT * 
				FROM ConversationItem
				{searchConstraints}
				ORDER BY TimeMostRecentMessageTicks DESC
				LIMIT {command.Param(numberOfConversations)}";
			return SelectQuery(command);
		}

    }

}
