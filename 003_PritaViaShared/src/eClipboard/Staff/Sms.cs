/*
 * Routes each ISms call for staff text messaging to a matching SmsXsDto or PatientXsDto call and
 * returns that task directly, without awaiting or changing the result. The methods share no state
 * and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class Sms : ISms, IInjectionWeb, IInjection
	{
		#region ISms implementation

		public Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum)
		{
			return SmsXsDto.GetNewestMessageByPhoneNumber_19_3_1(timeLastRefreshed, clinicNum);
		}

		public Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum)
		{
			return SmsXsDto.GetMessagesForPhoneNumber_19_3_1(phoneNumber, timeLowerBound, clinicNum);
		}

		public Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend)
		{
			return SmsXsDto.SendTextMessage_19_3_1(smsToSend);
		}

		public Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit)
		{
			// Unlike the other methods, the clinic comes from the cached preference instance
			// rather than a parameter, so phone searches use the current clinic.
			return PatientXsDto.GetMatchingPatsByPhone_19_3_1(searchText, limit, PreferenceXamCache.Inst.ClinicNum);
		}

		public Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks)
		{
			return SmsXsDto.GetOutgoingMessagesForPK_19_3_1(listPks);
		}
		#endregion
	}
}
