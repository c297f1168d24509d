/*
 * Declares the check-in contract: find a patient's appointments by name and birthdate, mark one in
 * the waiting room for its sheets, fetch one sheet, submit sheets with a photo, and clear the
 * device.
 */
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.Checkin {
	public enum CheckinActionType{
		Sheet,
		PatientPhoto,
	}

	public interface ICheckinStart : IInjectionWeb{
		string GetHelpText();
		Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate);
		Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed);
		Task<SheetX> GetSingleSheet(long patNum, long sheetNum);
		Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage);
		Task ClearPatientFromDevice();
	}
}
