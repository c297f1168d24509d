/*
 * Forwards mobile-device calls to a remote service. Each static method puts its arguments, in
 * order, into a XamarinRequest that names the server class and method. It serializes that request
 * with XamConvert and awaits ProcessXamarin.ProcessOrThrowRequest. Every request also carries the
 * shared PersistentProperties values, which are read each time a request is built. Calls with no
 * result pass true and discard a string reply; calls with a result pass false.
 */
using PritaVia.Base;
using WeldaNex;
using System;
using System.Collections.Concurrent;

namespace RenneRen {
	public class MobileAppDeviceXsDto {
		///<summary>Allows a user to clear the patient from a mobile app</summary>
		public async static System.Threading.Tasks.Task ClearPatientFromDevice_19_2_1(long mobileAppDeviceNum) {
			// The method name is sent as a string literal, so renaming the C# method leaves the
			// request unchanged. Editing the literal or the server class name sends the call to a
			// different endpoint, and this holds for every method here.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","ClearPatientFromDevice_19_2_1",new object[]{mobileAppDeviceNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		/// <summary>
		/// Values are serialized in array order. For example, ("Tab", "abc", 3) goes out as {"Tab",
		/// "abc", 3}, so reordering the array changes which value sits in which position.
		/// </summary>
		public async static System.Threading.Tasks.Task<bool> IsDeviceAllowed_19_1_1(string deviceName,string uniqueID,long clinicNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","IsDeviceAllowed_19_1_1",new object[]{deviceName,uniqueID,clinicNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString,false);
			
		}
	
		/// <summary>
		/// Unlike the 19_1_1 variant, this one also sends the previous unique ID after the current
		/// one. It reads the reply as a ValidationResultX instead of a bool.
		/// </summary>
		public async static System.Threading.Tasks.Task<ValidationResultX> IsDeviceAllowed_19_2_1(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","IsDeviceAllowed_19_2_1",new object[]{deviceName,uniqueIdCur,uniqueIdOld,clinicNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<ValidationResultX>(dtoString,false);
			
		}
	
		/// <summary>
		/// Adds isBYOD as a fifth value after clinicNum and is otherwise built like the 19_2_1
		/// variant. The endpoint is picked only by the suffix in the name literal.
		/// </summary>
		public async static System.Threading.Tasks.Task<ValidationResultX> IsDeviceAllowed_21_2_1(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum,bool isBYOD) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","IsDeviceAllowed_21_2_1",new object[]{deviceName,uniqueIdCur,uniqueIdOld,clinicNum,isBYOD}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<ValidationResultX>(dtoString,false);
			
		}
	
		/// <summary>
		/// Identifies the device by its string unique ID, whereas ClearPatientFromDevice and
		/// SetPatientFromDevice take the numeric device key. pageName is placed in the array as is
		/// and serialized with the rest.
		/// </summary>
		public async static System.Threading.Tasks.Task SetPageFromDevice_21_4_1(string mobileAppDeviceUniqueID,MADPageX pageName) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","SetPageFromDevice_21_4_1",new object[]{mobileAppDeviceUniqueID,pageName}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		///<summary>Marks the provided patient as being used on the provided mobile app.</summary>
		public async static System.Threading.Tasks.Task SetPatientFromDevice_19_4_1(long mobileAppDeviceNum,long patNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","SetPatientFromDevice_19_4_1",new object[]{mobileAppDeviceNum,patNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		/// <summary>
		/// Also keyed by a string device ID. There is no try/catch here, so anything
		/// ProcessOrThrowRequest throws reaches the caller.
		/// </summary>
		public async static System.Threading.Tasks.Task SetUserLoggedIn_22_3_1(string mobileAppDeviceID,long userNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","SetUserLoggedIn_22_3_1",new object[]{mobileAppDeviceID,userNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		/// <summary>
		/// Sends the same four values in the same order as IsDeviceAllowed_19_2_1, but to the
		/// UpdateDeviceName endpoint, and reads a bool.
		/// </summary>
		public async static System.Threading.Tasks.Task<bool> UpdateDeviceName_22_2_52(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs","UpdateDeviceName_22_2_52",new object[]{deviceName,uniqueIdCur,uniqueIdOld,clinicNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString,false);
			
		}
	
	}
}
