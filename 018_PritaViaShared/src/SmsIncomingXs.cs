using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public class SmsIncomingXs : DataInterfaceAbs<SmsIncomingX> {
		///<summary>Returns at most limit messages for this conversation, newest first. When earliestMessageTime is set, only messages at or before
		///that time are returned.</summary>
		public static Task<List<SmsIncomingX>> GetMessagesForConversation(ConversationItem conversationItem,DateTime earliestMessageTime,int limit) {
			// Any year at or before 1880, including DateTime.MinValue, applies no time bound. The
			// bound compares Ticks because the column stores ticks.
			return SelectQuery(x=> @"
				SELECT *
				FROM SmsIncomingX
				WHERE ConversationItemNum = "+x.Param(conversationItem.ConversationItemNum)+@"
				"+(earliestMessageTime.Year>1880?"AND DateTimeMessageTicks <= "+x.Param(earliestMessageTime.Ticks):"")+@"
				ORDER BY DateTimeMessageTicks DESC
				LIMIT "+x.Param(limit));
		}

		public static async Task<bool> DoesMessageExist(SmsIncomingX incoming) {
			var toFind=await FindOne(x => x.SmsIncomingNum==incoming.SmsIncomingNum);
			return toFind!=null;
		}

		/// <summary>Given a predefined list of incoming sms and their SmsIncomingNum (object primary keys), filters the list of incoming messages
		/// by removing messages that already exist in the db (referencing the client's local cache). Messages without a SmsIncomingNum are kept.</summary>
		///<remarks> Sms are immutable after they are entered in the DB. Editing and deleting happens in modes with very limited data exchange.</remarks>
		public static async Task<List<SmsIncomingX>> FilterMessagesThatExist(List<SmsIncomingX> listIncomingToInsert) {
			if(listIncomingToInsert.IsNullOrEmpty()) {
				return new List<SmsIncomingX>();
			}
			// Messages without a SmsIncomingNum cannot be looked up, so the filter below always
			// keeps them.
			List<long> listSmsIncomingNums=listIncomingToInsert.Where(x => x.SmsIncomingNum is not null)
				.Select(x => (long)x.SmsIncomingNum)
				.ToList();
			List<SmsIncomingX> listMessagesForODPK=await GetMessagesForODPK(listSmsIncomingNums);
			List<long> listIncomingNumsInDb=listMessagesForODPK
				.Select(x => (long)x.SmsIncomingNum)
				.ToList();

			// Keeps only messages whose number was not found in the cache. Duplicates within the
			// input list are not removed.
			return listIncomingToInsert.Where(x => x.SmsIncomingNum is null || !listIncomingNumsInDb.Contains((long)x.SmsIncomingNum)).ToList();
		}

		/// <summary>Returns the cached messages whose SmsIncomingNum is in the given list.</summary>
		public static async Task<List<SmsIncomingX>> GetMessagesForODPK(List<long> listSmsIncomingNums) {
			if(listSmsIncomingNums.IsNullOrEmpty()) {
				return new List<SmsIncomingX>();
			}
			// The long values are joined straight into the IN list. The early return above
			// prevents an empty "IN()".
			string command=@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum IN("+string.Join(",",listSmsIncomingNums)+")";
			return await SelectQuery(x=> command);
		}

		///<summary>Returns MinDate if none found.</summary>
		public static async Task<DateTime> GetMostRecentSentMessageTime() {
			// Rows with a null or zero SmsIncomingNum are ignored, so only messages carrying a
			// primary key count.
			List<SmsIncomingX> listMessages=await SelectQuery(x=> @"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1");
			if(listMessages.IsNullOrEmpty()) {
				// MinValue is at or below the 1880 threshold in GetMessagesForConversation, so
				// passing it there means no time bound.
				return DateTime.MinValue;
			}
			return listMessages[0].DateTimeMessage;
		}
	}
}
