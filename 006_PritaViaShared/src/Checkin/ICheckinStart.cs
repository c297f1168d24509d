using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
	/// <summary>The cross-platform interface for the start page of the Xamarin EConnector App.</summary>
	public interface ICheckinStart : IInjectionWeb
	{
		///<summary>Used by the start page to display an alert to the user.</summary>
		string GetHelpText();

		/// <summary>
		/// Patients are looked up by first name, last name and birthdate, not by id.
		/// </summary>
		Task<CheckinX> GetAppointmentsForPatient(string fName,string lName,DateTime birthdate);

		/// <summary>
		/// Returns the sheets the patient still needs to fill out after being marked in the waiting
		/// room.
		/// </summary>
		Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum,long patNum,bool wasPatientPushed);

		Task<SheetX> GetSingleSheet(long patNum,long sheetNum);

		/// <summary>
		/// Sends the completed sheets and the photo together in one call.
		/// </summary>
		Task SubmitCheckinInformation(long patNum,List<SheetX> listSheets,byte[] patientImage);

		Task ClearPatientFromDevice();

		/// <summary>
		/// Gets stored bytes by their key.
		/// </summary>
		Task<byte[]> GetMobileDataBytes(long mobileDataByteNum);

		Task SubmitTreatmentPlanSignature(long treatPlanNum,string signaturePatient,string signaturePractice);

		Task SetPatientFromDevice(long patNum);

		/// <summary>
		/// Returns the data the unlock code points to.
		/// </summary>
		Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode);
    }
}
