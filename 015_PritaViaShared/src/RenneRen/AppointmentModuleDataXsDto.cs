/*
 * Two request builders fetch appointment module data for a date range and a list of clinic numbers
 * from "MeldaRelWebCore.AppointmentModuleDataXs". Each one serializes a XamarinRequest with its
 * arguments in order, plus RegKeyNum, ClinicNumLogin, RequestKey and DoCompressDTO from
 * PersistentProperties. Each awaits a Tuple of a DateTime and a list of AppointmentModuleDataX.
 * Nothing here chooses between the variants; the caller picks one.
 */
using PritaVia.Base;
using System.Collections.Generic;
using WeldaNex;
using System;

namespace RenneRen
{
	public class AppointmentModuleDataXsDto
    {
        //Support for 22.1 and lower.
        public static async System.Threading.Tasks.Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetAppointmentModuleDataXs_19_3_1(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums) {
            // The values are sent by position: dateStart, dateEnd, then the clinic list.
            // Reordering the array changes what each server parameter receives.
            return await ProcessXamarin.ProcessOrThrowRequest<Tuple<DateTime,List<AppointmentModuleDataX>>>(
                XamConvert.SerializeObject(
                    new XamarinRequest(
                        "MeldaRelWebCore.AppointmentModuleDataXs",
                        nameof(GetAppointmentModuleDataXs_19_3_1),
                        new object[] {dateStart, dateEnd, listClinicNums},
                        PersistentProperties.RegKeyNum,
                        PersistentProperties.ClinicNumLogin,
                        PersistentProperties.RequestKey,
                        PersistentProperties.DoCompressDTO
                       )
                   )
               );
        }

        //Support for 22.2
        public static async System.Threading.Tasks.Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetAppointmentModuleDataXs_22_1_1(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long apptViewNum) {
            // Builds the same request as the older variant with apptViewNum appended as a fourth
            // value. Because nameof sends a different method name, each variant reaches its own
            // server method.
            return await ProcessXamarin.ProcessOrThrowRequest<Tuple<DateTime,List<AppointmentModuleDataX>>>(
                XamConvert.SerializeObject(
                    new XamarinRequest(
                        "MeldaRelWebCore.AppointmentModuleDataXs",
                        nameof(GetAppointmentModuleDataXs_22_1_1),
                        new object[] { dateStart,dateEnd,listClinicNums,apptViewNum },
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
