/*
 * Sends appointment calls to the web service. Each method packs its arguments, in the order the
 * server method expects, into a XamarinRequest along with the server class and method names. It
 * adds the registration key, the login clinic, the request key and the compression flag from
 * PersistentProperties. ProcessXamarin.ProcessOrThrowRequest then returns the deserialized result
 * or throws the server's error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PritaVia.Base;

namespace RenneRen {
	public class AppointmentXsDto {

		public static async Task<List<AppointmentX>> GetAppointmentsForPatient_19_1_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate) {
			return await ProcessXamarin.ProcessOrThrowRequest<List<AppointmentX>>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.AppointmentXs",
				"GetAppointmentsForPatient_19_1_1",
				new object[] {
					fName,
					lName,
					patBirthdate,
					aptDate,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)));
		}

		/// <summary>
		/// Passing false means the response body is read as the bool result.
		/// </summary>
		public static async Task<bool> MarkPatientInWaitingRoom_19_1_1(long aptNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.AppointmentXs",
				"MarkPatientInWaitingRoom_19_1_1",
				new object[] {
					aptNum,
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)), false);
		}
	}
}
