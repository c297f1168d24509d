/*
 * Live SMS service in which each method forwards directly to a server DTO call.
 * GetMatchingPatsForPhone is the one method that takes no clinic argument and instead supplies the
 * preferred clinic from PreferenceXamCache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
    public class Sms: ISms, IInjectionWeb {

		/// <summary>
		/// Returns each conversation's newest message since timeLastRefreshed, with its string
		/// label, for the given clinic.
		/// </summary>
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
			// The clinic comes from the stored preference rather than from the caller.
			return PatientXsDto.GetMatchingPatsByPhone_19_3_1(searchText, limit, PreferenceXamCache.Inst.ClinicNum);
		}

		public Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks) {
			return SmsXsDto.GetOutgoingMessagesForPK_19_3_1(listPks);
		}
	}
}
