/*
 * Sends user-credential calls to the web service through ProcessXamarin.ProcessOrThrowRequest.
 * Some calls check a PIN or set a new one for a username. The others check a username and password
 * for check-in or for mobile web. Each request carries the credentials and compression flag from
 * PersistentProperties, and any server error is thrown rather than returned.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen {
	public class UserAlvoRoDto {
		/// <summary>
		/// Returns the server's bool for whether the PIN matches this username.
		/// </summary>
		public static async Task<bool> IsPinValid_19_2_1(string username,string pin) {
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo",
				"IsPinValid_19_2_1",
				new object[] {
					username,
					pin
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}
		/// <summary>
		/// Sent as a void request: the response body is ignored, and failures come back as
		/// exceptions.
		/// </summary>
		public static async Task SetPinForUser_19_2_1(string username,string newPin) {
			await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo",
				"SetPinForUser_19_2_1",
				new object[] {
					username,
					newPin
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),true);
		}
		/// <summary>
		/// Returns the server's bool for whether the check-in login is accepted.
		/// </summary>
		public static async Task<bool> ValidateUserForCheckin_19_2_1(string username,string password) {
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo",
				"ValidateUserForCheckin_19_2_1",
				new object[] {
					username,
					password
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}

		/// <summary>
		/// Unlike the check-in check, this one returns a long from the server rather than a bool.
		/// </summary>
		public static async Task<long> ValidateUserForMobileWeb_19_2_1(string username,string password) {
			return await ProcessXamarin.ProcessOrThrowRequest<long>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo",
				"ValidateUserForMobileWeb_19_2_1",
				new object[] {
						username,
						password
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}
	}
}
