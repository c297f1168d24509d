using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public class ConversationItems:DataInterfaceAbs<ConversationItem> {
		/// <summary>
		/// Get the recently texted conversations from the cache. Do not call this method unless we are in the process of hitting the web
		/// service to sync with the server. 
		/// </summary>
		/// <param name="numberOfConversations">The number of conversations to query from the cache.</param>
		/// <param name="lastItemInList">The last item that is in the list. Pass null in for the first query.</param>
		public static Task<List<ConversationItem>> GetConversationsFromCache(int numberOfConversations, ConversationItem lastItemInList = null, string searchText = "") {
			// A null search is treated the same as no search, so the filter below is skipped.
			searchText = searchText ?? "";
			//Strip all special characters to get purely just numbers if the search string is a phone number.
			var phoneNumberSearch = searchText.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
			// Phone matching is used only when the stripped text is all digits, e.g. "(555) 12-34"
			// becomes "5551234".
			var isSearchingByPhoneNumber = !string.IsNullOrWhiteSpace(phoneNumberSearch)
				&& phoneNumberSearch.All(x => char.IsDigit(x));
			var varSql = new SqlCommand();
			// "WHERE 1" lets every later condition start with AND. Paging is strictly older than
			// the last item already shown.
			string whereClause = $@"WHERE 1 
				{(lastItemInList != null? "AND TimeMostRecentMessageTicks < " + varSql.Param(lastItemInList.TimeMostRecentMessageTicks) : "")} ";
			//If no search text, just ignore this entirely, we want everything.
			if(!string.IsNullOrWhiteSpace(searchText)) {
				//Add our search query condition.
				whereClause += $"AND (PatientName {varSql.ParamLike(searchText, PerformSqlTrim: true, HasWildCards: true)}";
				// The name is matched against the raw text and the phone number against the
				// stripped digits.
				if(isSearchingByPhoneNumber) {
					whereClause += $" OR PhoneNumber {varSql.ParamLike(phoneNumberSearch, PerformSqlTrim: true, HasWildCards: true)}";
				}
				whereClause += ")";
			}
			// Newest first with a LIMIT, so each call returns the next page after lastItemInList.
			varSql.Query = $@"
				SELECT * 
				FROM ConversationItem
				{whereClause}
				ORDER BY TimeMostRecentMessageTicks DESC
				LIMIT {varSql.Param(numberOfConversations)}";
			return SelectQuery(varSql);
		}
	}
}
