/*
 * Handles text messaging: conversations updated since a time for a clinic, messages for one phone
 * number from a lower time bound, sending a message, patients matching a phone search, and
 * outgoing messages fetched by listPks.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface ISms : IInjectionWeb
	{
		/// <summary>
		/// Each conversation pairs a string with an SmsX.
		/// </summary>
		Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum);
		Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum);
		Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend);
		Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit);
		Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks);
	}
}
