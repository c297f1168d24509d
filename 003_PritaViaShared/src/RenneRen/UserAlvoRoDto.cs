/*
 * Sends user, login and PIN calls to the remote UserAlvoRo service. Each method serializes a
 * XamarinRequest with the endpoint name, its arguments in order and the shared
 * PersistentProperties session values, then awaits ProcessXamarin.ProcessOrThrowRequest.
 * Credentials and PINs go into the argument array as passed, with no hashing or checking here, so
 * any validation outcome comes from the reply. Only SetPinForUser_19_2_1 discards its reply; the
 * others return a UserOdX, bool or long.
 */
using WeldaNex;
using PritaVia.Base;
using System.Threading.Tasks;

namespace RenneRen {
	public class UserAlvoRoDto {
		/// <summary>
		/// Looks up by user number alone, unlike the credential-based calls below that return the
		/// same UserOdX type.
		/// </summary>
		public async static Task<UserOdX> GetUserOdX_22_3_1(long userNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","GetUserOdX_22_3_1",new object[]{userNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(dtoString,false);
			
		}
	
		///<summary>Verifies username and password.  Then returns UserAlvoRo with user information, but only if a valid user.</summary>
		public async static Task<UserOdX> GetUserOdXValidateUserForCheckin_22_3_1(string username,string password) {
			// Username first, password second, the same order both Validate methods use. Swapping
			// the arguments swaps them in the request.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","GetUserOdXValidateUserForCheckin_22_3_1",new object[]{username,password}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(dtoString,false);
			
		}
	
		/// <summary>
		/// The result is the bool read from the reply; no PIN comparison happens on this side.
		/// </summary>
		public async static Task<bool> IsPinValid_19_2_1(string username,string pin) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","IsPinValid_19_2_1",new object[]{username,pin}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString,false);
			
		}
	
		public async static Task SetPinForUser_19_2_1(string username,string newPin) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","SetPinForUser_19_2_1",new object[]{username,newPin}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		/// <summary>
		/// Sends three values with the PIN last. Unlike SetPinForUser_19_2_1, it returns the
		/// UserOdX read from the reply.
		/// </summary>
		public async static Task<UserOdX> SetUserOdXClinicalPIN_22_3_1(string username,string password,string PIN) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","SetUserOdXClinicalPIN_22_3_1",new object[]{username,password,PIN}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(dtoString,false);
			
		}
	
		public async static Task<bool> ValidateUserForCheckin_19_2_1(string username,string password) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","ValidateUserForCheckin_19_2_1",new object[]{username,password}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString,false);
			
		}
	
		/// <summary>
		/// Takes the same two inputs as ValidateUserForCheckin_19_2_1 but reads the reply as a long
		/// instead of a bool.
		/// </summary>
		public async static Task<long> ValidateUserForMobileWeb_19_2_1(string username,string password) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.UserAlvoRo","ValidateUserForMobileWeb_19_2_1",new object[]{username,password}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<long>(dtoString,false);
			
		}
	
	}
}
