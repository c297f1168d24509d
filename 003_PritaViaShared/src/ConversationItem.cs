using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using RenneRen;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using System;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	/// <summary>
	/// Represents the most recently sent or received message in a conversation of messages.
	/// This object is created by an algorithm that inserts / updates ConversationItem objects when new SMS messages arrive 
	/// and it is used to display the latest message from a patient and phone number in the conversation list view.  For example,
	/// if the phone receives a new SMS message, our algorithm will find the ConversationItem to insert/update and 
	/// set the value of RecentSmsNum to the message received.  
	/// </summary>
	[Table("ConversationItem")]
	public class ConversationItem : ExtendedBindableObject
	{
		/// <summary>
		/// Assigned by SQLite on insert; it stays 0 on an instance that has not been saved.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public long ConversationItemNum { get; set; }
		public bool IsRead
		{
			// Bindable properties raise change notifications so the conversation list refreshes
			// when they are set.
			get => GetBindableProperty(() => IsRead, false);
			set => SetBindableProperty(() => IsRead, value);
		}
		public string PatientName
		{
			get => GetBindableProperty(() => PatientName, null);
			set => SetBindableProperty(() => PatientName, value);
		}
		public long PatNum
		{
			get => GetBindableProperty(() => PatNum, 0);
			set => SetBindableProperty(() => PatNum, value);
		}
		/// <summary>
		/// PK to SmsOutgoingX or SmsIncomingX, but do not join.
		/// </summary>
		[Indexed]
		public long RecentSmsNum
		{
			get => GetBindableProperty(() => RecentSmsNum, 0);
			set => SetBindableProperty(() => RecentSmsNum, value);
		}
		/// <summary>
		/// Whether the RecentSmsNum field refers to a SmsOutgoingX or SmsIncomingX
		/// </summary>
		public SmsType RecentSmsType
		{
			get => GetBindableProperty(() => RecentSmsType, SmsType.Outgoing);
			set => SetBindableProperty(() => RecentSmsType, value);
		}
		/// <summary>
		/// Last Sms PK associated with this conversation, but it is not necessary that this SmsX exist in the database.  UpToDateSmsPk can be incremented
		/// when the app scrolls to the bottom of the message list view, thus UpToDateSmsNum PK is removed from the list of unread conversations. 
		/// </summary>
		[Indexed]
		public long UpToDateSmsNum
		{
			get => GetBindableProperty(() => UpToDateSmsNum, 0);
			set => SetBindableProperty(() => UpToDateSmsNum, value);
		}
		/// <summary>
		/// Whether the UpToDateSmsNum field refers to a SmsOutgoingX or SmsIncomingX
		/// </summary>
		public SmsType UpToDateSmsType
		{
			get => GetBindableProperty(() => UpToDateSmsType, SmsType.Outgoing);
			set => SetBindableProperty(() => UpToDateSmsType, value);
		}

		/// <summary>
		/// Denormalized field for SqlLite Property accessor because a DateTime object does not persist in SqlLite
		/// </summary>
		[Ignore]
		public DateTime TimeMostRecentMessage
		{
			get
			{
				// Ticks of 0 give DateTime.MinValue, which is what an item with no message time
				// yet reads as.
				return new DateTime(TimeMostRecentMessageTicks);
			}
			set
			{
				// Only the ticks are stored, and TimeMostRecentMessageTicks raises no notification
				// of its own, so the change is raised here under the DateTime property's name.
				TimeMostRecentMessageTicks = value.Ticks;
				RaisePropertyChanged(() => TimeMostRecentMessage);
			}
		}

		/// <summary>
		/// Stored and indexed so conversations can be sorted by time in SQL; setting it directly
		/// raises no property change.
		/// </summary>
		[Indexed]
		public long TimeMostRecentMessageTicks
		{
			get;
			set;
		}

		[Ignore]
		/// <summary>
		/// Determines if the conversation item has no pending messages and has no new messages other than the RecentSmsNum
		/// </summary>
		public bool IsUpToDate
		{
			get
			{
				//The latest SMS is always going to have an pk,
				//so in the event that they are both 0, there is definitely a problem.
				if (UpToDateSmsNum == 0)
				{
					// Even when RecentSmsNum is also 0 this returns false, so a conversation that
					// was never marked up to date always shows as unread.
					return false;
				}

				//An Incoming message is not up to date if the Outgoing message
				//is more recent.  Simiarly, an Outgoing message is not up to 
				//date if an Incoming message arrived after the outgoing message was sent.
				if (UpToDateSmsType != RecentSmsType)
				{
					return false;
				}
				//A messages may be outgoing and pending, in which case, its message pk will change
				//from 0 to some non-zero value, thus the UpToDateSms and RecentSmsNum pks won't
				//be in sync (at least) until the message is successfully saved to the database.  This is 
				//why we require that we track UpToDateSms type and RecentSmsNum type
				return UpToDateSmsNum == RecentSmsNum;
			}
		}

		/// <summary>
		/// The phone number of person who message is being sent or received while online.
		/// </summary>
		[Indexed]
		public string PhoneNumber { get; set; }

		[Ignore]
		public SmsX NewestMessage
		{
			// Not stored; it holds the loaded message object for display only.
			get => GetBindableProperty(() => NewestMessage, null);
			set => SetBindableProperty(() => NewestMessage, value);
		}

		[Ignore]
		/// <summary>
		/// Icon that indicates the conversation has new messages.
		/// </summary>
		public SvgImageSource NewMessageIcon { get => SvgImageSource.FromResource("PritaVia.Base.Resources.circle_solid.svg", Assembly.GetAssembly(typeof(ViewModelBase))); }

		/// <summary>
		/// This should not be used.  It is necessary for SQLLite.  Helper class MessageHelper can be used to insert / update
		/// instances of this class because it will ensure that the necessary properties are set.
		/// </summary>
		[Obsolete("DO NOT USE.", true)]
		public ConversationItem() { }

		/// <summary>
		/// The conversation pk, time and recent or up-to-date message fields keep their defaults
		/// until they are set after construction.
		/// </summary>
		public ConversationItem(string phoneNumber, long patNum, string fullPatName, bool isRead)
		{
			PhoneNumber = phoneNumber;
			PatNum = patNum;
			PatientName = fullPatName;
			IsRead = isRead;
		}

		/// <summary>
		/// Only patients will have a name attached.  Otherwise, fall back to a phone number.
		/// </summary>
		[Ignore]
		public string SenderName
		{
			// A null or empty patient name falls back to the phone number, which may itself be
			// null.
			get => string.IsNullOrEmpty(PatientName) ? PhoneNumber : PatientName;
		}
	}
}
