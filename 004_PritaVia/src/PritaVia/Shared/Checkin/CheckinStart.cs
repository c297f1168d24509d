/*
 * Forwards each check-in step to the server DTO calls and returns their results unchanged. It is
 * the live counterpart of the demo implementation of the same interface. The appointment lookup,
 * waiting-room marking and device clearing read MasterVM.ValidationResult.MobileAppDeviceNum, so
 * that result must be populated before those calls are made.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Checkin
{
	public class CheckinStart : ICheckinStart
	{
		public string GetHelpText()
		{
			return Environment.NewLine+"Enter your first name, your last name, and your birthdate.";
		}

		public async Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate)
		{
			// The device's local current time is sent along with the name and birthdate.
			return await CheckinXsDto.GetCheckinForPatient_19_2_1(fName, lName, birthdate, DateTime.Now, MasterVM.ValidationResult.MobileAppDeviceNum);
		}

		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed)
		{
			return await CheckinXsDto.MarkPatientInWaitingRoom_19_2_1(aptNum, patNum, MasterVM.ValidationResult.MobileAppDeviceNum, wasPatientPushed);
		}

		public async Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage)
		{
			await CheckinXsDto.SubmitCheckinInformation_19_2_1(patNum, listSheets, patientImage);
		}

		public async Task<SheetX> GetSingleSheet(long patNum, long sheetNum)
		{
			return await SheetXsDto.GetOneSheet_19_2_1(patNum, sheetNum);
		}

		public async Task ClearPatientFromDevice()
		{
			await MobileAppDeviceXsDto.ClearPatientFromDevice_19_2_1(MasterVM.ValidationResult.MobileAppDeviceNum);
		}
	}
}
