/*
 * SQLite-mapped text message rows. A shared abstract base holds the indexed patient, phone and
 * time columns. Incoming and outgoing messages each get their own table keyed by their own number,
 * and outgoing rows also store a send status.
 */
using System;
using SQLite;

namespace RenneRen
{
    public abstract class SmsX : XamModel
    {
        [Indexed]
        public long PatNum { get; set; }
        [Indexed]
        public string PatPhoneNumber { get; set; }
        public string Message { get; set; }
        [Indexed]
        public DateTime DateTimeMessage { get; set; }
    }

    [Table("SmsIncomingX")]
    public class SmsIncomingX : SmsX
    {
        [PrimaryKey]
        public long SmsIncomingNum { get; set; }
    }

    [Table("SmsOutgoingX")]
    public class SmsOutgoingX : SmsX
    {
        [PrimaryKey]
        public long SmsOutgoingNum { get; set; }
        public SendStatus Status { get; set; }
    }
}
