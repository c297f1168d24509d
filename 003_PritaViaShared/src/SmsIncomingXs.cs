/*
 * Reads rows of the local SmsIncomingX table through SelectQuery and FindOne. It pages a
 * conversation's messages from newest to oldest. It also works out which incoming messages are
 * already stored, matching on SmsIncomingNum, and finds the time of the newest stored message.
 * FilterMessagesThatExist relies on GetMessagesForODPK for its lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	public class SmsIncomingXs : DataInterfaceAbs<SmsIncomingX> {

		/// <summary>
		/// A time with Year of 1880 or earlier, such as DateTime.MinValue, drops the time bound, so
		/// the newest limit messages come back. Otherwise the bound is inclusive (&lt;=), so a
		/// message at exactly earliestMessageTime is returned again.
		/// </summary>
		public static Task<List<SmsIncomingX>> GetMessagesForConversation(ConversationItem conversationItem, DateTime earliestMessageTime, int limit) {
			return SelectQuery(x =>$@"
				SELECT *
				FROM SmsIncomingX
				WHERE ConversationItemNum = {x.Param(conversationItem.ConversationItemNum)}
				{(earliestMessageTime.Year>1880 ? $"AND DateTimeMessageTicks <= {x.Param(earliestMessageTime.Ticks)}" : "")}
				ORDER BY DateTimeMessageTicks DESC
				LIMIT {x.Param(limit)}"
			);
		}

		public static async Task<bool> DoesMessageExist(SmsIncomingX incoming) {
			return await FindOne(x => x.SmsIncomingNum == incoming.SmsIncomingNum)!=null;
		}

		///<summary>Takes a list of SmsIncomingX objects, and returns the subset of them that do not exist in the database.</summary>
		public static async Task<List<SmsIncomingX>> FilterMessagesThatExist(List<SmsIncomingX> listIncomingToInsert) {
			if(listIncomingToInsert.IsNullOrEmpty()) {
				return new List<SmsIncomingX>(); //Nothing to return for nothing to filter against.
			}
			// Messages without a SmsIncomingNum cannot be looked up, so they are left out here and
			// always kept by the filter below. Example: numbers 5, 7 and null, with 7 stored,
			// return 5 and null.
			List<long> listSmsIncomingNums = listIncomingToInsert.Where(x => x.SmsIncomingNum!=null).Select(x => x.SmsIncomingNum.Value).ToList();
			List<SmsIncomingX> listMessagesInDb = await GetMessagesForODPK(listSmsIncomingNums);
			List<long> listIncomingNumsInDb = listMessagesInDb.Select(x => x.SmsIncomingNum.Value).ToList();
			return listIncomingToInsert.Where(x => x.SmsIncomingNum==null || !listIncomingNumsInDb.Contains(x.SmsIncomingNum.Value)).ToList(); //Filter the original list.
		}

		public static async Task<List<SmsIncomingX>> GetMessagesForODPK(List<long> listSmsIncomingNums) {
			// This guard keeps the joined list below from producing an empty IN().
			if(listSmsIncomingNums.IsNullOrEmpty()) {
				return new List<SmsIncomingX>();
			}
			return await SelectQuery(x => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum IN({string.Join(",", listSmsIncomingNums)})"
			);
		}

		///<summary>Returns Min date if there are no messages in the database.</summary>
		public static async Task<DateTime> GetMostRecentSentMessageTime() {
			// Rows with a null or 0 SmsIncomingNum are ignored, so only numbered messages set the
			// result.
			List<SmsIncomingX> listMessages = await SelectQuery(x => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1"
			);
			if(listMessages.IsNullOrEmpty()){
				return DateTime.MinValue;
			}
			return listMessages[0].DateTimeMessage;
		}

    }

}
