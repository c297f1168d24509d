using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
  public class SmsIncomingXs : DataInterfaceAbs<SmsIncomingX>
  {
    //Insert, Update, Delete inherited from the database classes.

    ///<summary>Will return the most recent messages, up to limit, from a conversation if earliestMessageTime is an unset DateTime.</summary>
    public static Task<List<SmsIncomingX>> GetMessagesForConversation(ConversationItem conversationItem, DateTime earliestMessageTime, int limit)
    {
      return SelectQuery(x =>
      {
        return $@"
				SELECT *
				FROM SmsIncomingX
				WHERE ConversationItemNum = {x.Param(conversationItem.ConversationItemNum)}
				{(earliestMessageTime.Year > 1880 ? $"AND DateTimeMessageTicks <= {x.Param(earliestMessageTime.Ticks)}" : "")}
				ORDER BY DateTimeMessageTicks DESC
				LIMIT {x.Param(limit)}";
      });
    }

    ///<summary>Does this message already exist</summary>
    public static async Task<bool> DoesMessageExist(SmsIncomingX incoming)
    {
      SmsIncomingX smsIncomingx = await FindOne(x => x.SmsIncomingNum == incoming.SmsIncomingNum);
      return smsIncomingx != null;
    }

    ///<summary>Since a connection can't be passed in, this avoids the N+1 problem by calling SelectQuery with the exact where clause.
    ///Returns all messages that don't exist in listIncomingToInsert.</summary>
    public static async Task<List<SmsIncomingX>> FilterMessagesThatExist(List<SmsIncomingX> listIncomingToInsert)
    {
      // A null or empty input yields an empty list, not null.
      if (listIncomingToInsert.IsNullOrEmpty())
      {
        return new List<SmsIncomingX>();
      }
      List<SmsIncomingX> listMsgsInDb = await GetMessagesForODPK(listIncomingToInsert.Where(x => x.SmsIncomingNum != null).Select(x => x.SmsIncomingNum.Value).ToList());
      List<long> listIncomingNumsInDb = listMsgsInDb.Select(x => x.SmsIncomingNum.Value).ToList();
      return listIncomingToInsert.Where(x => x.SmsIncomingNum == null || !listIncomingNumsInDb.Contains(x.SmsIncomingNum.Value)).ToList();
    }

    ///<summary>Returns all messages in the SmsIncomingX table that have an ODPK in listSmsIncomingNums.</summary>
    public static async Task<List<SmsIncomingX>> GetMessagesForODPK(List<long> listSmsIncomingNums)
    {
      // Returns before building the query, since an empty IN() list would not form valid SQL.
      if (listSmsIncomingNums.IsNullOrEmpty())
      {
        return new List<SmsIncomingX>();
      }
      return await SelectQuery(x => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum IN({string.Join(",", listSmsIncomingNums)})");
    }

    ///<summary>Returns the largest (most recent) DateTimeMessage of a message with an SmsIncomingNum.</summary>
    public static async Task<DateTime> GetMostRecentSentMessageTime()
    {
      List<SmsIncomingX> listMsgs = await SelectQuery(x => $@"
				SELECT *
				FROM SmsIncomingX
				WHERE SmsIncomingNum IS NOT NULL
					AND SmsIncomingNum != 0
				ORDER BY DateTimeMessageTicks DESC
				LIMIT 1");
      // DateTime.MinValue means no synced message is stored yet.
      if (listMsgs.IsNullOrEmpty())
      {
        return DateTime.MinValue;
      }
      return listMsgs[0].DateTimeMessage;
    }
  }
}
