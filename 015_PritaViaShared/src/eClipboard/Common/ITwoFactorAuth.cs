/*
 * One asynchronous two-factor call: clinic number, email and phone in, string out.
 */
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common {
	public interface ITwoFactorAuth:IInjectionWeb {
		Task<string> TwoFactorAuthentication(long clinicNum, string email, string mobileNumber);
	}
}
