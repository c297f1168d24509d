/*
 * Implements ITwoFactorAuth by awaiting CheckinXsDto.DoTwoFactorAuthentication_21_2_1 with the
 * clinic, email and mobile number, and returns its string.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{

	public class TwoFactorAuth:ITwoFactorAuth,IInjectionWeb,IInjection {
		public async Task<String> TwoFactorAuthentication(long clinicNum,string email,string mobileNumber) {
			return await CheckinXsDto.DoTwoFactorAuthentication_21_2_1(clinicNum,email,mobileNumber);
		}
	}
}
