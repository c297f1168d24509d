using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Used for interracting with the appointment module data. Remotely gets the data, or grabs from the underlying caches.
	/// </summary>
	public class Appointments : IAppointments
	{
		/// <summary>
		/// Every write in this class passes the current user number to the server along with the
		/// change.
		/// </summary>
		public async Task DeleteAppt(long apptNum)
		{
			await AppointmentXsDto.DeleteAppt_21_3_1(apptNum, PreferenceXamCache.Inst.CurUserNum);
		}

		/// <summary>
		/// Get the apoointment module data for set region based on a date range and the list of cliniccs. 
		/// Returns a the module data for interraction between the server. 
		/// </summary>
		/// <param name="dateStart"></param>
		/// <param name="dateEnd"></param>
		/// <param name="listClinicNums"></param>
		/// <returns></returns>
		public async Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long aptViewNum)
		{
			// The DateTime in the result comes from the server along with the module data.
			return await AppointmentModuleDataXsDto.GetAppointmentModuleDataXs_22_1_1(dateStart, dateEnd, listClinicNums, aptViewNum);
		}

		/// <summary>
		/// Gets the supplied appointment from the server, and its relevant data for the current patient.
		/// </summary>
		/// <param name="apptNum"></param>
		/// <param name="aptViewNum"></param>
		/// <returns></returns>
		public async Task<Tuple<AppointmentX, PatientX>> GetAppt(long apptNum, long aptViewNum)
		{
			return await AppointmentXsDto.GetAppt_22_1_17(apptNum, aptViewNum);
		}

		public async Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew)
		{
			return await AppointmentXsDto.MoveAppt_21_3_1(appt, newApptDateTime, opNumNew, PreferenceXamCache.Inst.CurUserNum);
		}

		/// <summary>
		/// isNewAppointment tells the server to insert the appointment instead of updating it.
		/// dictPromptResponses carries the user's answers to the server's prompts.
		/// </summary>
		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew, Dictionary<string, YNU> dictPromptResponses, bool isNewAppointment = false)
		{
			return await AppointmentXsDto.UpdateAppt_22_2_1(apptNew, PreferenceXamCache.Inst.CurUserNum, isNewAppointment, dictPromptResponses);
		}

		public async Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum)
		{
			return await AppointmentXsDto.MakeNewAppt_19_3_1(PreferenceXamCache.Inst.CurUserNum, pat, apptDateTime, opNum, clinicNum);
		}

		public async Task<List<AppointmentX>> GetTodaysApptsForProvider(long provNum)
		{
			return await AppointmentXsDto.GetTodaysApptsForProvider_22_3_1(provNum);
		}
	}
}
