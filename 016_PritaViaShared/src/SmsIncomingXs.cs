using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	public class SmsIncomingXs:DataInterfaceAbs<SmsIncomingX> {

		public static Task<List<SmsIncomingX>> GetMessagesForConversation(ConversationItem conversationItem, DateTime earliestMessageTime, int limit) {
			// A date in or before 1880, such as DateTime.MinValue, drops the time bound. The bound
			// is inclusive, so a message at exactly earliestMessageTime comes back again.
			return SelectQuery((x) => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE ConversationItemNum = {x.Param(conversationItem.ConversationItemNum)}
				{(earliestMessageTime.Year > 1880 ? "AND DateTimeMessageTicks <= "+ x.Param(earliestMessageTime.Ticks):"")}
				ORDER BY DateTimeMessageTicks DESC
				LIMIT {x.Param(limit) }");
		}

		public static async Task<bool> DoesMessageExist(SmsIncomingX incoming) {
			return (await FindOne(x => x.SmsIncomingNum == incoming.SmsIncomingNum)) != null;
		}

		/// <summary>Takes in a List of SmsIncoming messages where we already know that they came from the server. Filter out ones that already exist and do not return them so
		/// that we do not attempt to double insert an SmsIncoming message.</summary>
		public static async Task<List<SmsIncomingX>> FilterMessagesThatExist(List<SmsIncomingX> listIncomingToInsert) {
			if(listIncomingToInsert.IsNullOrEmpty()) {
				return new List<SmsIncomingX>();
			}
			//Go to the database and only select the messages that match the primary keys of what we are trying to insert.
			var incomingInCache = await GetMessagesForODPK(listIncomingToInsert.Where(x=>x.SmsIncomingNum.HasValue).Select(x=>x.SmsIncomingNum.Value).ToList());
			// Only rows selected by SmsIncomingNum come back here, so Value is set on each of
			// them.
			var listIncomingNumsInDb = incomingInCache.Select(x=>x.SmsIncomingNum.Value).ToList();
			//Filter out all SmsIncoming messages that exist in the cache.
			return listIncomingToInsert.Where(x=>!x.SmsIncomingNum.HasValue || !listIncomingNumsInDb.Contains(x.SmsIncomingNum.Value)).ToList();
		}

		public static async Task<List<SmsIncomingX>> GetMessagesForODPK(List<long> listSmsIncomingNums) {
			// Returns early because an IN() with no values is not valid SQL.
			if(listSmsIncomingNums.IsNullOrEmpty()) {
				return new List<SmsIncomingX>();
			}
			return await SelectQuery((x) => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum IN({ string.Join(",",listSmsIncomingNums) })");
		}

		/// <summary>
		/// Rows with a null or 0 SmsIncomingNum are skipped. Returns DateTime.MinValue when no row
		/// qualifies.
		/// </summary>
		public static async Task<DateTime> GetMostRecentSentMessageTime() {
			var listMessages = await SelectQuery((x) => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1");
			if(listMessages.IsNullOrEmpty()) {
				return DateTime.MinValue;
			}
			return listMessages[0].DateTimeMessage;
		}
	}
}
