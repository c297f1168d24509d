/*
 * Declares asynchronous appointment calls: a date-range fetch for clinics and a view number that
 * pairs a DateTime with the appointment data, a single fetch pairing appointment with patient, and
 * delete, move, save and create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public interface IAppointments:IInjectionWeb {
		Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long AptViewNum);
		Task<Tuple<AppointmentX,PatientX>> GetAppt(long aptNum, long aptViewNum);
		Task DeleteAppt(long apptNum);
		Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew);
		/// <summary>
		/// Callers that omit isNewAppointment pass false.
		/// </summary>
		Task<AppointmentX> SaveAppt(AppointmentX apptNew, bool isNewAppointment=false);
		Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum);
	}
}
