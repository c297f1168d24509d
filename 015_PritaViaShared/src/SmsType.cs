/*
 * Marks a text message's direction; Outgoing, value zero, is the default.
 */
namespace PritaVia.Shared {
	public enum SmsType {
		Outgoing,
		Incoming
	}
}
