/*
 * Implements ISms by passing each call straight to SmsXsDto or PatientXsDto and returning their
 * tasks as they are. Results, filtering and error handling come entirely from those calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class Sms : ISms, IInjectionWeb
	{
		public Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum) {
			return SmsXsDto.GetNewestMessageByPhoneNumber_19_3_1(timeLastRefreshed, clinicNum);
		}

		public Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum) {
			return SmsXsDto.GetMessagesForPhoneNumber_19_3_1(phoneNumber, timeLowerBound, clinicNum);
		}

		public Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend) {
			return SmsXsDto.SendTextMessage_19_3_1(smsToSend);
		}

		public Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit) {
			// Unlike the other calls, the clinic comes from PreferenceXamCache rather than a
			// parameter, so matches follow the currently selected clinic.
			return PatientXsDto.GetMatchingPatsByPhone_19_3_1(searchText, limit, PreferenceXamCache.Inst.ClinicNum);
		}

		public Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks) {
			return SmsXsDto.GetOutgoingMessagesForPK_19_3_1(listPks);
		}
	}
}
