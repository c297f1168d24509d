/*
 * Forwards staff appointment operations to static DTO calls and returns their results unchanged.
 * Calls that change an appointment also pass the current user number from PreferenceXamCache.Inst,
 * while the two read calls do not. The class holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff {
	public class Appointments : IAppointments, IInjectionWeb, IInjection {
		public async Task DeleteAppt(long apptNum) {
			// The user number is read at call time, so the deletion goes to whichever user is
			// current then.
			await AppointmentXsDto.DeleteAppt_21_3_1(apptNum, PreferenceXamCache.Inst.CurUserNum);
		}

		public async Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long aptViewNum) {
			return await AppointmentModuleDataXsDto.GetAppointmentModuleDataXs_22_1_1(dateStart,dateEnd,listClinicNums,aptViewNum);
		}

		public async Task<Tuple<AppointmentX,PatientX>> GetAppt(long apptNum,long aptViewNum) {
			return await AppointmentXsDto.GetAppt_22_1_17(apptNum,aptViewNum);
		}

		public async Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew) { 
			return await AppointmentXsDto.MoveAppt_21_3_1(appt,newApptDateTime,opNumNew,PreferenceXamCache.Inst.CurUserNum);
		}

		/// <summary>
		/// isNewAppointment defaults to false, so callers saving an existing appointment may omit
		/// it.
		/// </summary>
		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew,bool isNewAppointment=false) {
			return await AppointmentXsDto.UpdateAppt_21_3_30(apptNew,PreferenceXamCache.Inst.CurUserNum,isNewAppointment);
		}

		public async Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime,long opNum,long clinicNum) {
			// Unlike the other DTO calls, this one takes the user number as its first argument.
			return await AppointmentXsDto.MakeNewAppt_19_3_1(PreferenceXamCache.Inst.CurUserNum,pat,apptDateTime,opNum,clinicNum);
		}
	}
}
