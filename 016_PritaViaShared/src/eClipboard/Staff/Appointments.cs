/*
 * Forwards each calendar-page appointment request to the matching versioned DTO call and returns
 * its result unchanged, keeping no state of its own. Delete, move, save and create also pass the
 * current user number from PreferenceXamCache, so the server side receives who made the change.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class Appointments : IAppointments,IInjectionWeb
	{
		#region Implementation for ICal Page

		///<summary>If start or end time are the minimum/maximum possible values, determines default times based on clinic/practice settings.</summary>
		public async Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long aptViewNum) {
			// Passes the range, clinics and view straight through; any default-time handling for
			// minimum or maximum dates happens in the DTO call, not here.
			return await AppointmentModuleDataXsDto.GetAppointmentModuleDataXs_22_1_1(dateStart,dateEnd,listClinicNums,aptViewNum);
		}

		public async Task<Tuple<AppointmentX,PatientX>> GetAppt(long apptNum,long aptViewNum) {
			return await AppointmentXsDto.GetAppt_22_1_17(apptNum,aptViewNum);
		}
		public async Task DeleteAppt(long apptNum) {
			await AppointmentXsDto.DeleteAppt_21_3_1(apptNum,PreferenceXamCache.Inst.CurUserNum);
		}

		public async Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew) {
			return await AppointmentXsDto.MoveAppt_21_3_1(appt,newApptDateTime,opNumNew,PreferenceXamCache.Inst.CurUserNum);
		}

		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew,Dictionary<string,YNU> dictPromptResponses,bool isNewAppointment = false) {
			// The DTO takes isNewAppointment before dictPromptResponses, the reverse of this
			// method's parameter order.
			return await AppointmentXsDto.UpdateAppt_22_2_1(apptNew,PreferenceXamCache.Inst.CurUserNum,isNewAppointment,dictPromptResponses);
		}

		public async Task<AppointmentX> MakeNewAppt(PatientX pat,DateTime apptDateTime,long opNum,long clinicNum) {
			return await AppointmentXsDto.MakeNewAppt_19_3_1(PreferenceXamCache.Inst.CurUserNum,pat,apptDateTime,opNum,clinicNum);
		}
		#endregion
	}
}
