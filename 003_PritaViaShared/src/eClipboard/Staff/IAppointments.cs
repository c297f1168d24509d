/*
 * Reads appointments by date range, clinic list and view, and reads one appointment together with
 * its patient. It also creates, moves, saves and deletes appointments and lists a provider's
 * appointments for today.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IAppointments : IInjectionWeb
	{
		/// <summary>
		/// The result pairs a DateTime with the appointment data list.
		/// </summary>
		Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long AptViewNum);
		Task<Tuple<AppointmentX, PatientX>> GetAppt(long aptNum, long aptViewNum);
		Task DeleteAppt(long apptNum);
		Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew);
		/// <summary>
		/// Prompt answers are keyed by string with YNU values, and isNewAppointment defaults to
		/// false.
		/// </summary>
		Task<AppointmentX> SaveAppt(AppointmentX apptNew, Dictionary<string, YNU> dictPromptResponses, bool isNewAppointment = false);
		Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum);
		Task<List<AppointmentX>> GetTodaysApptsForProvider(long provNum);
	}
}
