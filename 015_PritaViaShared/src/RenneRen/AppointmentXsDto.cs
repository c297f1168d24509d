/*
 * Wraps the appointment operations the app sends to the server: delete, look up by patient details
 * or by number, create, mark in the waiting room, move and update. Each method turns its arguments
 * into one serialized XamarinRequest and awaits ProcessXamarin.ProcessOrThrowRequest for a typed
 * result. Methods that share a stem but have different suffixes differ in the values they send,
 * such as an added userNumCur, apptViewNum or isNewAppointment. The caller decides which variant
 * to use.
 */
using PritaVia.Base;
using WeldaNex;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
	/// <summary>
	/// Every method here builds one request to "MeldaRelWebCore.AppointmentXs", with the login
	/// values read from PersistentProperties at call time, so a change to them applies from the
	/// next call. nameof sends the method name, version suffix included, so renaming a method
	/// changes which server method is named.
	/// </summary>
	public class AppointmentXsDto
	{
		/// <summary>
		/// Deletes by appointment number alone. The reply is typed as string and discarded. In this
		/// document the extra true argument to ProcessOrThrowRequest is passed exactly by the
		/// methods that return a plain Task.
		/// </summary>
		public static async System.Threading.Tasks.Task DeleteAppt_19_3_1(long apptNum)
		{
			await ProcessXamarin.ProcessOrThrowRequest<string>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(DeleteAppt_19_3_1),
						new object[] { apptNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				),
				true
			);
		}

		//Supports 19.3, 20.1, 20.2, and 20.3.
		public static async System.Threading.Tasks.Task DeleteAppt_21_3_1(long apptNum,long userNumCur)
		{
			// Sends the same request as DeleteAppt_19_3_1 with userNumCur placed after apptNum.
			await ProcessXamarin.ProcessOrThrowRequest<string>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(DeleteAppt_21_3_1),
						new object[] { apptNum,userNumCur },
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
		/// Gets scheduled appointments for the given patient info for all minimum versions 19.1 and up. This 
		/// is because the Xamarin App allows logging with older 19.1 server versions.
		/// </summary>
		public static async System.Threading.Tasks.Task<List<AppointmentX>> GetAppointmentsForPatient_19_1_1(string fName, string lName, DateTime patBirthdate, DateTime aptDate) {
			// Finds appointments by first and last name, birthdate and appointment date instead of
			// by a key. The four values are sent in that order, and the reply is typed as a list
			// of AppointmentX.
			return await ProcessXamarin.ProcessOrThrowRequest<List<AppointmentX>>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(GetAppointmentsForPatient_19_1_1),
						new object[] { fName, lName, patBirthdate, aptDate },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// Returns the appointment and its PatientX together in one Tuple. Item1 holds the
		/// AppointmentX and Item2 holds the PatientX.
		/// </summary>
		public static async Task<Tuple<AppointmentX,PatientX>> GetAppt_19_3_1(long apptNum)
        {
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<AppointmentX,PatientX>>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(GetAppt_19_3_1),
						new object[] { apptNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		//Support the 22.1 and higher version of this API. (We stopped support int he 22.1.1 version).
		public static async Task<Tuple<AppointmentX,PatientX>> GetAppt_22_1_17(long apptNum, long apptViewNum) {
			// Adds apptViewNum after apptNum. The request target and the Tuple result otherwise
			// match GetAppt_19_3_1.
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<AppointmentX,PatientX>>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(GetAppt_22_1_17),
						new object[] { apptNum,apptViewNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// Sends the whole PatientX object along with the user, the appointment date and time,
		/// opNum and clinicNum. The values go by position in the order userNumCur, pat,
		/// apptDateTime, opNum, clinicNum.
		/// </summary>
		public static async Task<AppointmentX> MakeNewAppt_19_3_1(long userNumCur,PatientX pat,DateTime apptDateTime,long opNum,long clinicNum)
        {
            return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
              XamConvert.SerializeObject(
                  new XamarinRequest(
                      "MeldaRelWebCore.AppointmentXs",
                      nameof(MakeNewAppt_19_3_1),
                      new object[] { userNumCur,pat, apptDateTime, opNum, clinicNum },
                      PersistentProperties.RegKeyNum,
                      PersistentProperties.ClinicNumLogin,
                      PersistentProperties.RequestKey,
                      PersistentProperties.DoCompressDTO
                  )
              )
          );
        }

		/// <summary>
		/// Sends only the appointment number and returns the bool from the reply.
		/// </summary>
		public static async Task<bool> MarkPatientInWaitingRoom_19_1_1(long aptNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.AppointmentXs",
						nameof(MarkPatientInWaitingRoom_19_1_1),
						new object[] { aptNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// Calls Appointmets.MoveAppt to move the appointment. This is currently used to unschedule and
		/// move an appt to a broken appointment time.
		/// </summary>
		public static async Task<AppointmentX> MoveAppt_19_3_1(AppointmentX appt,DateTime newApptDateTime,long opNumNew)
        {
            // The full AppointmentX is serialized before the await, so changes made to appt after
            // the call starts do not reach the request. The returned AppointmentX comes from the
            // reply, not from the object passed in.
            return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
              XamConvert.SerializeObject(
                  new XamarinRequest(
                      "MeldaRelWebCore.AppointmentXs",
                      nameof(MoveAppt_19_3_1),
                      new object[] {appt, newApptDateTime, opNumNew},
                      PersistentProperties.RegKeyNum,
                      PersistentProperties.ClinicNumLogin,
                      PersistentProperties.RequestKey,
                      PersistentProperties.DoCompressDTO
                  )
              )
          );
        }

		//Supports 19.3, 20.x and 21.x
		public static async Task<AppointmentX> MoveAppt_21_3_1(AppointmentX appt, DateTime newApptDateTime, long opNumNew, long userNumCur) {
			// Sends the same request as MoveAppt_19_3_1 with userNumCur appended as the fourth
			// value.
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.AppointmentXs",
					  nameof(MoveAppt_21_3_1),
					  new object[] { appt, newApptDateTime, opNumNew, userNumCur },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		/// <summary>
		/// Calls Appointments.Update to update an appointment.
		/// </summary>
		public static async Task<AppointmentX> UpdateAppt_19_3_1(AppointmentX apptNew)
        {
            // The whole edited appointment object is the single value sent, and the reply is typed
            // as AppointmentX.
            return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
               XamConvert.SerializeObject(
                   new XamarinRequest(
                       "MeldaRelWebCore.AppointmentXs",
                       nameof(UpdateAppt_19_3_1),
                       new object[] { apptNew },
                       PersistentProperties.RegKeyNum,
                       PersistentProperties.ClinicNumLogin,
                       PersistentProperties.RequestKey,
                       PersistentProperties.DoCompressDTO
                   )
               )
           );
        }

		/// <summary>
		/// Sends the same request as UpdateAppt_19_3_1 with userNumCur added after apptNew.
		/// </summary>
		public static async Task<AppointmentX> UpdateAppt_21_3_1(AppointmentX apptNew,long userNumCur) {
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
			   XamConvert.SerializeObject(
				   new XamarinRequest(
					   "MeldaRelWebCore.AppointmentXs",
					   nameof(UpdateAppt_21_3_1),
					   new object[] { apptNew,userNumCur },
					   PersistentProperties.RegKeyNum,
					   PersistentProperties.ClinicNumLogin,
					   PersistentProperties.RequestKey,
					   PersistentProperties.DoCompressDTO
				   )
			   )
		   );
		}

		/// <summary>
		/// Calls Appointments.Update to update an appointment.
		/// </summary>
		public static async Task<AppointmentX> UpdateAppt_21_3_30(AppointmentX apptNew,long userNumCur,bool isNewAppointment) {
			// Extends UpdateAppt_21_3_1 with isNewAppointment as a third value, which is forwarded
			// unchanged.
			return await ProcessXamarin.ProcessOrThrowRequest<AppointmentX>(
			   XamConvert.SerializeObject(
				   new XamarinRequest(
					   "MeldaRelWebCore.AppointmentXs",
					   nameof(UpdateAppt_21_3_30),
					   new object[] { apptNew,userNumCur,isNewAppointment },
					   PersistentProperties.RegKeyNum,
					   PersistentProperties.ClinicNumLogin,
					   PersistentProperties.RequestKey,
					   PersistentProperties.DoCompressDTO
				   )
			   )
		   );
		}
	}
}
