/*
 * Drives patient check-in on a device. It finds a patient's appointments by name and birthdate,
 * marks the patient in the waiting room, fetches and updates sheets, and submits sheets, treatment
 * plans, payment plans and image captures. It also takes payments by card alias or hosted form.
 * Several calls tie a treatment plan or payment plan to a mobile app device number, and others set
 * or clear the patient held on the device.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Patient
{
	public interface ICheckinStart : IInjectionWeb
	{
		string GetHelpText(CheckinStatus status);
		/// <summary>
		/// patNum defaults to 0, so a lookup may rely on name and birthdate alone.
		/// </summary>
		Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate, long patNum = 0);

		Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed);

		Task<SheetX> GetSingleSheet(long patNum, long sheetNum);

		/// <summary>
		/// Sends the whole check-in in one call: sheets, patient image bytes, treatment plans,
		/// image captures and payment plans together.
		/// </summary>
		Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage, List<TreatmentPlanX> listTreatPlans, List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPayPlans);

		Task ClearPatientFromDevice();

		Task<byte[]> GetMobileDataBytes(long mobileDataByteNum);

		Task SubmitTreatmentPlanSignature(long treatPlanNum, string signaturePatient, string signaturePractice);

		Task SetPatientFromDevice(long patNum);

		/// <summary>
		/// The unlock code is passed raw, together with the action type it is meant for.
		/// </summary>
		Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode, eActionType targetActionType);

		Task MakePaymentWithAlias(long patNum, string payNote, double amount, long creditCardNum);

		Task<MobileDataByteX> GetMobileDataByteDocument(long docNum);

		Task<AccountPaymentDataX> GetPatientPaymentAccountData(long patNum, long clinicNum);

		Task DeleteCreditCard(long patNum, long creditCardNum);

		/// <summary>
		/// Returns a URL string for a payment of the given amount, with a flag for saving the card.
		/// </summary>
		Task<string> GetHpfUrlForPayment(long patNum, string payNote, double amount, bool saveCard);

		Task<string> GetHpfUrlForCreditCardAlias(long patNum);

		/// <summary>
		/// Returns a number paired with a string for the given BYOD token.
		/// </summary>
		Task<Tuple<long, string>> SendByod2FactorAuth(string byodToken);

		Task<CheckinX> CheckinPatient(long patNum, long mobileAppDeviceNum);

		Task SetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum, long treatmentPlanNum);

		Task<MobileCacheResultX> GetEclipCache();

		Task SignPaymentPlan(long planNum, string signature);

		Task SetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long paymentPlanNum);

		Task<string> GetPdfForSheet(long sheetNum);

		Task UpdateSheet(long patNum, SheetX sheet);

		Task<List<SheetX>> GetSheetsForKiosk(long aptNum, long patNum);
	}
}
