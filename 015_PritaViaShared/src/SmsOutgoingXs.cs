using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	public class SmsOutgoingXs : DataInterfaceAbs<SmsOutgoingX>
	{
    ///<summary>Will return the most recent messages, up to limit, from a conversation if latestMessageTime is an unset DateTime.</summary>
    public static Task<List<SmsOutgoingX>> GetMessagesForConversation(ConversationItem conversationItem, DateTime latestMessageTime, int limit)
		{
      return SelectQuery(x =>
      {
        string query = $@"
				SELECT *
				FROM SmsOutgoingX
				WHERE ConversationItemNum = {conversationItem.ConversationItemNum}
				{(latestMessageTime.Year > 1880 ? $"AND DateTimeMessageTicks <= {x.Param(latestMessageTime.Ticks)}" : "")}
				ORDER BY DateTimeMessageTicks DESC
				LIMIT {x.Param(limit)}";

        return query;
      });
		}

    //Insert, Update, Delete inherited from the database classes.

    ///<summary>Does this message already exist</summary>
    public static async Task<bool> DoesMessageExist(SmsOutgoingX outgoing)
    {
      SmsOutgoingX smsIncomingx = await FindOne(x => x.SmsOutgoingNum == outgoing.SmsOutgoingNum);
      return smsIncomingx!=null;
    }

    ///<summary>Removes all messages in the SmsOutgoingX table that have an empty SmsOutgoingNum AND Status == Pending.
    ///Cannot be undone.</summary>
    public static Task DeleteMessagesPendingNoPK()
    {
      return ExecuteQuery(x =>
      {
        return $@"
				DELETE 
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NULL
					AND Status = {x.Param((int)SmsToMobileStatus.Pending)}";
      });
    }

    ///<summary>Since a connection can't be passed in, this avoids the N+1 problem by calling SelectQuery with the exact where clause.
    ///Returns all messages that don't exist in listOutgoingToInsert.</summary>
    public static async Task<List<SmsOutgoingX>> FilterMessagesThatExist(List<SmsOutgoingX> listOutgoingToInsert)
    {
      // A null or empty input yields an empty list, not null.
      if (listOutgoingToInsert.IsNullOrEmpty())
      {
        return new List<SmsOutgoingX>();
      }
      List<SmsOutgoingX> listMsgsInDb = await GetMessagesForODPK(listOutgoingToInsert.Where(x => x.SmsOutgoingNum != null).Select(x => x.SmsOutgoingNum.Value).ToList());
      List<long> listOutgoingNumsInDb = listMsgsInDb.Select(x => x.SmsOutgoingNum.Value).ToList();
      return listOutgoingToInsert.Where(x => x.SmsOutgoingNum == null || !listOutgoingNumsInDb.Contains(x.SmsOutgoingNum.Value)).ToList();
    }

    ///<summary>Returns all messages in the SmsOutgoingX table that have an ODPK in listSmsOutgoingNums.</summary>
    public static Task<List<SmsOutgoingX>> GetMessagesForODPK(List<long> listSmsOutgoingNums)
    {
      return SelectQuery(x => $@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum IN({string.Join(",", listSmsOutgoingNums)})");
    }

    ///<summary>Searches for all messages in the SmsOutgoingX table that have a PK AND Status == Pending.</summary>
    public static Task<List<SmsOutgoingX>> GetMessagesPendingWithPK()
    {
      return SelectQuery(x => $@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum != 0
					AND Status = {x.Param((int)SmsToMobileStatus.Pending)}");
    }

    ///<summary>Returns the largest (most recent) DateTimeMessage of a message with an SmsOutgoingNum.</summary>
    public static async Task<DateTime> GetMostRecentSentMessageTime()
    {
      List<SmsOutgoingX> listMsgs = await SelectQuery(x => $@"
				SELECT *
				FROM SmsOutgoingX
				WHERE SmsOutgoingNum IS NOT NULL
					AND SmsOutgoingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1");
      // DateTime.MinValue means no synced outgoing message is stored yet.
      if (listMsgs.IsNullOrEmpty())
      {
        return DateTime.MinValue;
      }
      return listMsgs[0].DateTimeMessage;
    }
  }
}
