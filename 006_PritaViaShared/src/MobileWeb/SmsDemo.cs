/*
 * Demo SMS service that serves hard-coded sample data without contacting a server. A conversation
 * request whose timeLastRefreshed is before 1880 gets three sample conversations, and any later
 * request gets two different ones. Message lookups and patient searches return empty lists, and
 * sending only stamps a random outgoing number on the message and returns it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
	public class SmsDemo : ISms, IInjectionWeb {

		/// <summary>
		/// Rebuilt on every read with timestamps relative to the current time, so each call gets
		/// new objects.
		/// </summary>
		private List<Tuple<string, SmsX>> _demoConversationList {
			get {
				List<Tuple<string, SmsX>> retVal = new List<Tuple<string, SmsX>>();
				retVal.Add(Tuple.Create("John Smith",(SmsX)new SmsIncomingX() { PatPhoneNumber = "123-456-7890", DateTimeMessage = DateTime.Now, SmsIncomingNum = 123, Message = "My teeth feel great!", }));
				retVal.Add(Tuple.Create("",(SmsX)new SmsOutgoingX() { PatPhoneNumber = "999-999-9999", DateTimeMessage = DateTime.Now.AddDays(-2), SmsOutgoingNum = 321, Message = "Hope to see you again!", }));
				retVal.Add(Tuple.Create("Billy Bob",(SmsX)new SmsIncomingX() { PatPhoneNumber = "111-111-1111", DateTimeMessage = DateTime.Now.AddDays(-10), SmsIncomingNum = 124, Message = "Can I schedule an appointment for later today?", }));
				return retVal;
			}
		}

		public async Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum) {
			// A year under 1880 marks a first load; for example, default(DateTime) has year 1 and
			// takes this branch.
			if (timeLastRefreshed.Year < 1880) {
				return _demoConversationList;
			}
			List<Tuple<string, SmsX>> retVal = new List<Tuple<string, SmsX>>();
			retVal.Add(Tuple.Create("Frank Doe",(SmsX)new SmsOutgoingX() { PatPhoneNumber = "123-321-1231", DateTimeMessage = DateTime.Now, SmsOutgoingNum = 333, Message = "Just checking in on you.", }));
			retVal.Add(Tuple.Create("Jim Johnson",(SmsX)new SmsOutgoingX() { PatPhoneNumber = "555-555-5555", DateTimeMessage = DateTime.Now.AddDays(-4), SmsOutgoingNum = 332, Message = "I'm not sure if my message sent.", }));
			return retVal;
		}

		public async Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit) {
			return new List<PatientX>();
		}

		public async Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum) {
			return new List<SmsX>();
		}

		public async Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks) {
			return new List<SmsOutgoingX>();
		}

		public async Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend) {
			// Next(1, int.MaxValue) yields a value from 1 to int.MaxValue minus 1, drawn from a
			// new Random on each send.
			smsToSend.SmsOutgoingNum = new Random().Next(1, int.MaxValue);
			return smsToSend;
		}
	}
}
