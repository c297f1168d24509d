/*
 * Serves fixed sample SMS data through ISms without any outside calls. The conversation list
 * depends on the refresh time: a first fetch gets three sample conversations, and a later one gets
 * two different ones, with timestamps set relative to the current clock. Lookups return empty
 * lists, and sending only assigns a random number to the message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SmsDemo : ISms, IInjectionWeb
	{
		/// <summary>
		/// Expression-bodied property: each read builds a fresh list with new DateTime.Now stamps,
		/// so callers never share one stored list.
		/// </summary>
		List<Tuple<string, SmsX>> _demoConversationList => new List<Tuple<string, SmsX>>()
		{
			Tuple.Create<string, SmsX>("John Smith", new SmsIncomingX()
			{
				PatPhoneNumber = "123-456-7890",
				DateTimeMessage = DateTime.Now,
				SmsIncomingNum = 123,
				Message = "My teeth feel great!"
			})
			, Tuple.Create<string, SmsX>("", new SmsOutgoingX()
			{
				PatPhoneNumber = "999-999-9999",
				DateTimeMessage = DateTime.Now.AddDays(-2),
				SmsOutgoingNum = 321,
				Message = "Hope to see you again!"
			})
			, Tuple.Create<string, SmsX>("Billy Bob", new SmsIncomingX()
			{
				PatPhoneNumber = "111-111-1111",
				DateTimeMessage = DateTime.Now.AddDays(-10),
				SmsIncomingNum = 124,
				Message = "Can I schedule an appointment for later today?"
			})
		};

		public async Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum) {
			// A year below 1880 marks a first fetch; for example, default(DateTime) has year 1.
			// Any later refresh time gets the two extra conversations instead.
			if (timeLastRefreshed.Year < 1880) {
				//Return all of the demo messages we have if this is the first fetch
				return _demoConversationList;
			}

			var listToReturn = new List<Tuple<string, SmsX>>()
			{
				Tuple.Create<string, SmsX>("Frank Doe", new SmsOutgoingX()
				{
					PatPhoneNumber = "123-321-1231",
					DateTimeMessage = DateTime.Now,
					SmsOutgoingNum = 333,
					Message = "Just checking in on you."
				})
				, Tuple.Create<string, SmsX>("Jim Johnson", new SmsOutgoingX()
				{
					PatPhoneNumber = "555-555-5555",
					DateTimeMessage = DateTime.Now.AddDays(-4),
					SmsOutgoingNum = 332,
					Message = "I'm not sure if my message sent."
				})
			};

			return listToReturn;
		}

		/// <summary>
		/// Search, history and outgoing lookups all return empty lists whatever their arguments.
		/// </summary>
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
			// Sets a random non-negative SmsOutgoingNum on the caller's own object without
			// checking for repeats, then returns that same instance.
			smsToSend.SmsOutgoingNum = new Random().Next();
			return await Task.FromResult(smsToSend);
		}
	}
}
