/*
 * Builds a paged SQL query over cached conversations, with an optional search, and runs it through
 * the inherited SelectQuery with the newest conversations first.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public class ConversationItems : DataInterfaceAbs<ConversationItem>
	{
    public static async Task<List<ConversationItem>> GetConversationsFromCache(int numberOfConversations, ConversationItem lastItemInList = null, string searchText = "")
    {
      searchText = searchText ?? "";
      // Stripping brackets, dashes and spaces turns input like "(555) 123-4567" into 5551234567;
      // only an all-digit result is also matched against PhoneNumber.
      string phoneNumberFormattedForLookup = searchText.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
      bool isPotentiallyPhoneNumber = !string.IsNullOrWhiteSpace(phoneNumberFormattedForLookup) && phoneNumberFormattedForLookup.All(x => Char.IsDigit(x));
      SqlCommand command = new SqlCommand();
      // Using WHERE 1 lets every later clause start with AND. Passing the last shown item fetches
      // the next page, taking only rows strictly older than its ticks.
      string queryWhere = @"WHERE 1 
				" + (lastItemInList != null ? $"AND TimeMostRecentMessageTicks < {command.Param(lastItemInList.TimeMostRecentMessageTicks)}" : "") + @" ";
      if (!string.IsNullOrWhiteSpace(searchText))
      {
        // The phone test is ORed inside the same parentheses, so either column may match.
        queryWhere += $"AND (PatientName {command.ParamLike(searchText, true, true)}";
        if (isPotentiallyPhoneNumber)
        {
          queryWhere += $" OR PhoneNumber {command.ParamLike(phoneNumberFormattedForLookup, true, true)}";
        }
        queryWhere += ")";
      }
      command.Query = $@"
				SELECT * 
				FROM ConversationItem
				{queryWhere}
				ORDER BY TimeMostRecentMessageTicks DESC
				LIMIT {command.Param(numberOfConversations)}";
      return await SelectQuery(command);
    }
  }
}
