/*
 * Sends the check-in steps to the web service, each through ProcessXamarin.ProcessOrThrowRequest.
 * The first step looks up a patient's CheckinX by name, birthdate, appointment date and device
 * number. The second marks the appointment as in the waiting room and returns the sheets to fill
 * in. The third sends back the completed sheets and a patient image. Arguments go in the order the
 * server method expects, together with the credentials and compression flag from
 * PersistentProperties.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneRen {
	public class CheckinXsDto {
		public static async Task<CheckinX> GetCheckinForPatient_19_2_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.CheckinXs",
				"GetCheckinForPatient_19_2_1",
				new object[] {
					fName,
					lName,
					patBirthdate,
					aptDate,
					mobileAppDeviceNum,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// wasPatientPushed is sent along as the fourth argument; the returned list holds SheetX
		/// objects from the server.
		/// </summary>
		public static async Task<List<SheetX>> MarkPatientInWaitingRoom_19_2_1(long aptNum,long patNum,long mobileAppDeviceNum,bool wasPatientPushed) {
			return await ProcessXamarin.ProcessOrThrowRequest<List<SheetX>>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.CheckinXs",
				"MarkPatientInWaitingRoom_19_2_1",
				new object[] {
					aptNum,
					patNum,
					mobileAppDeviceNum,
					wasPatientPushed
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,				
				PersistentProperties.DoCompressDTO)));
		}

		/// <summary>
		/// isVoid is true, so the response text is ignored; awaiting the call only surfaces a
		/// server error as an exception.
		/// </summary>
		public static async Task SubmitCheckinInformation_19_2_1(long patNum,List<SheetX> listSheets,byte[] patientImage) {
			await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.CheckinXs",
				"SubmitCheckinInformation_19_2_1",
				new object[] {
					patNum,
					listSheets,
					patientImage,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),true);
		}

	}
}
