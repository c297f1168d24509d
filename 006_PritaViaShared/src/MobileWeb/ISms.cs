/*
 * Injectable asynchronous contract for text messaging: listing a clinic's conversations updated
 * since a time, loading one phone number's messages after a lower bound, sending a message,
 * matching patients by phone, and fetching outgoing messages by key.
 */
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public interface ISms : IInjectionWeb
	{
		Task<List<Tuple<string,SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed,long clinicNum);

		Task<List<SmsX>> GetMessagesForConversation(string phoneNumber,DateTime timeLowerBound,long clinicNum);

		Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend);

		Task<List<PatientX>> GetMatchingPatsForPhone(string searchText,int limit);

		Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks);
	}
}
