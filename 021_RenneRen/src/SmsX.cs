using System;
using SQLite;

namespace RenneRen
{
    /// <summary>
    /// Stores a single SMS message that was received from a patient. The message could have been participated in Mass Text or Two Way SMS.
    /// </summary>
    [SQLite.Table("SmsIncomingX")]
    public class SmsIncomingX : SmsX
    {
        /// <summary>
        /// Nullable under a unique index. SQLite allows many NULLs in a unique column, so rows
        /// without a number do not collide.
        /// </summary>
        [Unique]
        [Indexed(Name = "SmsIncomingNum", Order = 1, Unique = true)]
        public long? SmsIncomingNum { get; set; }
    }

    /// <summary>
    /// Stores a single SMS message that was sent to the patient. The message could have been participated from Mass Text or Two Way SMS.
    /// </summary>
    [SQLite.Table("SmsOutgoingX")]
    public class SmsOutgoingX : SmsX
    {
        /// <summary>
        /// Same rule as SmsIncomingNum: several rows may hold NULL here.
        /// </summary>
        [Unique]
        [Indexed(Name = "SmsOutgoingNum", Order = 1, Unique = true)]
        public long? SmsOutgoingNum { get; set; }

        /// <summary>
        /// Enum:SmsSendStatus
        /// </summary>
        public SendStatus Status { get; set; }

        /// <summary>
        /// Enum:SmsSendType
        /// </summary>
        public SmsSendType SmsSendType { get; set; }
    }

    //Shared properties between SmsLog and SmsLogTwoWay.
    public abstract class SmsX : XamModel
    {
        /// <summary>
        /// Local auto-increment key, separate from SmsIncomingNum and SmsOutgoingNum.
        /// </summary>
        [PrimaryKey]
        [SQLite.AutoIncrement]
        public long SmsNum { get; set; }

        //Indexed Fields 

        [Indexed]
        /// <summary>
        /// We use the value "0" to indicate the SMS is a Mass Text so there is no FK
        /// </summary>
        public long PatNum { get; set; }

        [Indexed]
        /// <summary>
        /// We use the value 0 for HQ. Just like patients we are using the clincNum to share texts for the entire account.
        /// </summary>
        public long ClinicNum { get; set; }

        /// <summary>
        /// Indexed for faster lookup for ConversationNum to Messages. Needed for UnreadMessageCount
        /// </summary>
        [Indexed]
        public string PatPhoneNumber { get; set; }

        //Additional Fields

        public string Message { get; set; }

        //We cannot index a datetime field. It will not save to local database
        //Must store as ticks then convert back to datetime. 
        //https://stackoverflow.com/questions/37245986/sqlite-datetime-when-using-primary-keyauto-increment-results-in-primarykey-fiel
        [Ignore]
        public DateTime DateTimeMessage
        {
            // The ticks are read back without a Kind, so the result is always Unspecified. A Utc
            // or Local value loses its Kind on the round trip.
            get
            {
                // DateTimeMessageTicks of 0 gives DateTime.MinValue.
                return new DateTime(DateTimeMessageTicks);
            }
            set
            {
                this.DateTimeMessageTicks = value.Ticks;
            }
        }

        [Indexed]
        public long DateTimeMessageTicks { get; set; }

        [Indexed]
        public long ConversationItemNum { get; set; }
    }
}
