/*
 * Implements IAppointments by forwarding each call to static AppointmentXsDto or
 * AppointmentModuleDataXsDto methods and returning their results unchanged. Delete, move, save and
 * create also pass the current user number, read from PreferenceXamCache at the moment of the
 * call. The class holds no state of its own, so calls can be made in any order.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class Appointments : IAppointments
    {
        public async Task DeleteAppt(long apptNum)
        {
            await AppointmentXsDto.DeleteAppt_21_3_1(apptNum, Common.PreferenceXamCache.Inst.CurUserNum);
        }

        public async Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long aptViewNum)
        {
            return await AppointmentModuleDataXsDto.GetAppointmentModuleDataXs_22_1_1(dateStart, dateEnd, listClinicNums, aptViewNum);
        }

        public async Task<Tuple<AppointmentX, PatientX>> GetAppt(long apptNum, long aptViewNum)
        {
            return await AppointmentXsDto.GetAppt_22_1_17(apptNum, aptViewNum);
        }

        public async Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew)
        {
            return await AppointmentXsDto.MoveAppt_21_3_1(appt, newApptDateTime, opNumNew, Common.PreferenceXamCache.Inst.CurUserNum);
        }

        ///<Summary>Returns the saved appointment.</Summary>
        public async Task<AppointmentX> SaveAppt(AppointmentX apptNew, Dictionary<string, YNU> dictPromptResponses, bool isNewAppointment = false)
        {
            // The user number goes second here, ahead of the new-appointment flag and the prompt
            // responses, so the order differs from this method's own parameters.
            return await AppointmentXsDto.UpdateAppt_22_2_1(apptNew, Common.PreferenceXamCache.Inst.CurUserNum, isNewAppointment, dictPromptResponses);
        }

        public async Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum)
        {
            // In this call the current user number is the first argument, before the patient and
            // slot details.
            return await AppointmentXsDto.MakeNewAppt_19_3_1(Common.PreferenceXamCache.Inst.CurUserNum, pat, apptDateTime, opNum, clinicNum);
        }

        public async Task<List<AppointmentX>> GetTodaysApptsForProvider(long provNum)
        {
            return await AppointmentXsDto.GetTodaysApptsForProvider_22_3_1(provNum);
        }
    }
}
