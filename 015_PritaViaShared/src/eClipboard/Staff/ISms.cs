using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public interface ISms:IInjectionWeb {
		/// <summary>
		/// Conversations come back as string and SmsX pairs, filtered by clinic and a refresh time.
		/// </summary>
		Task<List<Tuple<string,SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum);
		Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum);
		Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend);

		/// <summary>
		/// Used for searching for patients based on a passed in phone number.
		/// </summary>
		/// <param name="searchText">text, but may not have any letters in it.</param>
		/// <param name="limit">A limit to number of results returned.</param>
		Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit);
		/// <summary>
		/// Looks up several outgoing messages at once by primary key.
		/// </summary>
		Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks);
		}
}
