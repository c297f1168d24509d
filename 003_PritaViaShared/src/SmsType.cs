/*
 * Gives the direction of a text message, with fixed values so that stored numbers stay stable: 0
 * for outgoing and 1 for incoming.
 */
namespace PritaVia.Shared
{
	public enum SmsType {Outgoing=0,Incoming=1}
}
