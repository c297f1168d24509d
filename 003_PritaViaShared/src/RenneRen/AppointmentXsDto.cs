using System;
using System.Collections.Generic; 
using System.Threading.Tasks; 
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	/// <summary>
	/// Each wrapper serializes its arguments before the first await. Changes a caller makes to a
	/// passed object after the call never reach the service. Versioned variants live side by side,
	/// and each posts its own method name string.
	/// </summary>
	public class AppointmentXsDto {
		///<summary>Deletes appointment.  Returns bool if successful.  Can only delete if appointment is part of practice. Previously was part of AppointmentModuleDataXsDto.  Since 21.2 checks appt.ClinicNum to validate the user has permission to delete the appt.</summary>    
		public static async Task DeleteAppt_19_3_1(long apptNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","DeleteAppt_19_3_1",new object[]{apptNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			// The reply is discarded. A caller learns of a failure only if the awaited task
			// faults.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}
		
		///<summary>Before deleting the appointment it will check to see if scheduling prompts need to be created.  The scheduler that is passed in will be used when making the recall appointment.</summary>
		public static async Task DeleteAppt_21_3_1(long apptNum,long userNumCur){
			// Same request as _19_3_1 except for the method name and userNumCur, which is appended
			// after apptNum.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","DeleteAppt_21_3_1",new object[]{apptNum,userNumCur},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,doIgnoreResult:true);
		}
		
		///<summary>Gets upcoming appointments for the patient.  Used in the PinBoard to show appointment alerts.</summary>
		public static async Task<List<AppointmentX>> GetAppointmentsForPatient_19_1_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","GetAppointmentsForPatient_19_1_1",new object[]{fName,lName,patBirthdate,aptDate},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<AppointmentX>>(dtoString);
		}

		///<summary>Throws exceptions.  Gets and returns the appt and patient X based on the corresponding AptNum.</summary>
		public static async Task<Tuple<AppointmentX,PatientX>> GetAppt_19_3_1(long apptNum){
			// The patient comes back in the same reply as the appointment, so the two are read
			// together in one round trip.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","GetAppt_19_3_1",new object[]{apptNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<AppointmentX,PatientX>>(dtoString);
		}
		
		///<summary>Throws exceptions.  Gets and returns the the appt and patient X based on the specific appointment and view.</summary>
		public static async Task<Tuple<AppointmentX,PatientX>> GetAppt_22_1_17(long apptNum,long apptViewNum){
			// apptViewNum follows apptNum, and the rest of the request matches _19_3_1 apart from
			// the method name.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","GetAppt_22_1_17",new object[]{apptNum,apptViewNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<AppointmentX,PatientX>>(dtoString);
		}
		
		///<summary>Gets today's appointments for the provider passed in. Used for the provider dropdown menu in tasklist.</summary>
		public static async Task<List<AppointmentX>> GetTodaysApptsForProvider_22_3_1(long provNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","GetTodaysApptsForProvider_22_3_1",new object[]{provNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<AppointmentX>>(dtoString);
		}


		///<summary>Throws exceptions. Creates and saves a new appointment. userNumCur is used to Log changes to appointments if the userNum(or provider) has changed since appointment creation. DateTime aptDateTime is the time (hour, minutes, and sec) of the appointment, the date is stored in the PatientNote.AppointmentModuleDate.</summary>
		public static async Task<AppointmentX> MakeNewAppt_19_3_1(long userNumCur,PatientX pat,DateTime apptDateTime,long opNum,long clinicNum){
			// The whole PatientX is serialized into the request, so every field it holds at call
			// time is sent.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","MakeNewAppt_19_3_1",new object[]{userNumCur,pat,apptDateTime,opNum,clinicNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Returns 'ArrivedStatus' of a Waiting Room Entry. When true, entry is marked as 'Arrived'.</summary>
		public static async Task<bool> MarkPatientInWaitingRoom_19_1_1(long aptNum){
			// Posts to the AppointmentXs service and returns a bool. CheckinXsDto has a method of
			// the same name on CheckinXs that takes more arguments and returns sheets, so pick by
			// class, not by name.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","MarkPatientInWaitingRoom_19_1_1",new object[]{aptNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString);
		}

		///<summary>Throws exceptions.  Moves an appointment to a new datetime and optionally to a new op.  Returns the new appointment.</summary>
		public static async Task<AppointmentX> MoveAppt_19_3_1(AppointmentX appt,DateTime newApptDateTime,long opNumNew){
			// Nothing here writes back into appt. The moved appointment is a separate object built
			// from the reply, so callers must use the returned value.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","MoveAppt_19_3_1",new object[]{appt,newApptDateTime,opNumNew},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Throws exceptions.  Moves an appointment to a new datetime and optionally to a new opNum.  userNumCur is used to Log changes to appointments if the userNum(or provider) has changed since appointment creation.  Returns the new appointment.</summary>
		public static async Task<AppointmentX> MoveAppt_21_3_1(AppointmentX appt,DateTime newApptDateTime,long opNumNew,long userNumCur){
			// Same as _19_3_1 with userNumCur appended last. The first three arguments keep their
			// positions.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","MoveAppt_21_3_1",new object[]{appt,newApptDateTime,opNumNew,userNumCur},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Throws exceptions.  Updates appointment to DB.  Returns appointment X filled with changes from DB fill (example:recall sync).  Previously was part of AppointmentModuleDataXsDto.  MeldaRelWeb must return an appointment with a clinicNum of the user makings changes to an appointment. Clinic users are restricted from making appointment changes to other clinics and will see read-only messages instead.</summary>
		public static async Task<AppointmentX> UpdateAppt_19_3_1(AppointmentX apptNew){
			// apptNew is not updated in place. Values the service fills in appear only on the
			// returned appointment.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","UpdateAppt_19_3_1",new object[]{apptNew},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Updates an appointment. userNumCur is used to Log changes to appointments if the userNum(or provider) has changed since appointment creation.</summary>
		public static async Task<AppointmentX> UpdateAppt_21_3_1(AppointmentX apptNew,long userNumCur){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","UpdateAppt_21_3_1",new object[]{apptNew,userNumCur},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Updates an appointment. isNewAppointment is used to determine whether the appt is being created when the online scheduling apiMiddleTier method is running or when an appointment already present is updated. Pair function with _22_2_1 to utilize prompts as well.</summary>
		public static async Task<AppointmentX> UpdateAppt_21_3_30(AppointmentX apptNew,long userNumCur,bool isNewAppointment){
			// isNewAppointment is appended after userNumCur. The first two arguments match the
			// _21_3_1 request.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","UpdateAppt_21_3_30",new object[]{apptNew,userNumCur,isNewAppointment},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
		
		///<summary>Updates an appointment. isNewAppointment is used to determine whether the appt is being created when the online scheduling apiMiddleTier method is running or when an appointment already present is updated. Pair function with _22_2_1 to utilize prompts as well.</summary>
		public static async Task<AppointmentX> UpdateAppt_22_2_1(AppointmentX apptNew,long userNumCur,bool isNewAppointment,Dictionary<string,YNU> dictPromptResponses){
			// dictPromptResponses goes last, so the first three arguments keep the positions they
			// have in the _21_3_30 request.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentXs","UpdateAppt_22_2_1",new object[]{apptNew,userNumCur,isNewAppointment,dictPromptResponses},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(dtoString);
		}
	
	}
}
