using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public interface IAppointments : IInjectionWeb
	{
		/// <summary>
		/// The returned DateTime comes back with the appointments in the range, for the given
		/// clinics.
		/// </summary>
		Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums);

		Task<Tuple<AppointmentX,PatientX>> GetAppt(long aptNum);

		Task DeleteAppt(long apptNum);

		///<summary>Takes in a good appointment and moves the appointment to the new time - retaining and updating the appointment's hygienist.</summary>
		Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew);

		/// <summary>
		/// Returns the appointment as saved, which may differ from the one passed in.
		/// </summary>
		Task<AppointmentX> SaveAppt(AppointmentX apptNew);

		/// <summary>
		/// Builds a new appointment for the patient at the given time, operatory and clinic.
		/// </summary>
		Task<AppointmentX> MakeNewAppt(PatientX pat,DateTime apptDateTime,long opNum,long clinicNum);
	}
}
