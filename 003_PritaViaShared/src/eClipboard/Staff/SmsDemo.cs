/*
 * Serves fixed, in-memory sample data for the ISms interface. The conversation list depends only
 * on the refresh time: an early date yields three canned conversations and a later one yields two
 * others. Lookup methods return empty lists. Sending stamps a random number on the message and
 * returns it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SmsDemo : ISms, IInjectionWeb, IInjection
	{

		#region ISms implementation

		/// <summary>
		/// Built anew on each read, so timestamps follow the current clock and callers can change
		/// the returned list without affecting later reads.
		/// </summary>
		private List<Tuple<string, SmsX>> _demoConversationList {
			get {
				// Get a conversation list to return for demo use
				var listTuple = new List<Tuple<string, SmsX>>();
				listTuple.Add(Tuple.Create("John Smith", (SmsX)new SmsIncomingX()
				{
					PatPhoneNumber = "123-456-7890",
					DateTimeMessage = DateTime.Now,
					SmsIncomingNum = 123,
					Message = "My teeth feel great!"
				}));
				listTuple.Add(Tuple.Create("", (SmsX)new SmsOutgoingX()
				{
					PatPhoneNumber = "999-999-9999",
					DateTimeMessage = DateTime.Now.AddDays(-2),
					SmsOutgoingNum = 321,
					Message = "Hope to see you again!"
				}));
				listTuple.Add(Tuple.Create("Billy Bob", (SmsX)new SmsIncomingX()
				{
					PatPhoneNumber = "111-111-1111",
					DateTimeMessage = DateTime.Now.AddDays(-10),
					SmsIncomingNum = 124,
					Message = "Can I schedule an appointment for later today?"
				}));
				return listTuple;
			}
		}

		/// <summary>
		/// Return a demo conversation list result
		/// </summary>
		public async Task<List<Tuple<string, SmsX>>> GetConversationListUpdated(DateTime timeLastRefreshed, long clinicNum)
		{
			// A year before 1880 acts as a never-refreshed marker. For example, DateTime.MinValue
			// (year 1) returns the three-entry list, while any later time returns the two outgoing
			// entries.
			if (timeLastRefreshed.Year < 1880) {
				return _demoConversationList;
			}
			// Compile a list to return for demo purposes
			var listTuple = new List<Tuple<string, SmsX>>();
			listTuple.Add(Tuple.Create("Frank Doe", (SmsX)new SmsOutgoingX()
			{
				PatPhoneNumber = "123-321-1231",
				DateTimeMessage = DateTime.Now,
				SmsOutgoingNum = 333,
				Message = "Just checking in on you."
			}));
			listTuple.Add(Tuple.Create("Jim Johnson", (SmsX)new SmsOutgoingX()
			{
				PatPhoneNumber = "555-555-5555",
				DateTimeMessage = DateTime.Now.AddDays(-4),
				SmsOutgoingNum = 332,
				Message = "I'm not sure if my message sent."
			}));
			return listTuple;
		}

		public async Task<List<PatientX>> GetMatchingPatsForPhone(string searchText, int limit)
		{
			return new List<PatientX>();
		}

		public async Task<List<SmsX>> GetMessagesForConversation(string phoneNumber, DateTime timeLowerBound, long clinicNum)
		{
			return new List<SmsX>();
		}

		public async Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK(List<long> listPks)
		{
			return new List<SmsOutgoingX>();
		}

		/// <summary>
		/// Send a demo text message
		/// </summary>
		public async Task<SmsOutgoingX> SendMessage(SmsOutgoingX smsToSend)
		{
			// Overwrites the caller's object in place with a random non-negative number from a new
			// Random and returns that same instance, so the number can repeat across calls.
			smsToSend.SmsOutgoingNum = new Random().Next();
			return smsToSend;
		}
		#endregion
	}
}
