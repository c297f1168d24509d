/*
 * Sends device calls to the web service through ProcessXamarin.ProcessOrThrowRequest. The two
 * IsDeviceAllowed methods check a device for a clinic. The older one takes a single unique ID and
 * returns a bool. The newer one takes both the current and the old unique ID and returns a
 * ValidationResultX. ClearPatientFromDevice sends only a device number and returns nothing.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen {
	public class MobileAppDeviceXsDto {
		public static async Task<bool> IsDeviceAllowed_19_1_1(string deviceName,string uniqueID,long clinicNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs",
				"IsDeviceAllowed_19_1_1",
				new object[] {
					deviceName,
					uniqueID,
					clinicNum,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}

		/// <summary>
		/// Both the current and the old unique ID are sent, so the server receives each of them.
		/// </summary>
		public static async Task<ValidationResultX> IsDeviceAllowed_19_2_1(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum) {			
			return await ProcessXamarin.ProcessOrThrowRequest<ValidationResultX>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs",
				"IsDeviceAllowed_19_2_1",
				new object[] {
					deviceName,
					uniqueIdCur,
					uniqueIdOld,
					clinicNum,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}

		/// <summary>
		/// The void request only waits for the server to respond; any error comes back as an
		/// exception.
		/// </summary>
		public static async Task ClearPatientFromDevice_19_2_1(long mobileAppDeviceNum) {			
			await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.MobileAppDeviceXs",
				"ClearPatientFromDevice_19_2_1",
				new object[] {
					mobileAppDeviceNum,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),true);
		}
	}
}
