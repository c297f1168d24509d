/*
 * Provides two ISms implementations for text messaging. Sms passes each call straight to the
 * matching server call. For patient phone searches it takes the clinic from the stored preference
 * instead of from a parameter. SmsDemo answers with canned data: a fixed conversation list on
 * first load, a different pair on later refreshes, and empty lists or an echo for the remaining
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff {
    public class Sms : ISms, IInjectionWeb, IInjection {
        public Task<List<Tuple<string, RenneRen.SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed
            , long clinicNum) => RenneRen.SmsXsDto.GetNewestMessageByPhoneNumber_19_3_1(timeLastRefreshed, clinicNum);

        public Task<List<RenneRen.SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum) 
            => RenneRen.SmsXsDto.GetMessagesForPhoneNumber_19_3_1(phoneNumber, timeLowerBound, clinicNum);

        public Task<RenneRen.SmsOutgoingX> SendMessage(RenneRen.SmsOutgoingX smsToSend)
            => RenneRen.SmsXsDto.SendTextMessage_19_3_1(smsToSend);

        /// <summary>
        /// The clinic is read from PreferenceXamCache on each call, so results follow whichever
        /// clinic is selected at that moment.
        /// </summary>
        public Task<List<RenneRen.PatientX>> GetMatchingPatsForPhone(string searchText, int limit)
            => RenneRen.PatientXsDto.GetMatchingPatsByPhone_19_3_1(searchText, limit, PreferenceXamCache.Inst.ClinicNum);

        public Task<List<RenneRen.SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks)
            => RenneRen.SmsXsDto.GetOutgoingMessagesForPK_19_3_1(listPks);
    }

    public class SmsDemo : ISms, IInjectionWeb, IInjection {
        /// <summary>
        /// An expression-bodied property, so each read builds new objects with times relative to
        /// the current clock. Each entry pairs a display name, which may be empty, with an incoming
        /// or outgoing message.
        /// </summary>
        List<Tuple<string, RenneRen.SmsX>> _demoConversationList => new List<Tuple<string, RenneRen.SmsX>> {
            Tuple.Create("John Smith", (RenneRen.SmsX)new RenneRen.SmsIncomingX() {
                PatPhoneNumber = "123-456-7890",
                DateTimeMessage = DateTime.Now,
                SmsIncomingNum = 123,
                Message = "My teeth feel great!",
            }),
            Tuple.Create("", (RenneRen.SmsX)new RenneRen.SmsOutgoingX() {
                PatPhoneNumber = "999-999-9999",
                DateTimeMessage = DateTime.Now.AddDays(-2),
                SmsOutgoingNum = 321,
                Message = "Hope to see you again!",
            }),
            Tuple.Create("Billy Bob", (RenneRen.SmsX)new RenneRen.SmsIncomingX() {
                PatPhoneNumber = "111-111-1111",
                DateTimeMessage = DateTime.Now.AddDays(-10),
                SmsIncomingNum = 124,
                Message = "Can I schedule an appointment for later today?",
            }),
        };

        public async Task<List<Tuple<string, RenneRen.SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum) {
            // A refresh time before 1880, such as DateTime.MinValue, is treated as a first load
            // and gets the full list. Any later time gets the two entries below, as if they were
            // new.
            if (timeLastRefreshed.Year < 1880) return _demoConversationList;

            return new List<Tuple<string, RenneRen.SmsX>> {
                Tuple.Create("Frank Doe", (RenneRen.SmsX)new RenneRen.SmsOutgoingX() {
                    PatPhoneNumber = "123-321-1231",
                    DateTimeMessage = DateTime.Now,
                    SmsOutgoingNum = 333,
                    Message = "Just checking in on you.",
                }),
                Tuple.Create("Jim Johnson", (RenneRen.SmsX)new RenneRen.SmsOutgoingX() {
                    PatPhoneNumber = "555-555-5555",
                    DateTimeMessage = DateTime.Now.AddDays(-4),
                    SmsOutgoingNum = 332,
                    Message = "I'm not sure if my message sent.",
                }),
            };
        }

        /// <summary>
        /// In demo mode, patient searches, message history and outgoing lookups all return empty
        /// lists.
        /// </summary>
        public async Task<List<RenneRen.PatientX>> GetMatchingPatsForPhone(string searchText, int limit) => new List<RenneRen.PatientX>();

        public async Task<List<RenneRen.SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum) => new List<RenneRen.SmsX>();

        public async Task<List<RenneRen.SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks) => new List<RenneRen.SmsOutgoingX>();

        /// <summary>
        /// Returns the same object it was given, with SmsOutgoingNum overwritten, rather than a new
        /// one.
        /// </summary>
        public async Task<RenneRen.SmsOutgoingX> SendMessage(RenneRen.SmsOutgoingX smsToSend) {
            smsToSend.SmsOutgoingNum = (long)new Random().NextDouble();
            return smsToSend;
        }
    }
}
