using System;
using System.Linq;
using SQLite;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;
using WeldaNex;
using System.Reflection;

namespace PritaVia.Shared {
	/// <summary>
	/// Local SQLite row for one texting conversation; bindable properties raise change
	/// notifications so list cells refresh when read state or newest message changes.
	/// </summary>
	[Table("ConversationItem")]
	public class ConversationItem:ExtendedBindableObject {
		#region Indexed Props
		///<Summary>Will be created later when instanciated from mobile server.  The mobile app itself will never set this prop.</Summary>
		[PrimaryKey,AutoIncrement]
		public long ConversationItemNum { get; set; }
		///<Summary>True if user has viewed this conversation, false if new messages that have not been viewed.</Summary>
		public bool IsRead {
			get { return GetBindableProperty(()=>IsRead); }
			set { SetBindableProperty(()=>IsRead,value); }
		}
		public string PatientName {
			get { return GetBindableProperty(()=>PatientName); }
			set { SetBindableProperty(()=>PatientName,value); }
		}
		public long PatNum {
			get { return GetBindableProperty(()=>PatNum); }
			set { SetBindableProperty(()=>PatNum,value); }
		}
		[Indexed]
		public long UpToDateSmsNum {
			get { return GetBindableProperty(()=>UpToDateSmsNum); }
			set { SetBindableProperty(()=>UpToDateSmsNum,value); }
		}
		public SmsType UpToDateSmsType {
			get { return GetBindableProperty(()=>UpToDateSmsType); }
			set { SetBindableProperty(()=>UpToDateSmsType,value); }
		}
		[Indexed]
		public string PhoneNumber { get; set; }
		#endregion

		/// <summary>
		/// Not stored; reads and writes go through TimeMostRecentMessageTicks, so setting this
		/// changes the stored column and also notifies the UI.
		/// </summary>
		[Ignore]
		public DateTime TimeMostRecentMessage {
			get {
				// A row with ticks of 0 yields DateTime.MinValue, and the Kind is always
				// Unspecified.
				return new DateTime(TimeMostRecentMessageTicks);
			}
			set {
				TimeMostRecentMessageTicks=value.Ticks;
				RaisePropertyChanged(() => TimeMostRecentMessage);
			}
		}
		
		/// <summary> The stored source of truth for what TimeMostRecentMessage is. Stored as ticks for faster performance and because .NET datetimes are unreliable through sqlite-net's internal process. </summary>
		[Indexed]
		public long TimeMostRecentMessageTicks { get; set; }

		/// <summary>
		/// Computed from stored fields, so it is never persisted and gives no change notification
		/// of its own.
		/// </summary>
		[Ignore]
		public bool IsUpToDate {
			get {
				//UpToDateSmsNum not set yet, IsUpToDate cannot be true and always needs to pull.
				if(UpToDateSmsNum==0) {
					// Zero means no message has been marked current yet, so a fresh conversation
					// always reports out of date.
					return false;
				}
				//We store another prop that is "RecentSmsType" we need to make sure the types match the recents.
				if(UpToDateSmsType!=RecentSmsType) {
					// Numbers alone are not enough because the same number can come from a
					// different SmsType, so both must match.
					return false;
				}
				//We are up to date if the "UpToDateSmsNum" AND UpToDateSmsType matches the most recent Sms that has been pulled for this conversation.
				return UpToDateSmsNum==RecentSmsNum;
			}
		}

		/// <summary>
		/// Held in memory only; after loading from the database it is unset until assigned.
		/// </summary>
		[Ignore]
		public SmsX NewestMessage {
			get { return GetBindableProperty(()=>NewestMessage); }
			set { SetBindableProperty(()=>NewestMessage,value); }
		}
		[Indexed]
		public long RecentSmsNum {
			get { return GetBindableProperty(()=>RecentSmsNum); }
			set { SetBindableProperty(()=>RecentSmsNum,value); }
		}
		public SmsType RecentSmsType {
			get { return GetBindableProperty(()=>RecentSmsType); }
			set { SetBindableProperty(()=>RecentSmsType,value); }
		}

		#region Helper Properties

		/// <summary>
		/// The resource is looked up in the assembly that defines ViewModelBase, not this one, so
		/// the image must stay embedded there.
		/// </summary>
		[Ignore]
		public ImageSource NewMessageIcon => ImageSource.FromResource("PritaVia.Base.Resources.bluedot_36pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
		
		/// <summary>
		/// Falls back to the phone number for unmatched senders; an empty name counts as missing.
		/// </summary>
		[Ignore]
		public string SenderName => (!string.IsNullOrEmpty(PatientName) ? PatientName : PhoneNumber);
		#endregion

		///<Summary>Sqlite needs an empty constructor.</Summary>
		[Obsolete("DO NOT USE.",true)]
		public ConversationItem() {
		}

		///<Summary>Used when converting SmsFromMobile to a conversation to add to the Db.</Summary>
		public ConversationItem(string phoneNumber,long patNum,string fullPatName,bool isRead) {
			PhoneNumber=phoneNumber;
			PatNum=patNum;
			PatientName=fullPatName;
			IsRead=isRead;
		}
	}
}
