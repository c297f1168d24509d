using System;
using System.Collections.Generic; 
using System.Threading.Tasks; 
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	/// <summary>
	/// Every check-in call posts to the CheckinXs service with the login values read from
	/// PersistentProperties at call time.
	/// </summary>
	public class CheckinXsDto {
		///<summary>Called when the user attempts to check in to start the 2FA process by either texting or emailing the user a code.</summary>
		public static async Task<string> DoTwoFactorAuthentication_21_2_1(long clinicNum, string email,string wirelessPhone) {
			// The returned string is passed straight back from the service. Nothing here checks or
			// parses it.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","DoTwoFactorAuthentication_21_2_1",new object[]{clinicNum,email,wirelessPhone},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString);
		}
		
		///<summary>Gets patient.  Throws exception if patient not found or lName/fName/patBirthdate combination does not exist.  Gets raw representation of multiple objects that were asked for and stores them in an object of type 'CheckinX'.  Uses private functions, GetApptChecinForPat(), and GetAllSheetsForAppt() to populate the checkin object.  Only used by mobile check-in.</summary>
		public static async Task<CheckinX> GetCheckinForPatient_19_2_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum){
			// Same arguments as _19_3_1. The two requests differ only in the method name string.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetCheckinForPatient_19_2_1",new object[]{fName,lName,patBirthdate,aptDate,mobileAppDeviceNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(dtoString); 
		}
		
		///<summary>Gets patient.  Throws exception if patient not found or lName/fName/patBirthdate combination does not exist.  Gets raw representation of multiple objects that were asked for and stores them in an object of type 'CheckinX'.  Uses private functions, GetApptChecinForPat(), and GetAllSheetsForAppt() to populate the checkin object.  Only used by mobile check-in.</summary>
		public static async Task<CheckinX> GetCheckinForPatient_19_3_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetCheckinForPatient_19_3_1",new object[]{fName,lName,patBirthdate,aptDate,mobileAppDeviceNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(dtoString);
		}

    ///<summary>The patNum is passed in to focus this function on checkin by a mobile device (cell phone).  This function is only called in one spot (CheckInModule).  This function is kind of weird for a few reasons: 1.) it only works when there is an appointment for TODAY.  2.) It only works if the appointment is assigned to the focused-on op, and important op setups like IsNewPatApptOP are disregarded. Throws exception if patient not found or lName/fName/patBirthdate combination does not exist.  Gets raw representation of multiple objects that were asked for and stores them in an object of type 'CheckinX'.  Checks for distinctions between fName and preferred name and at the same time, then works with an appt of that specific patient or its relationship.  Uses private functions, GetApptCheckinForPat(), and GetAllSheetsForAppt() to populate the checkin object.  Only used by mobile check-in.</summary>
		public static async Task<CheckinX> GetCheckinForPatient_21_4_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate,long mobileAppDeviceNum,long patNum){
			// patNum is appended after mobileAppDeviceNum. The first five arguments match the
			// _19_2_1 and _19_3_1 requests.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetCheckinForPatient_21_4_1",new object[]{fName,lName,patBirthdate,aptDate,mobileAppDeviceNum,patNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(dtoString);
		}
		
		///<summary>Gets patient.  Throws exception if patient not found or lName/fName/patBirthdate combination does not exist.  The returned list will include all sheets that are in need of sign/initial.  Only used by BYOD (mobile check-in).</summary>
		public static async Task<CheckinX> GetCheckinForPatientBYOD_20_3_1(long patNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetCheckinForPatientBYOD_20_3_1",new object[]{patNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(dtoString);
		}
		
		///<summary>Gets patient.  Throws exception if patient not found or lName/fName/patBirthdate combination does not exist.  The returned list will include all sheets that are in need of sign/initial.  Only used by BYOD (mobile check-in).</summary>
		public static async Task<CheckinX> GetCheckinForPatientBYOD_21_2_1(long patNum,long mobileAppDeviceNum){
			// mobileAppDeviceNum is appended after patNum. Otherwise this matches the _20_3_1
			// request.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetCheckinForPatientBYOD_21_2_1",new object[]{patNum,mobileAppDeviceNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<CheckinX>(dtoString);
		}
		
		///<summary>Returns the sheets for the appointment and patient.</summary>
		public static async Task<List<SheetX>> GetSheetsForKiosk_22_2_0(long aptNum,long patNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","GetSheetsForKiosk_22_2_0",new object[]{aptNum,patNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<SheetX>>(dtoString);
		}
		
		///<summary>Returns any new or updated sheets for the patient.  New sheets are inserted into DB. Only used by mobile check-in.</summary>
		public static async Task<List<SheetX>> MarkPatientInWaitingRoom_19_2_1(long aptNum,long patNum,long mobileAppDeviceNum,bool wasPatientPushed){
			// Not the same call as AppointmentXsDto.MarkPatientInWaitingRoom_19_1_1. This one goes
			// to CheckinXs, takes the patient and device, and returns sheets instead of a bool.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","MarkPatientInWaitingRoom_19_2_1",new object[]{aptNum,patNum,mobileAppDeviceNum,wasPatientPushed},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<SheetX>>(dtoString);
		}
		
		///<summary>Saves the passed in checkin information.  Loops through all sheets to set HasChanges property.  If HasChanges is true, this function will call SheetX.UpdateSheet() to take care of updating or inserting the incoming sheets.  sheets should all have is filled at this point (call SheetX.FillSheet() ).  This function no longer checks to see if the sheet is part of the practice (PatNum of sheet is the same patNum passed in) because that should be checked where available fields are fetched for the patient (such as GetCheckinForPatient()).  If we need to add support later so that agents can see and sign other patient's sheets, we will have to add some authentication to see if the agent has access to that patient's sheets. Only used by mobile check-in.</summary>
		public static async Task SubmitCheckinInformation_19_2_1(long patNum,List<SheetX> listSheets,byte[] patientImage){
			// patientImage is one of the serialized arguments, so its full byte content goes into
			// the same request string as the sheets. Request size grows with the image.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","SubmitCheckinInformation_19_2_1",new object[]{patNum,listSheets,patientImage}, PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			// The reply is discarded. Only a faulted task tells the caller the submit failed.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}

		///<summary>Saves the passed in checkin information.  Loops through all sheets to set HasChanges property.  If HasChanges is true, this function will call SheetX.UpdateSheet() to take care of updating or inserting the incoming sheets.  sheets should all have is filled at this point (call SheetX.FillSheet() ).  This function no longer checks to see if the sheet is part of the practice (PatNum of sheet is the same patNum passed in) because that should be checked where available fields are fetched for the patient (such as GetCheckinForPatient()).  If we need to add support later so that agents can see and sign other patient's sheets, we will have to add some authentication to see if the agent has access to that patient's sheets.  Updates quickfills the users have entered on the checkin sign in forms to TreatPlan.Heading field as well. Only used by mobile check-in.</summary>
		public static async Task SubmitCheckinInformation_20_4_1(long patNum,List<SheetX> listSheets,byte[] patientImage,List<TreatmentPlanX> listTreatPlans){
			// listTreatPlans is appended last, and the first three arguments keep their _19_2_1
			// positions.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","SubmitCheckinInformation_20_4_1",new object[]{patNum,listSheets,patientImage,listTreatPlans},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}

		///<summary>Saves the passed in checkin information.  Loops through all sheets to set HasChanges property.  If HasChanges is true, this function will call SheetX.UpdateSheet() to take care of updating or inserting the incoming sheets.  sheets should all have is filled at this point (call SheetX.FillSheet() ).  This function no longer checks to see if the sheet is part of the practice (PatNum of sheet is the same patNum passed in) because that should be checked where available fields are fetched for the patient (such as GetCheckinForPatient()).  If we need to add support later so that agents can see and sign other patient's sheets, we will have to add some authentication to see if the agent has access to that patient's sheets.  Updates quickfills the users have entered on the checkin sign in forms to TreatPlan.Heading field as well.  Appends the listImageCaptures to their associated document records. Only used by mobile check-in.</summary>
		public static async Task SubmitCheckinInformation_21_2_1(long patNum,List<SheetX> listSheets,byte[] patientImage,List<TreatmentPlanX> listTreatPlans,List<ImageCaptureX> listImageCaptures){
			// listImageCaptures is appended after listTreatPlans. Each newer submit variant only
			// adds arguments at the end.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","SubmitCheckinInformation_21_2_1",new object[]{patNum,listSheets,patientImage,listTreatPlans,listImageCaptures},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}
		
		///<summary>Saves the passed in checkin information.  Loops through all sheets to set HasChanges property.  If HasChanges is true, this function will call SheetX.UpdateSheet() to take care of updating or inserting the incoming sheets.  sheets should all have is filled at this point (call SheetX.FillSheet() ).  This function no longer checks to see if the sheet is part of the practice (PatNum of sheet is the same patNum passed in) because that should be checked where available fields are fetched for the patient (such as GetCheckinForPatient()).  If we need to add support later so that agents can see and sign other patient's sheets, we will have to add some authentication to see if the agent has access to that patient's sheets.  Updates quickfills the users have entered on the checkin sign in forms to TreatPlan.Heading field as well.  Appends the listImageCaptures to their associated document records.  Inserts any payments the user made to process prior to checkin. Only used by mobile check-in.</summary>
		public static async Task SubmitCheckinInformation_21_3_1(long patNum,List<SheetX> listSheets,byte[] patientImage,List<TreatmentPlanX> listTreatPlans,List<ImageCaptureX> listImageCaptures,List<PaymentPlanX> listPayPlans){
			// listPayPlans is appended last. The first five arguments match the _21_2_1 request in
			// the same order.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.CheckinXs","SubmitCheckinInformation_21_3_1",new object[]{patNum,listSheets,patientImage,listTreatPlans,listImageCaptures,listPayPlans},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}
	}
}
