/*
 * Requests the server steps of patient check-in: two-factor authentication, finding a patient's
 * check-in record, marking the patient in the waiting room, and submitting completed sheets with
 * an image and growing sets of plan lists. Each method serializes one XamarinRequest with its
 * arguments and the PersistentProperties login values, then awaits ProcessOrThrowRequest. The
 * submit calls pass true as a second argument and discard their string reply; the others return a
 * typed value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen
{
	/// <summary>
	/// All calls target "MeldaRelWebCore.CheckinXs". Several share a name and differ only by suffix;
	/// where their arguments are the same, the requests differ only in the method name.
	/// </summary>
	public class CheckinXsDto
    {
        #region 2FA
		public static async Task<string> DoTwoFactorAuthentication_21_2_1(long clinicNum,string email,string wirelessPhone) {
			// Sends clinicNum, email and wirelessPhone in that order and returns the reply as a
			// string.
			return await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(DoTwoFactorAuthentication_21_2_1),
					  new object[] { clinicNum, email, wirelessPhone },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}
		#endregion 2FA

		/// <summary>
		/// Identifies the patient by name and birthdate plus the appointment date and
		/// mobileAppDeviceNum, and returns one CheckinX.
		/// </summary>
		public static async Task<CheckinX> GetCheckinForPatient_19_2_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(GetCheckinForPatient_19_2_1),
					  new object[] { fName,lName,patBirthdate,aptDate,mobileAppDeviceNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// Supports 19.3 and above.
		/// </summary>
		public static async Task<CheckinX> GetCheckinForPatient_19_3_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum) {
			// The arguments and result type are identical to GetCheckinForPatient_19_2_1; only the
			// method name sent through nameof differs.
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(GetCheckinForPatient_19_3_1),
					  new object[] { fName,lName,patBirthdate,aptDate,mobileAppDeviceNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		//Supports 20.3 and higher. We split support because the message goes from 19.3 to 21.4 and then there is no 20.3 version of this method.
		public static async Task<CheckinX> GetCheckinForPatient_21_4_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum,long patNum) {
			// Sends the five values of GetCheckinForPatient_19_3_1 and appends patNum as a sixth.
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(GetCheckinForPatient_21_4_1),
					  new object[] { fName,lName,patBirthdate,aptDate,mobileAppDeviceNum,patNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// Looks up the check-in by patient number alone instead of by name and birthdate.
		/// </summary>
		public static async Task<CheckinX> GetCheckinForPatientBYOD_20_3_1(long patNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(GetCheckinForPatientBYOD_20_3_1),
					  new object[] { patNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// Sends the same request as GetCheckinForPatientBYOD_20_3_1 with mobileAppDeviceNum added
		/// after patNum.
		/// </summary>
		public static async Task<CheckinX> GetCheckinForPatientBYOD_21_2_1(long patNum,long mobileAppDeviceNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(GetCheckinForPatientBYOD_21_2_1),
					  new object[] { patNum,mobileAppDeviceNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// Unlike AppointmentXsDto.MarkPatientInWaitingRoom_19_1_1, which returns a bool, this
		/// returns a list of SheetX. It also sends patNum, the device number and wasPatientPushed
		/// after aptNum.
		/// </summary>
		public static async Task<List<SheetX>> MarkPatientInWaitingRoom_19_2_1(long aptNum,long patNum,long mobileAppDeviceNum,
			bool wasPatientPushed)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<List<SheetX>>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(MarkPatientInWaitingRoom_19_2_1),
					  new object[] { aptNum,patNum,mobileAppDeviceNum,wasPatientPushed },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// The sheet list and image bytes are serialized into the request together with patNum, so
		/// a larger image makes a larger request. No value is returned to the caller.
		/// </summary>
		public static async Task SubmitCheckinInformation_19_2_1(long patNum,List<SheetX> listSheets,byte[] patientImage) {
			await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(SubmitCheckinInformation_19_2_1),
					  new object[] { patNum,listSheets,patientImage },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  ),
			  true
		  );
		}

		/// <summary>
		/// Sends the same request as SubmitCheckinInformation_19_2_1 with the treatment plan list
		/// added as a fourth value.
		/// </summary>
		public static async Task SubmitCheckinInformation_20_4_1(long patNum,List<SheetX> listSheets,byte[] patientImage, List<TreatmentPlanX> listTreatPlans) {
			await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(SubmitCheckinInformation_20_4_1),
					  new object[] { patNum,listSheets,patientImage,listTreatPlans },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  ),
			  true
		  );
		}

		//Supports 20.4, 21.2, 21.3
		public static async Task SubmitCheckinInformation_21_2_1(long patNum,List<SheetX> listSheets,
			byte[] patientImage,List<TreatmentPlanX> listTreatPlans,List<ImageCaptureX> listImageCaptures) {
			// Adds listImageCaptures as a fifth value after the treatment plans.
			await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(SubmitCheckinInformation_21_2_1),
					  new object[] { patNum,listSheets,patientImage,listTreatPlans,listImageCaptures },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  ),
			  true
		  );
		}

		//Supports 20.4, 21.2, 21.3
		public static async Task SubmitCheckinInformation_21_3_1(long patNum,List<SheetX> listSheets,
			byte[] patientImage,List<TreatmentPlanX> listTreatPlans,List<ImageCaptureX> listImageCaptures,List<PaymentPlanX> listPayPlans) {
			// Adds payment plans as a sixth value. Each submit version's array is the previous
			// version's array plus one trailing list, so 19_2_1 sends three values and this one
			// sends six.
			await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.CheckinXs",
					  nameof(SubmitCheckinInformation_21_3_1),
					  new object[] { patNum,listSheets,patientImage,listTreatPlans,listImageCaptures,listPayPlans },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  ),
			  true
		  );
		}
	}
}
