using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	/// <summary>
	/// Interface for accessing outgoing SMS within TelbeTix.
	/// </summary>
	public class SmsOutgoingXs : DataInterfaceAbs<SmsOutgoingX>
	{
		/// <summary>
		/// Gets the messages for a conversation from the database.
		/// </summary>
		/// <param name="conversationItem"></param>
		/// <param name="limit"></param>
		/// <returns></returns>
		public static async Task<List<SmsOutgoingX>> GetMessagesForConversation(ConversationItem conversationItem, DateTime latestMessageTime, int limit)
		{
			// A latestMessageTime in year 1880 or earlier, such as DateTime.MinValue, drops the
			// time bound so the newest messages are returned; otherwise only messages at or before
			// that time are taken, newest first, up to limit rows.
			return await SelectQuery(x =>
			$@"
				SELECT *
				FROM SmsOutgoingX
				WHERE ConversationItemNum = {conversationItem.ConversationItemNum}
				{(latestMessageTime.Year > 1880
						? "AND DateTimeMessageTicks <= " +x.Param(latestMessageTime.Ticks)
						: "")}
				ORDER BY DateTimeMessageTicks DESC
				LIMIT {x.Param(limit)}");
		}

		public static async Task<bool> DoesMessageExist(SmsOutgoingX outgoing)
		{
			// A message whose SmsOutgoingNum is null is compared against null, so the result
			// depends on how FindOne translates a null comparison.
			return await FindOne(x => x.SmsOutgoingNum == outgoing.SmsOutgoingNum) != null;
		}

		public static async Task DeleteMessagesPendingNoPK()
		{
			//There may be "no pk" outgoing messages that are pending after a recent pull because we failed to set the pk back on them
			//when the main program was updated. This case is technically recoverable, but it's easier to simply delete them because the main program has, presumably,
			//already updated the same messages with the correct pk back on them. Retaining them only causes duplicate messages within the app.
			await ExecuteQuery(x =>
			$@"
				DELETE 
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NULL
					AND Status = {x.Param(SendStatus.Pending)}");
		}

		/// <summary>
		/// Finds the messages in listOutgoingToInsert that already exist in the DB.  The messages returned have not been inserted into the DB.
		/// </summary>
		/// <param name="listOutgoingToInsert"></param>
		/// <returns></returns>
		public static async Task<List<SmsOutgoingX>> FilterMessagesThatExist(List<SmsOutgoingX> listOutgoingToInsert)
		{
			// Null or empty input returns a new empty list rather than null, so callers can
			// iterate the result directly.
			if (listOutgoingToInsert.IsNullOrEmpty())
			{
				return new List<SmsOutgoingX>();
			}
			//Gather a list of message pks to check
			List<long> listSmsOutgoingNums = listOutgoingToInsert
				.Where(x => x.SmsOutgoingNum.HasValue)
				.Select(x => x.SmsOutgoingNum.Value)
				.ToList();
			//Get a list of messages from the db with those pks
			List<SmsOutgoingX> listMessagesInDb = await GetMessagesForODPK(listSmsOutgoingNums);
			//Remove any messages from the pks that are already in the db
			List<long> listOutgoingNumsInDb = listMessagesInDb
				.Select(x => x.SmsOutgoingNum.Value)
				.ToList();
			// Messages without a pk are always kept, since they cannot be matched to a row; only
			// pk'd messages already stored are dropped.
			return listOutgoingToInsert
				.Where(x => !x.SmsOutgoingNum.HasValue || !listOutgoingNumsInDb.Contains(x.SmsOutgoingNum.Value))
				.ToList();
		}

		/// <summary>
		/// Gets the messages from the database that match the incoming SmsOutgoingNums.
		/// WARNING: Possibly problematic if listSmsOutgoingNums is large.
		/// </summary>
		/// <param name="listSmsOutgoingNums"></param>
		/// <returns></returns>
		public static async Task<List<SmsOutgoingX>> GetMessagesForODPK(List<long> listSmsOutgoingNums)
		{
			//No point having to invoke the Param method from this point down.
			//Everything in the list should always be a long, so this should be safe.
			return await SelectQuery(x =>
			$@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum IN({string.Join(",", listSmsOutgoingNums)})");
		}

		/// <summary>
		/// A pk of 0 is excluded as well as null, so only pending messages that carry a real pk are
		/// returned.
		/// </summary>
		public static async Task<List<SmsOutgoingX>> GetMessagesPendingWithPK()
		{
			return await SelectQuery(x =>
			$@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum != 0
					AND Status = {x.Param(SendStatus.Pending)}");
		}

		/// <summary>
		/// Only messages with a non-null, non-zero pk count, so locally pending copies do not move
		/// the most recent time forward.
		/// </summary>
		public static async Task<DateTime> GetMostRecentSentMessageTime()
		{
			List<SmsOutgoingX> listMessages = await SelectQuery(x =>
			$@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1");
			if (listMessages.IsNullOrEmpty())
			{
				// DateTime.MinValue signals no stored message; GetMessagesForConversation treats
				// any year of 1880 or earlier as having no time bound.
				return DateTime.MinValue;
			}
			return listMessages[0].DateTimeMessage;
		}
	}
}
