/*
 * Loads a page of cached conversations, newest first, with optional text search. A previously
 * shown item acts as the page cursor. The query is built into one SqlCommand so every value goes
 * through its parameters.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public class ConversationItems : DataInterfaceAbs<ConversationItem>
	{
		/// <summary>Returns at most the specified number of the most recently updated conversations. Conversations are ordered by most recent message.</summary>
		public static Task<List<ConversationItem>> GetConversationsFromCache(int numberOfConversations, ConversationItem lastItemInList=null, string searchText="") {
			// A null search is treated as empty. For example, "(555) 123-4567" strips to
			// "5551234567", which is all digits and so also searches PhoneNumber.
			searchText??="";
			string patPhone=searchText.Replace("(","").Replace(")","").Replace("-","").Replace(" ","");
			bool containsNumbers=!string.IsNullOrWhiteSpace(patPhone) && patPhone.All(x => char.IsDigit(x));
			SqlCommand command=new SqlCommand();
			// "WHERE 1" lets each later condition start with AND. A strict "<" on the cursor's
			// ticks starts the page after that item.
			string where=@"WHERE 1 
				"+(lastItemInList!=null?"AND TimeMostRecentMessageTicks < "+command.Param(lastItemInList.TimeMostRecentMessageTicks):"")+@" ";
			if(!string.IsNullOrWhiteSpace(searchText)) {
				where+="AND (PatientName "+command.ParamLike(searchText,true,true);
				// Only a search that is nothing but digits after stripping separators is matched
				// against PhoneNumber, ORed with the name match.
				if(containsNumbers) {
					where+=" OR PhoneNumber "+command.ParamLike(patPhone,true,true);
				}
				where+=")";
			}

			command.Query=@"
				SELECT * 
				FROM ConversationItem
				"+where+@"
				ORDER BY TimeMostRecentMessageTicks DESC
				LIMIT "+command.Param(numberOfConversations);
			return SelectQuery(command);
		}

	}
}
