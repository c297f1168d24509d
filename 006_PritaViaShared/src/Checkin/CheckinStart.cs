/*
 * Thin asynchronous wrappers let the check-in flow look up a patient's appointments, mark the
 * patient in the waiting room, submit or fetch sheets, sign treatment plans, validate unlock codes
 * and bind or clear the patient on this device. Each method forwards its arguments to a static DTO
 * call and returns that call's result unchanged, and the class holds no state of its own. Calls
 * tied to the device read MasterVM.ValidationResult.MobileAppDeviceNum when they run, so that
 * validation result must be set before they are used.
 */
using System;
using System.Threading.Tasks;
using RenneRen;
using System.Collections.Generic;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
    public class CheckinStart : ICheckinStart
	{
		public String GetHelpText()
		{
			// Starts with a newline so the prompt begins on its own line after any preceding text.
			return Environment.NewLine+"Enter your first name, your last name, and your birthdate.";
		}

        public async Task<CheckinX> GetAppointmentsForPatient(String fName, String lName, DateTime birthdate)
        {
            // The current local time is passed along with the device number, so the lookup is tied
            // to the moment of the call and to this device.
            return await CheckinXsDto.GetCheckinForPatient_19_3_1(fName, lName, birthdate, DateTime.Now, MasterVM.ValidationResult.MobileAppDeviceNum);
		}

        public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum,bool wasPatientPushed)
        {
            return await CheckinXsDto.MarkPatientInWaitingRoom_19_2_1(aptNum, patNum, MasterVM.ValidationResult.MobileAppDeviceNum, wasPatientPushed);
        }

        public async Task SubmitCheckinInformation(Int64 patNum, List<SheetX> listSheets, byte[] patientImage)
        {
            // Sheets and the optional image go in one call, so the patient's check-in data is
            // submitted together.
            await CheckinXsDto.SubmitCheckinInformation_19_2_1(patNum, listSheets, patientImage);
        }

        public async Task<SheetX> GetSingleSheet(Int64 patNum, Int64 sheetNum)
        {
            return await SheetXsDto.GetOneSheet_19_2_1(patNum, sheetNum);
        }

        public async Task ClearPatientFromDevice()
        {
            await MobileAppDeviceXsDto.ClearPatientFromDevice_19_2_1(MasterVM.ValidationResult.MobileAppDeviceNum);
        }

        public async Task SubmitTreatmentPlanSignature(Int64 treatPlanNum, String signaturePatient,String signaturePractice)
        {
            await TreatmentPlanXsDto.SignTreatmentPlan_19_4_1(treatPlanNum, signaturePatient, signaturePractice);
        }

        public async Task SetPatientFromDevice(long patNum)
        {
            await MobileAppDeviceXsDto.SetPatientFromDevice_19_4_1(MasterVM.ValidationResult.MobileAppDeviceNum,patNum);
        }

        public async Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode)
        {
            return await MobileDataByteXsDto.IsValidUnlockCode_19_4_1(rawUnlockCode);
        }

        public async Task<byte[]> GetMobileDataBytes(long mobileDataByteNum)
        {
            return await MobileDataByteXsDto.GetMobileDataBytes_19_4_1(mobileDataByteNum);
        }
    }
}
