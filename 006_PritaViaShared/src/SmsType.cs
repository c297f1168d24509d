using System.Linq;
using PritaVia.Base;

namespace PritaVia.Shared
{
	/// <summary>
	/// Direction of a text message as seen from the office.
	/// </summary>
	public enum SmsType
	{
		///<summary>A message sent from the office to a patient.</summary>
		Outgoing,
		///<summary>A message sent from a patient to the office.</summary>
		Incoming
	}
}
