/*
 * Starts two-factor authentication for a clinic by email and mobile number, returning a string.
 */
using PritaVia.Base;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Common
{
	public interface ITwoFactorAuth : IInjectionWeb
	{
		Task<string> TwoFactorAuthentication(long clinicNum, string email, string mobileNumber);
	}
}
